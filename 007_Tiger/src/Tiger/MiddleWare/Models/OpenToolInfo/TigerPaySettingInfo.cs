namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class TigerPaySettingInfo
    {
        public string BranchMiddleWareUrl { get; set; }

        public bool IsOpenBranch { get; set; }

        public string MiddleWareUrl { get; set; }

        public string cib_mchid { get; set; }

        public string cib_mchkey { get; set; }

        public string first_pay { get; set; }

        public string fy_mchid { get; set; }

        public System.Collections.Generic.Dictionary<string, string> ls_branch_machs { get; set; }

        public string ls_mchid { get; set; }

        public bool nouploaditem { get; set; }

        public string teltevan_branchno { get; set; }

        public string teltevan_mchid { get; set; }

        public string teltevan_mchkey { get; set; }

        public string teltevan_posid { get; set; }

    }
}
