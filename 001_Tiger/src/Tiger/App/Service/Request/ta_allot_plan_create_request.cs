/*
 * Builds an allocation plan by calling a stored procedure over a fixed three-year window ending
 * today, then returns the outcome as a string. Execute first overwrites start_date and end_date
 * through getTimeInterval and picks the procedure by the reload flag. It then passes the dates,
 * branch_no and oper_id as parameters and serializes a TigerResult whose text and Tag depend on
 * whether the returned DataSet holds any tables. A failed call returns the procedure's own result
 * as JSON, and an exception is logged and returned as plain text prefixed with RequestName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 配货单生成
    /// </summary>
    public class ta_allot_plan_create_request : base_request, IRequest
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string start_date { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string end_date { get; set; }

        /// <summary>
        /// 货架号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 是否重算
        /// </summary>
        public string reload { get; set; }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            string sql = string.Empty;
            Globals.Result.TigerResult<DataSet> dt = null;
           string response;
           Globals.Result.TigerResult<string> result=null;
            // Runs before the parameters are built, so any start_date or end_date set by the
            // caller is replaced by the computed window.
            getTimeInterval();
            sql = "ta_allot_plan_create";
            // Only the exact string "1" selects the recalculating procedure; null, empty or any
            // other value keeps ta_allot_plan_create.
            if (reload == "1")
            {//重算数据
                sql = "ta_allot_plan_create_re";
            }

            try
            {
                List<System.Data.Common.DbParameter> param = new List<System.Data.Common.DbParameter>();
                System.Data.Common.DbParameter param1 = Utility.Utility.CreateDbParameter("start_date", start_date);
                param.Add(param1);
                System.Data.Common.DbParameter param2 = Utility.Utility.CreateDbParameter("end_date", end_date);
                param.Add(param2);
                System.Data.Common.DbParameter param3 = Utility.Utility.CreateDbParameter("branch_no", branch_no);
                param.Add(param3);
                System.Data.Common.DbParameter param4 = Utility.Utility.CreateDbParameter("oper_id", oper_id);
                param.Add(param4);

                // Only the Result flag and the table count of the returned DataSet are inspected
                // below; no row data is read back.
                dt = DataService.ExecuteProcedureDataSet(dbHelper, sql, param.ToArray());

                if (dt.Result)
                {
                        // Any table in the DataSet yields the 无配货数据 message with Tag true; a
                        // DataSet with zero tables yields the success message with Tag false.
                        if (dt.Data.Tables.Count != 0)
                        {
                            result = new Globals.Result.TigerResult<string>("无配货数据");
                            result.Tag = true;
                            response = Newtonsoft.Json.JsonConvert.SerializeObject(result);
                            return response;
                        }
                        else
                        {
                            result = new Globals.Result.TigerResult<string>();
                            result.Tag = false;
                            if (reload == "0")
                            {
                                result.Data = "生成配货计划单成功";
                            }
                            else
                            {
                                result.Data = "生成配货计划单成功";
                            }
                            response = Newtonsoft.Json.JsonConvert.SerializeObject(result);
                            return response;
                        }
                }
                else
                {
                    // On failure the whole TigerResult<DataSet> is serialized, so the caller
                    // receives its fields rather than a string result.
                    response = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                    return response;
                }
            }
            catch (Exception e)
            {
                Tiger.App.Service.Tool.Logs.Error("生成配货计划单异常,msg:{0}", e.Message);
                // This path returns plain text such as 生成配货计划单[message], not JSON.
                return string.Format("{0}[{1}]", RequestName(), e.Message);
            }

        }

        /// <summary>
        /// 获取近三年的开始时间和结束时间
        /// </summary>
        private void getTimeInterval()
        {
            // start_date becomes midnight of the same calendar day three years back, formatted
            // yyyy-MM-dd 00:00:00; AddYears maps 29 February to 28 February.
            DateTime dt = DateTime.Now;
            dt = dt.AddYears(-3);
            start_date = dt.ToString("yyyy-MM-dd") + " 00:00:00";



            // DateTime.Now is read a second time here, so the two bounds come from separate clock
            // reads, and end_date stops at 23:59:30 of today.
            dt = DateTime.Now;
            end_date = dt.ToString("yyyy-MM-dd") + " 23:59:30";
        }

       

        /// <summary>
        /// 请求名
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            return "生成配货计划单";
        }
    }
}
