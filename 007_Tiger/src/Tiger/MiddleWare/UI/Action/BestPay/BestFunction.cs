using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    public class BestFunction : FunctionBase
    {
        public BestFunction(string title) : base(new UBestPayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("翼支付服务URL", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭翼支付功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && (BestPayHelper.GetVersion() == "3.0.0.0" ? BestPayHelper._BestPayHelper.Close(ref msg) : Best2PayHelper._Best2PayHelper.Close(ref msg));
        }
    }
}
