namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class LQBSettingInfo
    {
        public bool AllowRepeatReward { get; set; }

        public decimal AllowRewardAmount { get; set; }

        public string BranchMiddleWareUrl { get; set; }

        public decimal InitAmount { get; set; }

        public bool IsOpenBranch { get; set; }

        public decimal LessAmount { get; set; }

        public decimal MaxPayAmount { get; set; }

        public string MiddleWareUrl { get; set; }

        public bool PayMode { get; set; }

        public decimal StartRewardAmount { get; set; }

    }
}
