namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    /// <summary>
    /// 移动自助购设备绑定
    /// </summary>
    public class UDeviceBind : USysOptionSet
    {
        public UDeviceBind() : base("TigerMobilePayDeviceNo", "TigerMobilePayDeviceBranchNo")
        {
        }
    }
}
