namespace Tiger.MiddleWare.Service.BLL.CIB
{
    /// <summary>
    /// 条码付款应答：RESULT 1 成功、0 失败、2 等待、4 未知；QRCODETYPE 为付款码类型。
    /// </summary>
    public class TELTEVANPayResult
    {
        public string RESULT { get; set; }
        public string TRACEID { get; set; }
        public string ERRCODE { get; set; }
        public string ERRMSG { get; set; }
        public string QRCODETYPE { get; set; }
    }
}
