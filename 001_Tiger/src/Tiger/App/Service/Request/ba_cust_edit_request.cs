/*
 * Saves one customer record, received as JSON, to the ba_cust table as either an insert or an
 * update, and returns the outcome as serialized JSON. Execute deserializes content into the nested
 * ba_cust class and defaults action to NEW. It then runs validate, fills server-set fields and
 * payment defaults, and walks every ba_cust property once to build the column list, value list,
 * SET clause and parameters together. The statement runs through DataService.ExecuteDataSet with
 * dbHelper, and either a failed call or a RetNo of -1 becomes an error result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tiger.App.Service.InterFace;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace Tiger.App.Service.Request
{
    public class ba_cust_edit_request : base_request, IRequest
    {
        public string content { get; set; }

        public string action { get; set; }

        /// <summary>
        /// Every path returns a serialized TigerResult, so callers always receive a JSON string
        /// rather than an exception for validation or database failures.
        /// </summary>
        public string Execute()
        {
            ba_cust obj = JsonConvert.DeserializeObject<ba_cust>(content);

            // This must run before validate, because validate reads the action field to decide
            // whether cust_no is required.
            if (string.IsNullOrEmpty(action))
            {
                action = "NEW";
            }

            // A literal "null" string is treated as empty; setting it to "" makes the value
            // non-null, so other2 is still written as an empty column.
            if (string.IsNullOrEmpty(obj.other2) || obj.other2 == "null")
            {
                obj.other2 = "";
            }

            string msg = "";
            
            // A validation failure returns before any database work is done.
            if (!validate(obj, out msg))
            {
                Globals.Result.TigerResult<string> error = new Globals.Result.TigerResult<string>(false, msg);
                error.ErrKey = "PARAM_ERROR";
                return JsonConvert.SerializeObject(error);
            }

            // These assignments come after validation and overwrite any client-supplied pym,
            // oper_id, oper_date or display_flag.
            obj.pym = PymUtility.GetPYString(obj.cust_name);
            obj.oper_id = oper_id;
            obj.oper_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            obj.display_flag = "1";

            // The payment defaults apply only when the value is null or empty; a client value such
            // as "3" is kept.
            if (string.IsNullOrEmpty(obj.payment_mode))
            {
                obj.payment_mode = "0";
            }

            if (string.IsNullOrEmpty(obj.payment_term))
            {
                obj.payment_term = "-1";
            }

            if (string.IsNullOrEmpty(obj.payment_day))
            {
                obj.payment_day = "1";
            }

            PropertyInfo[] properties = typeof(ba_cust).GetProperties();
            string sql = "";
            string col = "";
            string val = "";
            string set = "";
            List<DbParameter> parlist = new List<DbParameter>();
            // Only non-null properties take part, so a null field is left out of the statement
            // entirely. On UPD that column keeps its stored value, and on NEW it is not listed in
            // the insert.
            foreach (var p in properties)
            {
                object value = p.GetValue(obj, null);
                if (value != null)
                {
                    parlist.Add(Utility.Utility.CreateDbParameter("@" + p.Name, value));

                    if (col != "")
                    {
                        col += ",";
                    }
                    col += p.Name;

                    if (val != "")
                    {
                        val += ",";
                    }
                    val += "@" + p.Name;

                    if (set != "")
                    {
                        set += ",";
                    }
                    // cust_no is kept out of the SET clause because it is the key in the WHERE
                    // clause. It still gets a parameter, which that WHERE clause uses.
                    if (p.Name != "cust_no")
                    {
                        set += p.Name + "=@" + p.Name;
                    }
                }
            }

            if (action == "NEW")
            {
                sql = string.Format("insert into ba_cust ({0}) values ({1})", col, val);
            }
            else if (action == "UPD")
            {
                sql = string.Format("update ba_cust set {0} where cust_no=@cust_no", set);
            }

            Globals.Result.TigerResult<DataSet> result = DataService.ExecuteDataSet(dbHelper, sql, parlist.ToArray());

            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }

            // When the statement returns a first result table with a row, that row carries RetNo and
            // RetMsg columns; RetNo "-1" signals a failure whose text is in RetMsg.
            string RetNo = (result.Data.Tables.Count > 0 && result.Data.Tables[0].Rows.Count > 0) ? result.Data.Tables[0].Rows[0]["RetNo"].ToString() : "";
            if (RetNo == "-1")
            {
                return JsonConvert.SerializeObject(new Globals.Result.TigerResult<string>(false, result.Data.Tables[0].Rows[0]["RetMsg"].ToString()));
            }

            return JsonConvert.SerializeObject(new Globals.Result.TigerResult<string>(string.Format("{0}成功", (action == "NEW") ? "创建新客户" : "修改客户")));
        }

        /// <summary>
        /// When both checks fail, the cust_name message is the one reported because it is assigned
        /// last.
        /// </summary>
        private bool validate(ba_cust obj, out string msg)
        {
            msg = "";

            if (action != "NEW")
            {
                if (string.IsNullOrEmpty(obj.cust_no))
                {
                    msg = "客户编号不能为空";
                }
            }

            if (string.IsNullOrEmpty(obj.cust_name))
            {
                msg = "客户名称不能为空";
            }

            return string.IsNullOrEmpty(msg);
        }

        public string RequestName()
        {
            return "客户记录修改";
        }

        /// <summary>
        /// The property names are used directly as ba_cust column names and parameter names, so
        /// renaming one changes the generated SQL.
        /// </summary>
        public class ba_cust
        {
            public  string cust_no{ get; set; }

            public  string pym { get; set; }

            public  string cust_name { get; set; }

            public  string region_no { get; set; }

            public  string cust_type { get; set; }

            public  string cust_linkman { get; set; }

            public  string cust_address { get; set; }

            public  string cust_tel { get; set; }

            public  string mobile_no { get; set; }

            public  string cust_zip { get; set; }

            public  string cust_email { get; set; }

            public  string cust_fax { get; set; }

            public  string cust_account_bank { get; set; }

            public  string cust_account_no { get; set; }

            public  string cust_tax_no { get; set; }

            public  string payment_mode { get; set; }

            public  string payment_term { get; set; }

            public string payment_day { get; set; }

            public  string display_flag { get; set; }

            public  string oper_id { get; set; }

            public  string oper_date { get; set; }

            public  string remark1 { get; set; }

            public  string other2 { get; set; }
        }
    }
}
