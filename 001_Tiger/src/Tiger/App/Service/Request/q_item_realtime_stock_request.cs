/*
 * Answers "q_item_realtime_stock" by running stored procedure `s_get_pos_stock_data` with 'rt' and
 * four arguments derived from `query_type`. It returns the resulting table as JSON, or an object
 * holding the error message.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using System.Data;
using Tiger.App.Service.Tool;

namespace Tiger.App.Service.Request
{
    public class q_item_realtime_stock_request : base_request, IRequest
    {
        //条码编号
        public string item_no { get; set; }

        //系统门店
        public string branch_no { get; set; }

        //条码
        public string barcode { get; set; }

        //查询内容
        public string search { get; set; }

        //查询库存类型
        public string query_type { get; set; }

        public string Execute()
        {
            // A null branch is sent as an empty string.
            if (string.IsNullOrEmpty(branch_no))
            {
                branch_no = "";
            }

            string strSQL = "exec s_get_pos_stock_data 'rt', '{0}', '{1}', '{2}', '{3}'";
            string type = "",
                item_nos = "",
                item = "";

            // "single_item" fills only the third argument; "item_no" fills only the fourth; any
            // other type leaves both empty.
            if (query_type == "single_item")
            {
                item = item_no;
            }
            else if (query_type == "item_no")
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" ");

                // `Distinct` runs before `Trim`, so "A, B,A" keeps "A" and " B" and yields "
                // 'A','B' ". `SqlText` in the format below doubles those quotes again, so the
                // procedure receives the text 'A','B' inside one literal.
                foreach (string s in search.Split(',').Distinct())
                {
                    sb.Append("'" + SqlText(s.Trim()) + "',");
                }

                item_nos = sb.ToString().TrimEnd(new char[] { ',' }) + " ";
            }

            strSQL = string.Format(strSQL, SqlText(query_type), SqlText(branch_no), SqlText(item), SqlText(item_nos));

            try
            {
                type = JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper, strSQL));
            }
            catch (Exception e)
            {
                Logs.Error("获取实时库存报错：", e.Message);
                // On failure the error is logged and its message returned under a "msg" key
                // instead of the table.
                type = "{" + string.Format("'msg':'{0}'", e.Message) + "}";
            }
            return type;
        }

        public string RequestName()
        {
            return ("q_item_realtime_stock");
        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
