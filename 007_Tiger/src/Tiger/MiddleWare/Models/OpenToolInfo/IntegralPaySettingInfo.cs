namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class IntegralPaySettingInfo
    {
        public decimal AllowUseMinAmount { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public decimal Integral { get; set; }

        public decimal IntegralAllowUse { get; set; }

        public bool IsOpenBranch { get; set; }

        public string MiddleWareUrl { get; set; }

        public decimal OrderAmountRate { get; set; }

    }
}
