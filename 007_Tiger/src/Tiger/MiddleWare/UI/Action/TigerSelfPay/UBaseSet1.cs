namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// 移动自助购基础设置
    /// </summary>
    public class UBaseSet1 : USysOptionSet
    {
        public UBaseSet1() : base(TigerSelfPayHelper.MobilePayOption, "TigerMobilePayUrl")
        {
        }
    }
}
