namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayInfo
    {
        public string alipayPublicKey { get; set; }

        public string appId { get; set; }

        public string charset { get; set; }

        public string format { get; set; }

        public string privateKey { get; set; }

        public string serverUrl { get; set; }

        public string signType { get; set; }

        public string version { get; set; }

    }
}
