namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 会员/退款查询接口的应答：错误码（0 成功）、说明、数据、内层应答文本
    /// </summary>
    public class ResultMessage
    {
        public int errcode { get; set; }
        public string errmsg { get; set; }
        public object data { get; set; }
        public string jsonArray { get; set; }
    }
}
