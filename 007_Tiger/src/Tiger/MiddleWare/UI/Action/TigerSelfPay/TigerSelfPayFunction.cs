using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.TigerSelfPay
{
    public class TigerSelfPayFunction : FunctionBase
    {
        public TigerSelfPayFunction(string title) : base(new UTigerSelfPayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return TigerSelfPayHelper._scbHelper.IsOpen(TigerSelfPayHelper.SelfPayOption);
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭自助购功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && TigerSelfPayHelper._scbHelper.Close(TigerSelfPayHelper.SelfPayOption, ref msg);
        }
    }
}
