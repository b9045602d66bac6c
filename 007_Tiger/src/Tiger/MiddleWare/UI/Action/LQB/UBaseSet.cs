using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.LQB
{
    public class UBaseSet : USettingGrid<LQBSettingInfo>
    {
        protected override bool LoadSetting(out LQBSettingInfo info, ref string message)
        {
            return LQBHelper._LqbHelper.GetDatabaseLQBInfo(out info, ref message);
        }

        protected override bool SaveSetting(LQBSettingInfo info, ref string message)
        {
            return LQBHelper._LqbHelper.SaveLQBSetting(info, ref message);
        }
    }
}
