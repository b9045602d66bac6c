using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    public class TigerMobilePayFunction : FunctionBase
    {
        public TigerMobilePayFunction(string title) : base(new UTigerMobilePayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return TigerSelfPayHelper._scbHelper.IsOpen(TigerSelfPayHelper.MobilePayOption);
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭移动自助购功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && TigerSelfPayHelper._scbHelper.Close(TigerSelfPayHelper.MobilePayOption, ref msg);
        }
    }
}
