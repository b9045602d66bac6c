/*
 * Wraps a shared payment tab and a local page URL for the base module, reports the module as on
 * when the OKPAY option is non-empty, and closes only after the user confirms.
 */
namespace Tiger.MiddleWare.UI.Action.OkPay
{
    using System;
    using System.Windows.Forms;

    public class OkPayFunction : FunctionBase
    {
        public OkPayFunction(string title) : base(tab_, url_, title) { }

        #region 局部变量

        /// <summary>
        /// Static, so every instance shares one tab, and the URL's GUID is drawn once per process.
        /// </summary>
        private static OkPayTab tab_ = new OkPayTab();

        /// <summary>
        /// 任务栏URL
        /// </summary>
        private static string url_ = "http://" + "127.0.0.1:15280/index.html?guid=" + Guid.NewGuid();

        private string tilte_ = "聚合支付";

        #endregion

        #region 公共方法

        /// <summary>
        /// 检查功能模块的开关状态。
        /// </summary>
        /// <returns><c>true</c> 为升级状态; <c>false</c> 为降级状态。</returns>
        public override bool CheckFunctionState()
        {
            return string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("OKPAY", ""))==false;
        }

        public override bool CloseFunction(ref string msg)
        {
            // The && means Close runs only when the user answers Yes; No returns false and leaves
            // msg unchanged.
            return DialogResult.Yes == MessageBox.Show("是否确认关闭聚合支付客户端模块", "标支", MessageBoxButtons.YesNo) && OkPayHelper._OkPayHelper.Close(ref msg);
        }

        #endregion

    }
}
