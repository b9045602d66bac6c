using System;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.SupplierQuery
{
    public class SupplierQueryFunction : FunctionBase
    {
        public SupplierQueryFunction(string title) : base(new USupplierQueryTab(), "", title) { }

        /// <summary>
        /// The feature counts as on whenever the option that SupplierQueryHelper saves for this
        /// edition is non-empty: 'SupplierQueryUrl' for Pos, 'FXSupplierQueryUrl' for the others.
        /// </summary>
        public override bool CheckFunctionState()
        {
            return !string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue(ProductManagement.GetCurrentProductType() == ProductType.Pos ? "SupplierQueryUrl" : "FXSupplierQueryUrl", ""));
        }

        public override bool CloseFunction(ref string msg)
        {
            // The delete runs only after the user answers Yes; No returns false and leaves msg
            // unchanged.
            return MessageBox.Show("将关闭商家系统,是否继续?", "关闭供应商商家", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes && SupplierQueryHelper._SupplierQueryHelper.CloseSupplierQuery(ref msg);
        }
    }
}
