/*
 * Looks up card rows whose vipcard exactly equals search and returns them as JSON: Execute builds
 * the query, runs it through DataService with the inherited dbHelper and serializes the resulting
 * DataTable.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using System.Data;

namespace Tiger.App.Service.Request
{
    public class pos_vip_query_request : base_request, IRequest
    {

        //查询内容
        public string search { get; set; }

        public string Execute()
        {
            string strSQL = "";
            // A null search becomes empty, so Replace cannot throw and only rows with an empty
            // vipcard match.
            if (string.IsNullOrEmpty(search))
            {
                search = "";
            }
            // Doubling single quotes keeps the value inside the literal, e.g. A'1 becomes 'A''1'.
            strSQL = string.Format( "select * from t_vipcard_info where vipcard='{0}'" , search.Replace("'", "''"));

            return (JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper, strSQL)));
        }

        public string RequestName()
        {
            return ("pos_vip_query");
        }
    }
}
