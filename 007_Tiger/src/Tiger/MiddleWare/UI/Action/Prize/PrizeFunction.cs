/*
 * Tab-backed function entry. CheckFunctionState returns true only when the system option
 * PrizeEnume under ZHANDIANSHUXING equals "MAIN". Closing requires user confirmation.
 */
using System;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.UI.Action.PayService;
using System.Windows.Forms;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.Prize
{
    /// <summary>
    /// 彩票功能
    /// </summary>
    public class PrizeFunction : FunctionBase
    {
        public PrizeFunction(string title) : base(new UPrizeTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return GlobalHelper._Global.GetSysOptionValue("ZHANDIANSHUXING", "PrizeEnume") == "MAIN";
        }

        public override bool CloseFunction(ref string msg)
        {
            // The && short-circuits, so ClosePrize runs only after Yes. Choosing No returns false
            // and leaves msg unchanged.
            return MessageBox.Show("确定要关闭彩票吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes
                && PrizeHelper._prizeHelper.ClosePrize(ref msg);
        }

    }
}
