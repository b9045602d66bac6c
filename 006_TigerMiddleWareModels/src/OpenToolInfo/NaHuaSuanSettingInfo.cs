namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class NaHuaSuanSettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public System.Text.Encoding Encoding { get; set; }

        public bool IsOpenBranch { get; set; }

        public string Key { get; set; }

        public string MainUrl { get; set; }

        public string MerchantId { get; set; }

        public string MiddleWareUrl { get; set; }

        public string ShopID { get; set; }

        public string ShopKey { get; set; }

        public string ShopName { get; set; }

        public string SyncUrl { get; set; }

        public string Version { get; set; }

    }
}
