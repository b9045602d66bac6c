using System;
using Tiger.Utilitiy;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.AOP;
using Tiger.MiddleWare.Models.FacadeModels;
using Tiger.MiddleWare.Process;
using Tiger.MiddleWare.Models.Enums;
using Tiger.MiddleWare.Business;
using System.IO.Ports;
using Excel = Microsoft.Office.Interop.Excel;
using Tiger.Global;
using System.Web.Script.Serialization;
using AopSdk;
using Oppo.Server.Util;
using Tiger.MiddleWare.Models.FacadeModels.TigerPayModels;
using Microsoft.Win32;
using System.Windows.Forms;
using TigerData.Client.Model;
using TigerData.Service;
namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    public class TigerPayFunction : FunctionBase
    {
        public override bool CheckFunctionState()
        {
            // Scan-code payment counts as configured whenever the SCAN_CODE option is non-empty.
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("SCAN_CODE", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            // The && short-circuits, so CloseTigerPay runs only after the user answers Yes. On No
            // it returns false and leaves msg unchanged.
            return (MessageBox.Show("MWCode_115", "MWCode_54", MessageBoxButtons.YesNo) == DialogResult.Yes &&
                           TigerPayHelper._TigerPayHelper.CloseTigerPay(ref msg));
        }
    }

}
