/*
 * Exposes the cross-border feature as a FunctionBase whose tab is UYunPayTab. It counts as enabled
 * when the system option YunPayCode is non-empty, and closing it asks the user to confirm before
 * handing off to YunPayHelper.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

using TigerData.Client.Model;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility;


namespace Tiger.MiddleWare.UI.Action.YunPay
{
    /// <summary>
    /// 跨境购功能
    /// </summary>
    public class YunPayFunction : FunctionBase
    {
        public YunPayFunction(string title) : base(new UYunPayTab(), "", title) { }

        /// <summary>
        /// 跨境购是否已经启用
        /// </summary>
        /// <returns></returns>
        public override bool CheckFunctionState()
        {
            return !String.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("YunPayCode", ""));
        }

        /// <summary>
        /// 跨境购关闭
        /// </summary>
        /// <param name="msg"></param>
        public override bool CloseFunction(ref string msg)
        {
            if (MessageBox.Show("【跨境购服务】已经启用，您确定关闭主机服务么？", "友情提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // msg is passed by reference, so text the helper sets reaches the caller.
                return YunPayHelper._YunPayHelper.CloseYunPay(ref msg);
            }
            else
            {
                // Declining leaves msg unchanged and reports that nothing was closed.
                return false;
            }
        }
    }
}
