namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class BestPaySettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public string BusiType { get; set; }

        public string Channel { get; set; }

        public string DataKey { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public bool IsOpenBranch { get; set; }

        public string Key { get; set; }

        public string LedgerDetail { get; set; }

        public string MerchantId { get; set; }

        public string MiddleWareUrl { get; set; }

        public string QueryOrderUrl { get; set; }

        public string RefundOrderUrl { get; set; }

        public string ReverseOrderUrl { get; set; }

        public string SubMerchantId { get; set; }

        public string SubmitOrderPayUrl { get; set; }

    }
}
