using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.IntegralPay
{
    public class IntegralPayFunction : FunctionBase
    {
        public IntegralPayFunction(string title) : base(new UIntegralPayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("InterfaceAddress", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭积分支付功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && IntegralPayHelper._IntegralPayHelper.Close(ref msg);
        }
    }
}
