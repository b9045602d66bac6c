namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class WechatSettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public System.Collections.Generic.Dictionary<string, string> BranchWechats { get; set; }

        public string FeeType { get; set; }

        public string IP { get; set; }

        public bool IsOpenBranch { get; set; }

        public string MchID { get; set; }

        public string MchKey { get; set; }

        public string MiddleWareUrl { get; set; }

        public bool NoUploadItem { get; set; }

        public string NotifyUrl { get; set; }

        public string ProxyUrl { get; set; }

        public string SslcertKey { get; set; }

        public string SslcertPath { get; set; }

        public string WechatAPPSecret { get; set; }

        public string WechatAppID { get; set; }

    }
}
