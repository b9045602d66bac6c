namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 中间件的拒绝提示文本表。文本表本身不在源码中（隐藏文本），各项为 null；
    /// 调用方照常拒绝（State 99），只是没有提示文本。
    /// </summary>
    public class TigerNumberMiddleWare
    {
        private static readonly TigerNumberMiddleWare current = new TigerNumberMiddleWare();

        public static TigerNumberMiddleWare Current
        {
            get { return current; }
        }

        public string AlipayW82QueryRefund { get { return null; } }
        public string AlipayW82Refund { get { return null; } }
        public string OKSubmitOrderAndPay { get { return null; } }
        public string QueryRefundOrder { get { return null; } }
        public string Wechat1CancelOrder { get { return null; } }
        public string Wechat1QueryOrder { get { return null; } }
        public string Wechat1RefundOrder { get { return null; } }
        public string Wechat1SubmitOrderAndPay { get { return null; } }
        public string Wechat2SubmitPartialOrdery { get { return null; } }
        public string Wechat3SubmitOrderAndPay { get { return null; } }
    }
}
