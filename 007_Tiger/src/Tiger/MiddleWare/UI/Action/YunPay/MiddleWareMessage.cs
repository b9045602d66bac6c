namespace Tiger.MiddleWare.UI.Action.YunPay
{
    /// <summary>
    /// 银联云支付在系统选项表（SYSOPTION，组 17）中的选项类型名
    /// </summary>
    public static class MiddleWareMessage
    {
        public const string SerSysOptionGroup = "17";
        public const string SerMidServerUrl = "YunPayMiddleWareUrl";
        public const string SerSubMidOption = "YunPayIsOpenBranch";
        public const string SerSubMidServerUrl = "YunPayBranchMiddleWareUrl";
        public const string SerPay = "/pay/gateway";
        public const string SerYunPayUrl = "YunPayUrl";
        public const string SerAccessType = "YunPayAccessType";
        public const string SerAccInsCode = "YunPayAccInsCode";
        public const string SerMerCatCode = "YunPayMerCatCode";
        public const string SerMerId = "YunPayMerId";
        public const string SerMerName = "YunPayMerName";
        public const string SerSignCertPath = "YunPaySignCertPath";
        public const string SerSignCertPwd = "YunPaySignCertPwd";
        public const string SerSubMerId = "YunPaySubMerId";
        public const string SerSubMerName = "YunPaySubMerName";
        public const string SerSubMerAbbr = "YunPaySubMerAbbr";
    }
}
