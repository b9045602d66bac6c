/*
 * Changes an item's sale price at one branch through a stored procedure and returns the outcome as
 * JSON. Execute rejects a price that is not positive, then binds the item code, branch code and
 * new price as parameters. It runs the command text from EditbranchSalePriceSql through
 * DataService.ExecuteNonQuery with the inherited dbHelper.
 */
using Globals;
using Globals.Result;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Request;

using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    public class ba_item_edit_price_request : base_request, IRequest
    {
        /// <summary>
        /// 销售价
        /// </summary>
        public decimal sale_price { get; set; }

        /// <summary>
        /// 分店编码
        /// </summary>
        public string branch_no { get; set; }
        public string item_no { get; set; }



        /// <summary>
        /// 實現接口
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            // A price of 0 or below returns Result false with the aloha_t5_check_input_0 key, so
            // the stored procedure never runs for such a value.
            if (sale_price <= 0)
            {
                var res = new TigerResult<string>()
                {
                    Result = false,
                    ErrKey = "aloha_t5_check_input_0"
                };

                return JsonConvert.SerializeObject(res);
            }
            string sql = EditbranchSalePriceSql();
            List<SqlParameter> pars = new List<SqlParameter>();
            // Null item or branch codes are sent as empty strings instead of null.
            pars.Add(Utility.Utility.CreateDbParameter("@item_no", item_no ?? string.Empty));
            pars.Add(Utility.Utility.CreateDbParameter("@branch_no", branch_no ?? string.Empty));
            pars.Add(Utility.Utility.CreateDbParameter("@new_px", this.sale_price));
            var result = DataService.ExecuteNonQuery(dbHelper, sql, pars.ToArray());

            return JsonConvert.SerializeObject(result);
           
        }

        private string EditbranchSalePriceSql()
        {
            // The three parameters are passed by position, so their order here must match the
            // procedure's parameter order.
            return @"exec dbo.[t100_ba_item_edit_price] @item_no,@branch_no,@new_px";
        }



        /// <summary>
        /// 實現接口
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            // This string is the name this request is identified by.
            return "ba_item_edit_price";
        }

    }
}
