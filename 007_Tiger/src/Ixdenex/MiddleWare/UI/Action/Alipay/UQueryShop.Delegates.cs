/*
 * Declares two private delegate types inside the partial UQueryShop user control, each taking no
 * arguments and returning nothing.
 */
using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using TigerData.Client.Model;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 查询门店
    /// </summary>
    public partial class UQueryShop : UserControl
    {
        /// <summary>
        /// Being private, only UQueryShop's own code can use this type.
        /// </summary>
        private delegate void BindDataHandler();

        private delegate void OnLoadDataHandler();
    }
}
