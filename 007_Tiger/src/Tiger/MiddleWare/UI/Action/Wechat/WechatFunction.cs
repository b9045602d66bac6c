/*
 * Plugs the WeChat feature, with UWechatTab as its page, into the FunctionBase model. The feature
 * counts as enabled when the WeChatIp system option is non-empty.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.Wechat
{
    public class WechatFunction : FunctionBase
    {
        public WechatFunction(string title) : base(new UWechatTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue(BusinessSettingEntity.WeChatIp, ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            // Because && short-circuits, CloseWechat runs only after the user answers Yes;
            // answering No returns false and leaves msg unchanged.
            return MessageBox.Show("是否关闭云企微功能？", "提示", MessageBoxButtons.YesNo) ==
                   DialogResult.Yes && WechatHelper._WechatHelper.CloseWechat(ref msg);
        }
    }
}
