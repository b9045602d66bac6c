namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class YunPaySettingInfo
    {
        public string AccInsCode { get; set; }

        public string AccessType { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public bool IsOpenBranch { get; set; }

        public string MerCatCode { get; set; }

        public string MerId { get; set; }

        public string MerName { get; set; }

        public string MiddleWareUrl { get; set; }

        public string SignCertPath { get; set; }

        public string SignCertPwd { get; set; }

        public string SubMerAbbr { get; set; }

        public string SubMerId { get; set; }

        public string SubMerName { get; set; }

        public string YunPayUrl { get; set; }

        public string Version { get; set; }

        public string SignMethod { get; set; }

        public string Encoding { get; set; }

        public string BackTransUrl { get; set; }

        public string SingleQueryUrl { get; set; }

    }
}
