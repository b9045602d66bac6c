/*
 * Wraps a ULQBTab as a function that is available only when an agency option is set and closes
 * only after user confirmation.
 */
using System;
using System.Windows.Forms;

using System.ServiceModel;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.LQB
{
    public class LQBFunction : FunctionBase
    {
        public LQBFunction(string title) : base(new ULQBTab(), "", title) { }

        #region FunctionBase 成员

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("LQBSelectedAgency", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            // Short-circuit: CloseLQB runs only after Yes; No returns false and leaves msg
            // unchanged.
            return (MessageBox.Show("当前代理商下项目有办理结清的业务是否要关闭？", "结清证明", MessageBoxButtons.YesNo) == DialogResult.Yes && LQBHelper._LqbHelper.CloseLQB(ref msg));
        }

        #endregion FunctionBase 成员
    }
}
