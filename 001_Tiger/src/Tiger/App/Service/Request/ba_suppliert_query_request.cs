/*
 * Looks up a supplier's name by its supplier number and returns DataService's result as JSON,
 * whether or not the query succeeded.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_suppliert_query_request : base_request, IRequest
    {
        public string sup_no { get; set; }
        public string Execute()
        {
            sup_no = sup_no.Trim();

            // Single quotes are doubled so the number stays inside the SQL literal, and the name
            // is aliased to sup_name for mapping into supplicert_info.
            var sql = string.Format("select findname as sup_name  from invms_supplier where   findnumber='{0}'", sup_no.Replace("'", "''"));
            return JsonConvert.SerializeObject(DataService.GetDataForSql<List<supplicert_info>>(dbHelper, sql));
        }


        public string RequestName()
        {
            return "500";
        }
    }
}
