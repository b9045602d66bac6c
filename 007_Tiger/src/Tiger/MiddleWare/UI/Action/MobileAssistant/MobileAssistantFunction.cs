/*
 * Presents the mobile assistant tab as a function that is available only while a URL option is
 * stored, and closes it by asking the user before handing off to the shared helper.
 */
#region

using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.UI.Action;

#endregion

namespace Tiger.MiddleWare.UI.Action.MobileAssistant
{
    public class MobileAssistantFunction : FunctionBase
    {
        public MobileAssistantFunction(string title) : base(new UMobileAssistantTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            // A missing option falls back to the empty default, which counts as unavailable.
            return !(string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("MobileAssistantUrl", "")));
        }

        // 关闭手机助手
        public override bool CloseFunction(ref string msg)
        {
            // The && short-circuits, so answering No skips the helper, returns false and leaves
            // msg unchanged.
            return (MessageBox.Show("请确认是否要关闭手机助手？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes) && MobileAssistantHelper._MobileAssistantHelper.CloseMobileAssistant(ref msg);
        }
    }
}
