/*
 * Worker-thread entry points for this control: one loads the shop ID, and the other waits briefly
 * and then runs the data loading on the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UCreateShop : UserControl
    {
        /// <summary>
        /// 加载门店编号
        /// </summary>
        private void GetShopIDThread()
        {
            GetShopID();
        }

        /// <summary>
        /// 延时后在界面线程加载初始化数据
        /// </summary>
        private void LoadDataThread()
        {
            Thread.Sleep(100);
            // Invoke needs a window handle, so loading is skipped if the control has no handle at
            // this point.
            if (this.IsHandleCreated)
            {
                this.Invoke(new OnLoadDataHandler(OnLoadData));
            }
        }
    }
}
