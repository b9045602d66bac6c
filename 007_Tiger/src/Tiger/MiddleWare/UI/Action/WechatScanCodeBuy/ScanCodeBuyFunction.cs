/*
 * Registers the scan-code-buy tab as a function that counts as enabled when the UseScanCodeBuy
 * system option is non-empty, and that asks the user before closing.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.WechatScanCodeBuy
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
            // The && means CloseScanCodeBuy runs only after the user answers Yes; No returns false
            // at once.
            return MessageBox.Show("关闭当前功能将本地化微信扫码购，是否继续？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes && ScanCodeBuyHelper._scbHelper.CloseScanCodeBuy(ref msg);
        }
    }
}
