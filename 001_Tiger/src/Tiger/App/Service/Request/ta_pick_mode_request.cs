/*
 * Runs a scalar query for a mode value, optionally narrowed to one branch. A short result is
 * wrapped as an integer JSON result, and a longer string is passed through unchanged.
 */
using Newtonsoft.Json;
using System;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ta_pick_mode_request : base_request, IRequest
    {
        private string _branch_no;

        /// <summary>
        /// 机构编号 string
        /// </summary>
        public string branch_no { get => _branch_no; set => _branch_no = value; }

        public string Execute()
        {
            string output = getMode();
            // Outputs under five characters are treated as numbers; for example, "2" becomes a
            // TigerResult<int> holding 2. Longer text, such as getMode's serialized failed result,
            // is returned as is.
            if (output.Length < 5)
            {
                return JsonConvert.SerializeObject(new Globals.Result.TigerResult<int>(Convert.ToInt32(output)));
            }
            return output;
        }

        public string getMode()
        {
            string sql = string.Empty;
            sql = Utility.Utility.dbHelper.GetSqlText(305856);
            if (!string.IsNullOrEmpty(branch_no))
            {
                // The branch filter is appended to the base query, with single quotes in branch_no
                // doubled.
                sql +=  string.Format(Utility.Utility.dbHelper.GetSqlText(400910), branch_no.Replace("'", "''"));
            }
            var res = Utility.DataService.ExecuteScalar(dbHelper, sql);
            if (res.Result)
            {
                // When the query succeeds but yields null, a fallback string from the SQL text
                // source is returned instead.
                if (res.Data!=null)
                    return res.Data.ToString();
                else
                    return Utility.Utility.dbHelper.GetSqlText(301843);
            }
            else
            {
                return JsonConvert.SerializeObject(res);
            }
        }

        public string RequestName()
        {
            return Utility.Utility.dbHelper.GetSqlText(303773);
        }
    }
}
