/*
 * Wraps a shared mobile-app tab as a function. It counts as available only when the url_host
 * system option is non-empty, and closing it first asks the user to confirm.
 */
using System;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using System.Windows.Forms;
using System.ServiceProcess;

namespace Tiger.MiddleWare.UI.Action.MoblieApp
{
    public class MoblieAppFunction : FunctionBase
    {
        /// <summary>
        /// Static fields are initialized before any instance is built, so every instance passes the
        /// same tab and key to the base class.
        /// </summary>
        public MoblieAppFunction(string title) : base(tab_, url_, title) { }

        #region 重写FunctionBase方法
        /// <summary>
        /// 获取功能状态(指示是否可用)，如果不写默认True
        /// </summary>
        /// <returns></returns>
        public override bool CheckFunctionState()
        {
            string url = GlobalHelper._Global.GetSysOptionValue("url_host", "");
            return !String.IsNullOrEmpty(url);
        }

        private static MoblieAppTab tab_ = new MoblieAppTab();

        /// <summary>
        /// The Guid suffix makes this key differ on each run of the program, while all instances in
        /// one run share it.
        /// </summary>
        private static string url_ = "MOBILE_APP_URL" + Guid.NewGuid();

        private string tilte_ = "";

        /// <summary>
        /// 关闭Function时回调
        /// </summary>
        public override bool CloseFunction(ref string msg)
        {
            DialogResult result = MessageBox.Show("确定关闭", "友情提示", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                // Only a Yes answer reaches the helper, whose result and msg are passed back.
                return MoblieAppHelper._MoblieAppHelper.Close(ref msg);
            }
            return false;
        }
        #endregion
    }
}
