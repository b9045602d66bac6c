/*
 * Reports whether an item number already belongs to an approved item (finalcheck = 1) in tbitem.
 * It returns a JSON TigerResult that fails with a message when a row matches and succeeds
 * otherwise. Any exception is logged and turned into a failed result carrying the exception text,
 * so the caller receives JSON rather than a thrown error.
 */
using Globals;
using Globals.Result;
using System;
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
    public class q_item_validate_request : base_achieve_request, InterFace.IRequest
    {
        public string item_no { get; set; }
        public string branch_no { get; set; }
        public string aciton { get; set; }

        public string Execute()
        {
            try
            {
                string sql = "";
                string message = "";
                // Only the "query" action sets the SQL and the failure message. The lookup uses
                // item_no alone, and branch_no is not part of it.
                if (aciton == "query")
                {
                    sql = "select 1 from tbitem where finalcheck =1 and itemno =@item_no";
                    message = "该货号已存在";
                }
                var result = DataService.ExecuteScalar(dbHelper, sql, new SqlParameter[] { Utility.Utility.CreateDbParameter("@item_no", item_no) });
                // A null scalar means no approved row matched, so the item number is free and it
                // succeeds.
                if (result.Data == null)
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(""));
                }
                // The query selects the literal 1, so a match comes back as "1" and produces the
                // failure with the message. Any other non-null value is treated as success, the
                // same as no match.
                if (result.Data.ToString() == "1")
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, message));
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(""));
                }
            }
            catch (Exception ex)
            {
                Logs.Error("校验货号是否重复", ex.Message);
                return JsonConvert.SerializeObject(new TigerResult<string>(false, string.Format("未知错误,请与系统管理员联系。 （{0})", ex.Message)));
            }
        }

       

        public string RequestName() { return "校验货号是否重复"; }
    }
}
