namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class ScanCodeBuySettingInfo
    {
        public string AppID { get; set; }

        public System.Collections.Generic.List<ScanCodeBuyBranchInfo> OpenBranchs { get; set; }

        public string ScbUrl { get; set; }

    }
}
