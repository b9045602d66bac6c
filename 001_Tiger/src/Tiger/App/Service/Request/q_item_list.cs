/*
 * Searches items by free text through the q_query_item_new stored procedure and returns the
 * resulting table as JSON. Both request classes build the same call, log any exception and answer
 * it with a 501 error JSON.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request {

    public class q_item_list_request : base_achieve_request, IRequest {

        public string search { get; set; }

        public string Execute() {
            try {
                // The text is wrapped in % wildcards and each single quote is doubled so it stays
                // inside the quoted argument. For example, O'Neil becomes '%O''Neil%', and a null
                // search gives '%%'.
                var sql = $"q_query_item_new '%{search?.Replace("'", "''")}%'";
                return JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper,sql));
            } catch (Exception ex) {
                Logs.Error(DBQueryErrorMsg,ex.Message);
                return "{\"Result\":false,\"Code\":501,\"Info\":\"" + string.Format(DBQueryErrorMsg,ex.Message) + "\"}";
            }
        }

        public string RequestName() {
            return "查询商品";
        }
    }

    public class q_item2_request : base_achieve_request, IRequest {
        

        public string search { get; set; }

        public string Execute() {
            try {
                // Builds the same procedure call as q_item_list_request, with the same quoting.
                var sql = $"q_query_item_new '%{search?.Replace("'", "''")}%'";
                return JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper, sql));
            } catch (Exception ex) {
                Logs.Error(DBQueryErrorMsg, ex.Message);
                return "{\"Result\":false,\"Code\":501,\"Info\":\"" + string.Format(DBQueryErrorMsg, ex.Message) + "\"}";
            }
        }

        public string RequestName() {
            return "查询商品";
        }
    }
}
