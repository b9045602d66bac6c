namespace Tiger.MiddleWare.UI.Action.Wechat
{
    /// <summary>
    /// 微信功能的选项名
    /// </summary>
    public static class BusinessSettingEntity
    {
        public const string WeChatIp = "wechat_url";
    }
}
