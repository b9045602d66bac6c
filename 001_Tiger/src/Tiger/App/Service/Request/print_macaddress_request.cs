/*
 * Answers a request by running a query for mac_address on FarmA_Device against the online source
 * database through DataService.ExecuteScalar, then returning that value serialized as JSON;
 * RequestName reports "print_logo".
 */
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using System.Data.SqlClient;
using Tiger.DataAccessEx;
using Tiger.Report.Design;

namespace Tiger.App.Service.Request
{
    public class print_macaddress_request : base_request, IRequest
    {
        public string Execute()
        {
            string sql = "select mac_address from FarmA_Device";

            return JsonConvert.SerializeObject(DataService.ExecuteScalar(ConnectionSetting.OnlineSourceDB, sql, null));
        }

        /// <summary>
        /// 获取请求名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            return "print_logo";
        }
    }
}
