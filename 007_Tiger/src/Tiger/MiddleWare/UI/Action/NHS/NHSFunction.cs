using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.NHS
{
    public class NHSFunction : FunctionBase
    {
        public NHSFunction(string title) : base(new UNHSTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("BranchMiddleWareUrl", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭纳华算支付功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && NaHuaSuanHelper._NaHuaSuanHelper.Close(ref msg);
        }
    }
}
