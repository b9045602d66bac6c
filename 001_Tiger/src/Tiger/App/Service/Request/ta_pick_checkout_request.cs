/*
 * Fills a looked-up SQL template with the flow id and check-out value, runs it as a non-query and
 * returns the result as JSON. If any exception occurs, it logs the message and returns a localized
 * plain-text failure instead.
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
    public class ta_pick_checkout_request : base_request, IRequest
    {
        private int _flow_id;
        private string _check_out;

        public int flow_id { get => _flow_id; set => _flow_id = value; }
        public string check_out { get => _check_out; set => _check_out = value; }

        public string Execute()
        {
            try
            {
                // Single quotes in check_out are doubled before it is formatted into the SQL, and
                // a null check_out formats as an empty string.
                string sql = string.Format(Utility.Utility.dbHelper.GetSqlText(1946), flow_id, check_out?.Replace("'", "''"));
                return JsonConvert.SerializeObject(Utility.DataService.ExecuteNonQuery(dbHelper, sql));
            }
            catch (Exception ex)
            {
                Logs.Error("ta_pick_checkout_request", ex.Message);
                return string.Format(Globals.g.g.Get("LangKey_service_request_fail"), ex.Message) + Globals.g.g.Get("ta_pick_checkout_request");
            }
        }

        public string RequestName()
        {
            return Utility.Utility.dbHelper.GetSqlText(1947);
        }
    }
}
