/*
 * Inserts one order-detail row: Execute turns each public property into a same-named SQL
 * parameter, runs an INSERT without a column list, and returns the database call's result as JSON.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class co_order_detail_in_request : base_request, IRequest
    {
        public string sheet_no { get; set; }
        public string item_no { get; set; }
        public string pack_unit { get; set; }
        public string unit_no { get; set; }
        public string unit_factor { get; set; }
        public string in_price { get; set; }
        public string order_qty { get; set; }
        public string sub_amt { get; set; }

        public string Execute()
        {
            // With no column list, the eight placeholders must follow the column order of
            // co_order_detail exactly.
            var sql = "insert into co_order_detail";
            sql += " values (";
            sql += "@sheet_no,@item_no,@pack_unit,@unit_no,@unit_factor,@in_price,@order_qty,@sub_amt)";
            var parameterList = new List<SqlParameter>();
            var properties = typeof(co_order_detail_in_request).GetProperties();
            for (var i = 0; i < properties.Length; i++)
            {
                var pr = properties[i];
                var value = pr.GetValue(this, null);
                // Properties named command and settings have no placeholder in the statement, so
                // they are left out; every other property, such as item_no, becomes @item_no.
                if (pr.Name == "command") continue;
                if (pr.Name == "settings") continue;
                parameterList.Add(Utility.Utility.CreateDbParameter("@" + pr.Name, value));
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql,
                parameterList.ToArray()));
        }

        public string RequestName()
        {
            return "co_order_detail_in";
        }
    }
}
