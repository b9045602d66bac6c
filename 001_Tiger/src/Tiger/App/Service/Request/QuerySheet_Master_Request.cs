/*
 * Runs a paged sheet-master query through the bytiger_py_sheet_master stored procedure and returns
 * the outcome as a JSON string. Execute first takes an optional date range and approval filter
 * from the extend JSON. It then builds the exec text, passing each quoted string through SqlText,
 * and turns the two result tables into rows plus a total. Any failure, whether reported by the
 * database or thrown as an exception, becomes a serialized TigerResult<string> carrying the
 * message.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;
using Tiger.App.Service.InterFace;
using System.Data;

namespace Tiger.App.Service.Request
{
    ///<remarks>
    ///通用单据查询python_service_往tiger_wm查询单据类型数据分页
    ///</remarks>
    public class query_sheet_master_request : base_achieve_request, IRequest
    {
        public string sheet_type;//单据类型
        public string search;//关键字
        public String approve_flag;//审核状态
        public string branch_no;//区域
        public string extend { get; set; }
        DateTime bigen_date { get; set; }
        public DateTime end_date { get; set; }
        public string Execute()
        {
            string strSql = "";
            TigerResult<DataSet> result_query_sheet;
            try
            {
               
                // extend holds JSON; when it deserializes to null, none of the fields below are
                // overridden.
                extend_patam dExtend = JsonTools.DeserializeJsonToObject<extend_patam>(extend);
                if (dExtend != null)
                {
                    // Both ends must be present; with only one of them, both dates keep their
                    // existing values.
                    if (dExtend.start_date != null && dExtend.end_date != null)
                    {
                        bigen_date = (DateTime)dExtend.start_date;
                        end_date = (DateTime)dExtend.end_date;
                        // Makes the end inclusive: an end of midnight on day D becomes 23:59:59 on
                        // D, so the whole last day is covered.
                        end_date= end_date.AddDays(1).AddSeconds(-1);
                    }
                    // A non-empty approve_flag in extend replaces the value already in the field.
                    if (!string.IsNullOrEmpty(dExtend.approve_flag))
                    {
                        approve_flag = dExtend.approve_flag;
                    }
                }
               
                // The argument order must match the procedure: type, branch, trimmed keyword,
                // approval flag, page, page size, operator, start, end and a trailing 0; page and
                // pageSize go in unquoted.
                strSql = @"exec bytiger_py_sheet_master " + "'" + SqlText(sheet_type.ToString()) + "'" + "," + "'" + SqlText(branch_no) + "'" + "," + "'" + SqlText(string.IsNullOrEmpty(search) ? "" : search.Trim()) + "'" + "," + "'" + SqlText(string.IsNullOrEmpty(approve_flag) ? "" : approve_flag) + "'" + "," + page + "," + pageSize + "," + "'" + SqlText(oper_id) + "'" + "," + "'" + bigen_date.ToString() + "'" + "," + "'" + end_date.ToString() + "'" + "," + "0";

                Logs.Debug("query_order_master", strSql);
                result_query_sheet = DataService.ExecuteDataSet(dbHelper, strSql, null);
                if (!result_query_sheet.Result)
                {
                    Logs.Error("query_sheet_master", strSql + result_query_sheet.ErrMessage);
                    strSql = JsonConvert.SerializeObject(new TigerResult<string>(result_query_sheet.ErrMessage));
                }
                else
                {
                    // Table 0 holds the page rows, and the JSON round trip maps its columns onto
                    // query_sheet_master by name.
                    TigerResult<List<query_sheet_master>> result_list = new TigerResult<List<query_sheet_master>>(JsonConvert.DeserializeObject<List<query_sheet_master>>(JsonConvert.SerializeObject(result_query_sheet.Data.Tables[0])));
                    // The first cell of table 1 holds the count that GetTotal combines with page
                    // and pageSize.
                    result_list.Total = Utility.Utility.GetTotal(page, pageSize, int.Parse(result_query_sheet.Data.Tables[1].Rows[0][0].ToString()));
                    strSql = JsonConvert.SerializeObject(result_list);
                }
                
            }
            catch (System.Exception ex)
            {
                Logs.Error("query_sheet_master", sheet_type + ex.Message);
                strSql = JsonConvert.SerializeObject(new TigerResult<string>(ex.Message));
            }

            return strSql;
        }

        public string RequestName()
        {
            return "query_sheet_request";
        }

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b and stays inside its quoted literal; null
        /// stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
    public class extend_patam
    {
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public string approve_flag { get; set; }
    }
}
