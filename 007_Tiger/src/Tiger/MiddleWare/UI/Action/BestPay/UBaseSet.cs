using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    public class UBaseSet : USettingGrid<BestPaySettingInfo>
    {
        protected override bool LoadSetting(out BestPaySettingInfo info, ref string message)
        {
            return BestPayHelper._BestPayHelper.GetDatabaseSettingInfo(out info, ref message);
        }

        protected override bool SaveSetting(BestPaySettingInfo info, ref string message)
        {
            return BestPayHelper._BestPayHelper.SaveSetting(info, ref message);
        }
    }
}
