namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class Best2PaySettingInfo
    {
        public string BestPayUrl { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public bool IsOpenBranch { get; set; }

        public string LedgerDetail { get; set; }

        public string MerchantId { get; set; }

        public string MiddleWareUrl { get; set; }

        public string SignCertPath { get; set; }

        public string SignCertPwd { get; set; }

    }
}
