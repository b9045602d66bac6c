using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.MobileAssistant
{
    public class UBaseSet : USettingGrid<TigerMobileAssistantInfo>
    {
        protected override bool LoadSetting(out TigerMobileAssistantInfo info, ref string message)
        {
            return MobileAssistantHelper._MobileAssistantHelper.GetDatabaseMobileAssistantInfo(out info, ref message);
        }

        protected override bool SaveSetting(TigerMobileAssistantInfo info, ref string message)
        {
            return MobileAssistantHelper._MobileAssistantHelper.SaveAnalysisSetting(info, ref message);
        }
    }
}
