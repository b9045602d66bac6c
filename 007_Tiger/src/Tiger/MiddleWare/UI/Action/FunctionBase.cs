/*
 * Default implementation of IFunction. The constructor stores the tab control, module path and
 * title, and OpenFunction passes them to a modal FrmOpenOption dialog. Closing and state checks
 * report false unless a subclass overrides them.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI.Action;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 操作中间件功能的基类
    /// </summary>
    public class FunctionBase:IFunction
    {
        //打开的标签
        private Control OpenTab;
        //加载模块路径
        private string Url;
        //标题
        private string Title;
        /// <summary>
        /// Public slot for an ActionBase; it starts as null and nothing in this class assigns it.
        /// </summary>
        public ActionBase AcationHandle = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="openTab">打开的标签</param>
        /// <param name="url">加载模块路径</param>
        /// <param name="tilte">标题</param>
        public FunctionBase(Control openTab,string url,string tilte)
        {
            OpenTab = openTab;
            Url= url;
            Title= tilte;
        }

        /// <summary>
        /// 关闭该功能
        /// </summary>
        /// <param name="msg">传出信息，如果操作失败，返回失败原因（必须）</param>
        /// <returns></returns>
        public virtual bool CloseFunction(ref string msg)
        {
            // Virtual default that reports failure without setting msg.
            return false;
        }

        /// <summary>
        /// 打开该功能，默认实现是弹出UI配置界面
        /// </summary>
        /// <param name="msg">传出信息，如果操作失败，返回失败原因（必须）</param>
        /// <returns></returns>
        public virtual bool OpenFunction(ref string msg)
        {
            FrmOpenOption _FrmOpenOption =new FrmOpenOption(OpenTab,Url,Title);
            // ShowDialog blocks until the form closes. Only an OK result counts as opened, so
            // cancelling or closing the window returns false and leaves msg untouched.
            if (_FrmOpenOption.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;

            }
        }

        /// <summary>
        /// 检查功能的关闭状态
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckFunctionState()
        {
            return false;
        }
    }
}
