using System.Windows.Forms;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    public class DaysumBakFunction : FunctionBase
    {
        public DaysumBakFunction(string title) : base(new UDaysumBakTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            BakDataInfo info;
            string msg = "";
            return BakDataHelper._BakDataHelper.GetDatabaseSettingInfo(out info, ref msg) && (info.TimeBak || info.TimeDaysum);
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭日结备份功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && BakDataHelper._BakDataHelper.Close(ref msg);
        }
    }
}
