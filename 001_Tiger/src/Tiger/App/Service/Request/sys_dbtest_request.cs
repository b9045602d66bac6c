/*
 * Runs a query through DataService.GetDataForSql on the inherited dbHelper and reports the outcome
 * as a TigerResult<string>, which Execute serializes to JSON.
 */
using System.Data;

namespace Tiger.App.Service.Request {
    public class sys_dbtest_request : base_request, Tiger.App.Service.InterFace.IRequest {
        public string Execute() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this.Realize());
        }
        public Globals.Result.TigerResult<string> Realize() {
            string sql = @"
            ";

            Globals.Result.TigerResult<System.Data.DataTable> r = Tiger.App.Service.Utility.DataService.GetDataForSql<DataTable>(this.dbHelper, sql);
            // A failed query passes its error text through unchanged.
            if (!r.Result) {
                return new Globals.Result.TigerResult<string>(false, r.ErrMessage);
            }
            // Only exactly one row counts as success. Zero rows, or two or more, both get the
            // fixed failure message.
            if (r.Data.Rows.Count == 1) {
                return new Globals.Result.TigerResult<string>("is_create_order");
            } else {
                return new Globals.Result.TigerResult<string>(false, "该商户暂未开通微商城，请联系示例科技有限公司商务部!");
            }
        }

        public string RequestName() {
            return "对象名称:Midware_IP";
        }
    }
}
