using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.SupplierQuery
{
    public class UBaseSet : USettingGrid<TigerSupplierQueryInfo>
    {
        protected override bool LoadSetting(out TigerSupplierQueryInfo info, ref string message)
        {
            return SupplierQueryHelper._SupplierQueryHelper.GetDatabaseSupplierQueryInfo(out info, ref message);
        }

        protected override bool SaveSetting(TigerSupplierQueryInfo info, ref string message)
        {
            return SupplierQueryHelper._SupplierQueryHelper.SaveAnalysisSetting(info, ref message);
        }
    }
}
