/*
 * Runs a query through DataService.GetDataForSql on the inherited dbHelper and turns the single
 * returned row's oa_pdurl value into a TigerResult<string>, which Execute serializes to JSON.
 */
using System.Data;

namespace Tiger.App.Service.Request {
    public class sys_midwareip_request : base_request, Tiger.App.Service.InterFace.IRequest {
        public string Execute() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this.Realize());
        }
        public Globals.Result.TigerResult<string> Realize() {
            string sql = @"
            ";

            Globals.Result.TigerResult<System.Data.DataTable> r = Tiger.App.Service.Utility.DataService.GetDataForSql<DataTable>(this.dbHelper, sql);
            if (!r.Result) {
                return new Globals.Result.TigerResult<string>(false, r.ErrMessage);
            }
            // Zero rows, or more than one, both get the same fixed failure message.
            if (r.Data.Rows.Count == 1) {
                // Calling ToString on a DBNull cell gives an empty string, so a null oa_pdurl
                // still counts as success.
                return new Globals.Result.TigerResult<string>(r.Data.Rows[0]["oa_pdurl"].ToString());
            } else {
                return new Globals.Result.TigerResult<string>(false, "该商户暂未开通微商城，请联系示例科技有限公司商务部!");
            }
        }

        public string RequestName() {
            return "对象名称:Midware_IP";
        }
    }
}
