using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.AlipayScanCodeBuy
{
    public class ScanCodeBuyFunction : FunctionBase
    {
        public ScanCodeBuyFunction(string title) : base(new UScanCodeBuyTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("UseScanCodeBuy", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            return MessageBox.Show("关闭当前功能将本地化支付宝扫码购，是否继续？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && WechatScanCodeBuy.ScanCodeBuyHelper._scbHelper.CloseScanCodeBuy(ref msg);
        }
    }
}
