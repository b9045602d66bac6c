/*
 * Answers a duplicate check against tbItem by counting matching rows. The request_type value picks
 * the query, and the method returns DataService.ExecuteScalar's result serialized to JSON. Any
 * other request_type returns an empty string without touching the database.
 */
using Globals;
using Globals.Result;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Caching;
using System.Web.Services;
using System.ServiceModel;
using Newtonsoft.Json;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class q_check_request : base_request, InterFace.IRequest
    {
        
        public string request_type { get; set; }
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public bool accurate { get; set; }
        public string Execute()
        {
            List<SqlParameter> parmeters = new List<SqlParameter>();
            string sql = string.Empty;

            // "item_no" compares ItemNo directly. "item_subno" compares against a key built in SQL
            // as ItemNo, a hyphen and Subno, with null parts treated as empty. For example, ItemNo
            // "A1" with Subno "02" matches the parameter "A1-02", and ItemNo "A1" with a null
            // Subno matches "A1-".
            if (request_type == "item_no")
            {
                sql = "select count(*) from tbItem where ItemNo=@ItemNo";
                if (!string.IsNullOrEmpty(item_no))
                {
                    parmeters.Add(Utility.Utility.CreateDbParameter("@ItemNo", item_no));
                }
            }
            else if (request_type == "item_subno")
            {
                sql = "select count(*) from tbItem where isnull(ItemNo,'')+'-'+isnull(Subno,'')=@Subno";
                if (!string.IsNullOrEmpty(item_subno))
                {
                    parmeters.Add(Utility.Utility.CreateDbParameter("@Subno", item_subno));
                }
            }
            else
            {
                return "";
            }

            // The whole result object from ExecuteScalar is serialized, so callers receive that
            // wrapper rather than a bare count.
            return JsonConvert.SerializeObject(DataService.ExecuteScalar(dbHelper, sql, parmeters.ToArray()));
        }

        public string RequestName() { return "校验"; }
    }

}
