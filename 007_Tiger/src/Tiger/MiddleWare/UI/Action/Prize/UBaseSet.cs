namespace Tiger.MiddleWare.UI.Action.Prize
{
    /// <summary>
    /// 彩票设置：中间件地址、分店中间件地址
    /// </summary>
    public class UBaseSet : USettingGrid<UBaseSet.PrizeSetting>
    {
        public class PrizeSetting
        {
            public string Url { get; set; }

            public bool BranchOpen { get; set; }

            public string BranchUrl { get; set; }
        }

        protected override bool LoadSetting(out PrizeSetting info, ref string message)
        {
            string url = "", branchUrl = "";
            bool ok = PrizeHelper._prizeHelper.GetDatabasePrizeInfo(ref url, ref branchUrl, ref message);
            info = new PrizeSetting { Url = url, BranchUrl = branchUrl, BranchOpen = !string.IsNullOrEmpty(branchUrl) };
            return ok;
        }

        protected override bool SaveSetting(PrizeSetting info, ref string message)
        {
            return PrizeHelper._prizeHelper.SavePrizeSetting(info.Url, info.BranchOpen, info.BranchUrl, ref message);
        }
    }
}
