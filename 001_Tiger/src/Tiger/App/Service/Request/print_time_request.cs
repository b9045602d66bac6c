/*
 * Sets print_time to the server's current time on each t100_tab_table row whose sheet_no appears
 * in a comma-separated list, and returns the ExecuteNonQuery result as JSON.
 */
using Globals;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class print_time_request : base_request, IRequest
    {
        public string sheet_no { get; set; }

        public string Execute()
        {
            string sql;
            List<SqlParameter> pars;
            List<string> names = new List<string>();
            pars = new List<SqlParameter>();
            string[] sheets = (sheet_no ?? string.Empty).Split(',');
            // Each entry gets its own numbered parameter, trimmed of spaces and single quotes;
            // "'A1', B2" yields @sheet_no0 = A1 and @sheet_no1 = B2 with the clause in
            // (@sheet_no0,@sheet_no1).
            for (int i = 0; i < sheets.Length; i++)
            {
                names.Add("@sheet_no" + i);
                pars.Add(Utility.Utility.CreateDbParameter("@sheet_no" + i, sheets[i].Trim().Trim('\'')));
            }
            sql = string.Format("update [t100_tab_table] set print_time=getdate() where sheet_no in ({0})", string.Join(",", names));

            pars.Add(Utility.Utility.CreateDbParameter("@sheet_no", sheet_no));
            return JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql, pars.ToArray()));
        }
        public string RequestName()
        {
            return "print_time";
        }
    }
}
