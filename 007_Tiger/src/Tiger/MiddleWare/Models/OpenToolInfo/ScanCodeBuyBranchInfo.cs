using System.ComponentModel;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    /// <summary>
    /// 扫码购分店：位置与可视范围（表格列名 branch_no/lon/lat/area/BranchName）
    /// </summary>
    public class ScanCodeBuyBranchInfo
    {
        [Browsable(false)]
        public string BranchNo { get; set; }

        [Browsable(false)]
        public string PositionLon { get; set; }

        [Browsable(false)]
        public string PositionLat { get; set; }

        [Browsable(false)]
        public string ViewArea { get; set; }

        [JsonIgnore]
        public string branch_no { get { return BranchNo; } set { BranchNo = value; } }

        [JsonIgnore]
        public string lon { get { return PositionLon; } set { PositionLon = value; } }

        [JsonIgnore]
        public string lat { get { return PositionLat; } set { PositionLat = value; } }

        [JsonIgnore]
        public string area { get { return ViewArea; } set { ViewArea = value; } }

        [JsonIgnore]
        public string BranchName { get; set; }
    }
}
