using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Invoice
{
    public class BaseFunction : FunctionBase
    {
        public BaseFunction(string title) : base(new UBaseTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetMiddleSysOptionValue(BaseHelper.ConfigOption, ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭电子发票功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && BaseHelper._BaseHelper.Close(ref msg);
        }
    }
}
