namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipaySettingInfo
    {
        public string AlipayAID { get; set; }

        public string AlipayAccount { get; set; }

        public string AlipayAccountingMode { get; set; }

        public string AlipayAppID { get; set; }

        public string AlipayKey { get; set; }

        public string AlipayPID { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public string BranchTokens { get; set; }

        public string DeviceId { get; set; }

        public string GateCode { get; set; }

        public string IsMiniMch { get; set; }

        public string IsOpenBranch { get; set; }

        public string IsUserMainBranch { get; set; }

        public string MiddleWareUrl { get; set; }

        public string Model1N { get; set; }

        public string NoUploadItem { get; set; }

    }
}
