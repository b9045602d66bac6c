namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class ScanCodeBuyBranchInfo
    {
        public string BranchNo { get; set; }

        public string PositionLat { get; set; }

        public string PositionLon { get; set; }

        public string ViewArea { get; set; }

    }
}
