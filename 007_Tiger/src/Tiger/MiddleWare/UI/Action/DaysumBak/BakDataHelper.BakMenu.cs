using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    partial class BakDataHelper
    {
        /// <summary>
        /// 读入数据备份设置（SysConfig 中的“数据备份设置”各项）
        /// </summary>
        private void LoadBakMenuFile()
        {
            BakDataInfo info;
            string message = "";
            if (GetDatabaseSettingInfo(out info, ref message))
            {
                BakData = info;
            }
        }
    }
}
