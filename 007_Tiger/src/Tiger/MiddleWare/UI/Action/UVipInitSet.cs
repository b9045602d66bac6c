namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 会员初始化设置（自助购、扫码购共用）
    /// </summary>
    public class UVipInitSet : USysOptionSet
    {
        public UVipInitSet() : base("VipInitLevel", "VipInitIntegral", "VipInitAmount")
        {
        }
    }
}
