using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.OkPay
{
    public class OkPaySet : USettingGrid<OkpaySettingInfo>
    {
        protected override bool LoadSetting(out OkpaySettingInfo info, ref string message)
        {
            return OkPayHelper._OkPayHelper.GetDatabaseSettingInfo(out info, ref message);
        }

        protected override bool SaveSetting(OkpaySettingInfo info, ref string message)
        {
            return OkPayHelper._OkPayHelper.SaveSetting(info, ref message);
        }
    }
}
