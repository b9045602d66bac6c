/*
 * Handles a request to create a purchase order. A zero price is rejected before any database work.
 * Otherwise the item, quantities, price, price type, supplier, operator and flow ids are sent as
 * named parameters to the stored procedure "incode_po_order", and the procedure's result is
 * returned as JSON. Exceptions are logged and returned as a formatted string containing the
 * exception message, so the caller always gets a string back and never an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Globals.Result;
using Tiger.App.Service.Tool;
using Newtonsoft.Json;
using System.ServiceModel.Web;
using Tiger.App.Service.Utility;
using Tiger.App.Service.InterFace;

namespace Tiger.App.Service.Request
{
    public class po_purOrder_create_request : base_request, IRequest
    {
        public string item_no { get; set; }

        public decimal order_qty { get; set; }
        public int pack_qty { get; set; }
        public decimal in_price { get; set; }
        public string in_price_type { get; set; }
        public string sup_no { get; set; }
        public string flowIds { get; set; }

        public string Execute()
        {
            string sql = "";
            // An exact zero price short-circuits here. It returns a failed TigerResult with code
            // "137406" and an error key, serialized in the same JSON shape as a success.
            if (in_price == 0.00M)
            {
                TigerResult<string> result = new TigerResult<string>(false, "137406");
                result.ErrKey = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(322358);
                return JsonConvert.SerializeObject( result);
            }
            sql = "incode_po_order";

            try
            {
                Logs.Debug("开始了", $"{item_no}, {order_qty}, {pack_qty}{in_price}, {in_price_type}, {sup_no}, {oper_id}, {flowIds}");

                // One substring of flowIds is replaced before the value is passed on. The
                // replacement text is the same one the end request uses to join flow ids. A null
                // flowIds throws here and ends up in the catch.
                flowIds = flowIds.Replace(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614078), zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(44836));
                List<System.Data.Common.DbParameter> parList = new List<System.Data.Common.DbParameter>();
                // Only item_no is trimmed; the other string parameters are passed unchanged.
                parList.Add(Utility.Utility.CreateDbParameter("@item_no", item_no.Trim()));
                parList.Add(Utility.Utility.CreateDbParameter("@order_qty", order_qty));
                parList.Add(Utility.Utility.CreateDbParameter("@pack_qty", pack_qty));
                parList.Add(Utility.Utility.CreateDbParameter("@in_price", in_price));
                parList.Add(Utility.Utility.CreateDbParameter("@in_price_type", in_price_type));
                parList.Add(Utility.Utility.CreateDbParameter("@sup_no", sup_no));
                parList.Add(Utility.Utility.CreateDbParameter("@oper_id", oper_id));
                parList.Add(Utility.Utility.CreateDbParameter("@flowIds", flowIds));

                // The whole result object from the procedure call is serialized, not just a
                // success flag.
                return JsonConvert.SerializeObject(DataService.ExecuteProcedureNonQuery(dbHelper, sql, parList.ToArray()));
            }
            catch(Exception ex)
            {
                Logs.Error("开始了", ex.Message);
                // The exception message is formatted into a string and wrapped between two fixed
                // pieces, so errors are also returned as text.
                return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(530) + System.String.Format( zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(309920), ex.Message) + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(664);
            }
        }

        public string RequestName()
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(614154);
        }

    }
}
