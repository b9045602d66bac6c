/*
 * Runs a procedure call for a pick sheet. It first checks that a sheet number was given, strips
 * the three list parameters, logs the inputs and passes them along with oper_id. The call's result
 * object is returned as JSON. A missing sheet number yields a JSON error result, while an
 * exception yields a localized plain-text failure message.
 */
using Globals;
using Newtonsoft.Json;
using System;
using System.Data.Common;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ta_pick_create_request : base_request, IRequest
    {

        private string _sheet_no;

        /// <summary>
        /// 拣货单单号 string
        /// </summary>
        public string sheet_no { get => _sheet_no; set => _sheet_no = value; }

        private string _route_no_list;

        /// <summary>
        /// 选定的路线列表 string
        /// </summary>
        public string route_no_list { get => _route_no_list; set => _route_no_list = value; }

        private string _branch_no_list;

        /// <summary>
        /// 选定的机构列表 string
        /// </summary>
        public string branch_no_list { get => _branch_no_list; set => _branch_no_list = value; }

        private string _pick_gp_list;

        /// <summary>
        /// 选定的组织列表 string
        /// </summary>
        public string pick_gp_list { get => _pick_gp_list; set => _pick_gp_list = value; }


        public string Execute()
        {
            string QuerySQL = string.Empty;
            // This early return skips both the logging and the procedure call, so nothing is
            // executed without a sheet number.
            if (string.IsNullOrEmpty(sheet_no))
            {
                return JsonConvert.SerializeObject(new Globals.Result.TigerResult<string>() { ErrKey = Globals.g.g.Get("LangKey_tiger_ws"), ErrMessage = Globals.g.g.Get("LangKey_no_data_receive") });
            }
            else
            {
                QuerySQL = Globals.g.g.Get("taph107");
            }
            // Every occurrence of the substring "null" is removed, even inside longer values. A
            // list that is itself null stays null and is passed on as null.
            route_no_list = route_no_list?.Replace("null", "");
            branch_no_list = branch_no_list?.Replace("null", "");
            pick_gp_list = pick_gp_list?.Replace("null", "");
            try
            {
                Logs.Debug(QuerySQL, @" input==>sheet_no=" + sheet_no + @" route_no_list=" + route_no_list + @" branch_no_list=" + branch_no_list + @" pick_gp_list=" + pick_gp_list + @" oper_id=" + oper_id);

                // The procedure receives its arguments by position in this order: sheet_no, route
                // list, branch list, group list, then oper_id.
                return JsonConvert.SerializeObject(Utility.DataService.ExecuteProcedureNonQuery(dbHelper, QuerySQL, sheet_no, route_no_list, branch_no_list, pick_gp_list, oper_id));
            }
            catch (Exception ex)
            {
                Logs.Error("ta_pick_create_request", ex.Message);
                return string.Format(Globals.g.g.Get("LangKey_service_request_fail"), ex.Message) + Globals.g.g.Get("ta_pick_create_request");
            }
        }

        public string RequestName()
        {
            return dbHelper.GetSqlText(305813);
        }
    }
}
