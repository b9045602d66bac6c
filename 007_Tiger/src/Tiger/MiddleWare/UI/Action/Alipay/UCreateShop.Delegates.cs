/*
 * Declares a private parameterless void delegate type inside the partial UCreateShop user control.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public partial class UCreateShop : UserControl
    {
        private delegate void OnLoadDataHandler();
    }
}
