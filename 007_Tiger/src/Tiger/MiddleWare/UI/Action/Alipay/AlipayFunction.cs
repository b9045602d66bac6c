using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayFunction : FunctionBase
    {
        public AlipayFunction(string title) : base(new UAlipayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return GlobalHelper._Global.GetSysOptionValue("DEF_BRANCH_IS_OPEN", "0") == "1";
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("是否关闭支付宝功能？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && Alipay2Helper._AlipayHelper.CloseAlipay(ref msg);
        }
    }
}
