namespace Tiger.MiddleWare.Service.BLL.CIB
{
    /// <summary>
    /// All fields are strings: payMoney is the amount in yuan as text, and state is "1" for paid or
    /// "0" for unpaid, so callers must parse them.
    /// </summary>
    public class CIBPayResult
    {
        public string status { get; set; }//返回状态
        public string Message { get; set; }//返回信息
        public string lowOrderId { get; set; }//ecm订单号
        public string payMoney { get; set; }//支付金额 元
        public string account { get; set; }//商户编号
        public string upOrderId { get; set; }//微信支付宝订单号
        public string state { get; set; }//支付状态 1支付 0还未支付
        public string payTime { get; set; }//支付时间
        public string openid { get; set; }//weixin授权openId（针对微信支付授权）
        public string sign { get; set; }//md5签名

        public CIBPayResult()
        {

        }
    }

}
