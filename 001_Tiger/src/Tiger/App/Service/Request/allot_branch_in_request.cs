/*
 * Sends one stock-in edit to the stored procedure hg_branch_in_edit and returns its outcome as a
 * JSON string. Execute builds the parameters, runs the procedure through DataService with the
 * inherited dbHelper, and reads up_in_qty from the first row of the first table. A zero value
 * yields a result carrying 2, and any other value yields 1. A failed call, an empty result set and
 * an exception each produce a different JSON error.
 */
namespace Tiger.App.Service.Request
{
    using Globals.Result;
    using System;
    using Tiger.App.Service.Utility;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Tiger.App.Service.InterFace;
    using Tiger.App.Service.Tool;

    /// <summary>
    /// 调拨单入库修改
    /// </summary>
    public class allot_branch_in_request : base_achieve_request, IRequest
    {
        /// <summary>
        /// 入库流水号
        /// </summary>
        public string flow_id { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal in_qty { get; set; }

        /// <summary>
        /// 商品差异备注
        /// </summary>
        public string diff_memo { get; set; }

        /// <summary>
        /// 动作标志
        /// </summary>
        public string action { get; set; }
         
        /// <summary>
        /// Exceptions raised inside the call are caught and turned into JSON text, so callers read
        /// the result instead of catching errors.
        /// </summary>
        public string Execute()
        {
            string result;

            try
            {
                string execSql = "hg_branch_in_edit";

                List<System.Data.Common.DbParameter> parm = new List<System.Data.Common.DbParameter>();

                parm.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("flow_id", flow_id));

                parm.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("in_qty", in_qty));

                parm.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("diff_memo", diff_memo));

                parm.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("action", action));

                // oper_id comes from the base class, not from this request's own properties.
                parm.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("oper_id", this.oper_id));

                var objTable = DataService.ExecuteProcedureDataSet(dbHelper, execSql, parm.ToArray());

                // A false Result means the procedure call itself failed; that result object is
                // serialized unchanged, so its own message reaches the caller.
                if (objTable.Result)
                {
                    // A call that succeeds but returns no table or no rows is reported below as a
                    // failed operation.
                    bool isEducateList = objTable.Data.Tables.Count > 0 && objTable.Data.Tables[0].Rows.Count > 0;

                    if (isEducateList)
                    {
                        // For example, up_in_qty 0 gives a result carrying 2, and 5 gives 1. A
                        // DBNull value here throws and is handled by the catch.
                        if (Convert.ToDecimal(objTable.Data.Tables[0].Rows[0]["up_in_qty"]) == 0)
                        {
                            result = JsonConvert.SerializeObject(new TigerResult<int>(2));
                        }
                        else
                        {
                            result = JsonConvert.SerializeObject(new TigerResult<int>(1));
                        }
                    }
                    else
                    {
                        TigerResult<int> res = new TigerResult<int>(false, "操作失败");

                        // ErrKey db_transactions_Err marks the empty-result case apart from call
                        // failures.
                        res.ErrKey = "db_transactions_Err";

                        result = JsonConvert.SerializeObject(res);
                    }
                }
                else
                {
                    result = JsonConvert.SerializeObject(objTable);
                }
            }
            catch (Exception ex)
            {
                Logs.Error("调拨单入库修改:", ex.Message);

                // Built by hand in the Result/Code/Msg shape, with Code -1 for exceptions.
                result = "{\"Result\":false,\"Code\":-1," + string.Format("\"Msg\":\"{0}\"", ex.Message) + "}";
            }

            return result;
        }

        public string RequestName()
        {
            // The name is a fixed string, so renaming the class does not change it.
            return "allot_branch_in_request";
        }
    }
}
