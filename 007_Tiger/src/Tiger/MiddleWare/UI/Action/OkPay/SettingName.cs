namespace Tiger.MiddleWare.UI.Action.OkPay
{
    /// <summary>
    /// 聚合支付在 sys_option 中的选项名
    /// </summary>
    public static class SettingName
    {
        public const string Okpay_URL_PATH = "HYFY_MiddleWareUrl";
        public const string Branch_Okpay_URL_PATH = "HYFY_BranchMiddleWareUrl";
    }
}
