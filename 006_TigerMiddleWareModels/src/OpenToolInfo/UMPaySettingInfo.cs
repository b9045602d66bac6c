namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class UMPaySettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public string Channel { get; set; }

        public string DataKey { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public string GetDetailUrl { get; set; }

        public bool IsOpenBranch { get; set; }

        public string MainUrl { get; set; }

        public string MerchantId { get; set; }

        public string MiddleWareUrl { get; set; }

        public string PrivateKeyPath { get; set; }

        public string PublicKeyPath { get; set; }

        public string QueryOrderCode { get; set; }

        public string RefundOrderCode { get; set; }

        public string ReverseOrderCode { get; set; }

        public string SubmitOrderPayCode { get; set; }

        public string Type { get; set; }

        public int WaitTime { get; set; }

    }
}
