using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.UMpay
{
    public class UMpayFunction : FunctionBase
    {
        public UMpayFunction(string title) : base(new UUMpayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("中间件地址", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭联动优势支付功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && UMpayHelper._UMPayHelper.Close(ref msg);
        }
    }
}
