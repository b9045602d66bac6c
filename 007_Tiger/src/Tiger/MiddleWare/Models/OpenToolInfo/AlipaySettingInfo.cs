namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class AlipaySettingInfo
    {
        public string PrivateKey { get; set; }

        public string AppId { get; set; }

        public string AgentID { get; set; }

        public string AppAuthToken { get; set; }

        public string MerchantPID { get; set; }

        public string OperateStatus { get; set; }

        public string SessionKey { get; set; }

        public string Token { get; set; }

        public string access_token { get; set; }

        public string refresh_token { get; set; }

        public string AlipayAID { get; set; }

        public string AlipayAccount { get; set; }

        public bool AlipayAccountingMode { get; set; }

        public string AlipayAppID { get; set; }

        public string AlipayKey { get; set; }

        public string AlipayPID { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public System.Collections.Generic.Dictionary<string, string> BranchTokens { get; set; }

        public string DeviceId { get; set; }

        public string GateCode { get; set; }

        public bool IsMiniMch { get; set; }

        public bool IsOpenBranch { get; set; }

        public bool IsUserMainBranch { get; set; }

        public string MiddleWareUrl { get; set; }

        public bool Model1N { get; set; }

        public bool NoUploadItem { get; set; }

    }
}
