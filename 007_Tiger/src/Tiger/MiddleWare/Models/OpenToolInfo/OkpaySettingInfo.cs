namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class OkpaySettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public string BusiType { get; set; }

        public string Channel { get; set; }

        public string ClientKey { get; set; }

        public string ClientNo { get; set; }

        public bool IsOpenBranch { get; set; }

        public string LedgerDetail { get; set; }

        public string MerchantId { get; set; }

        public string MiddleWareUrl { get; set; }

        public string PayMainUrl { get; set; }

    }
}
