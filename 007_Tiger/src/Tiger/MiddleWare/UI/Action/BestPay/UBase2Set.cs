using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    public class UBase2Set : USettingGrid<Best2PaySettingInfo>
    {
        protected override bool LoadSetting(out Best2PaySettingInfo info, ref string message)
        {
            return Best2PayHelper._Best2PayHelper.GetDatabaseSettingInfo(out info, ref message);
        }

        protected override bool SaveSetting(Best2PaySettingInfo info, ref string message)
        {
            return Best2PayHelper._Best2PayHelper.SaveSetting(info, ref message);
        }
    }
}
