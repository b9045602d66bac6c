/*
 * A payment function that shows a UTigerPayTab. It reports itself available only when the
 * "SCAN_CODE" system option is non-empty, and it closes only after the user confirms.
 */
using System;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.IO.Ports;
using Tiger.Global;
using Microsoft.Win32;
using System.Windows.Forms;
using TigerData.Client.Model;
namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    public class TigerPayFunction : FunctionBase
    {
        public TigerPayFunction(string title) : base(new UTigerPayTab(), "", title) { }

        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("SCAN_CODE", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            // Because && short-circuits, CloseTigerPay runs only after the user answers Yes.
            return (MessageBox.Show("MWCode_115", "MWCode_54", MessageBoxButtons.YesNo) == DialogResult.Yes &&
                           TigerPayHelper._TigerPayHelper.CloseTigerPay(ref msg));
        }
    }

}
