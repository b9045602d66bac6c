/*
 * Looks up an item's sale price for a branch and sale quantity by running the stored procedure
 * q_item_sale_price, and returns the outcome as a string. A successful call with rows yields a
 * serialized TigerResult holding the first row's sale_price. A failed call is serialized
 * unchanged, and an empty result is turned into a failure with error key 130009.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Request
{
    public class q_item_sale_price_request : base_request, IRequest
    {
        public string branch_no { set; get; }
        public string item_no { set; get; }
        public decimal sale_qty { set; get; }
        public string Execute()
        {
            TigerResult<DataSet> ret = null;
            string temp = "";
            string pgname = "q_item_sale_price";
            try
            {

                List<System.Data.Common.DbParameter> parm = new List<System.Data.Common.DbParameter>();
                parm.Add(Utility.Utility.CreateDbParameter("@branch_no", this.branch_no));
                parm.Add(Utility.Utility.CreateDbParameter("@item_no", this.item_no));
                parm.Add(Utility.Utility.CreateDbParameter("@sale_qty", this.sale_qty));

                ret = DataService.ExecuteProcedureDataSet(this.dbHelper, pgname, parm.ToArray());

                if (ret.Result)
                {
                    // Only the first row of the first table is read; any further rows or tables
                    // are ignored.
                    if (ret.Data.Tables.Count > 0 && ret.Data.Tables[0].Rows.Count > 0)
                    {
                        temp = JsonConvert.SerializeObject(new TigerResult<object>(ret.Data.Tables[0].Rows[0]["sale_price"]));
                    }
                    else
                    {
                        // A successful call that returns no rows is reported as a failure by
                        // reusing the same result object.
                        ret.Result = false;
                        ret.ErrKey = "130009";
                        ret.ErrMessage = "数据库错误";
                        temp = JsonConvert.SerializeObject(ret);
                    }
                }
                else
                {
                    temp = JsonConvert.SerializeObject(ret);
                }
            }
            catch (Exception ex)
            {
                Logs.Error("error", ex.Message);
                // Exceptions are not rethrown; a message of Timeout yields the plain string
                // 000Timeout,888, not JSON.
                temp = "000" + string.Format("{0},", ex.Message) + "888";
            }
            return temp;
        }
        public string RequestName()
        {
            // Matches the stored procedure name used in Execute.
            return "q_item_sale_price";
        }
    }
}
