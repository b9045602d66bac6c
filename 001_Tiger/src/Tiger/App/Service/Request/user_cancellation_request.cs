/*
 * Looks up register rows for the request's serial number and passes each row's uuid and points to
 * Utility.UpdatePointUse. Execute splices the quote-escaped serial number into the SQL text and
 * runs it against the online source database. It returns JSON: the failed query result unchanged,
 * or a TigerResult holding 1 once the updates are done.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class user_cancellation_request : base_request, InterFace.IRequest
    {
        public string targetUuid { get; set; }

        public string targetModel { get; set; }

        public override bool VerifySession
        {
            get { return false; }
        }

        public string Execute()
        {
            string sql = "select uuid, points from register where serial_no='{0}'";
            sql = string.Format(sql, SqlText(this.serial_no), SqlText(targetUuid));

            var result = DataService.GetDataForSql<DataTable>(ConnectionSetting.OnlineSourceDB, sql);
            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }
            // When no row matches, UpdatePointUse is still called once, with an empty uuid and
            // zero points.
            if (result.Data.Rows.Count == 0)
            { 
                Service.Utility.Utility.UpdatePointUse(this.serial_no, "", 0);
                return JsonConvert.SerializeObject(new TigerResult<int>(1));
            }

            foreach (DataRow row in result.Data.Rows)
            {
                string uuid = row["uuid"].ToString();
                // This is an unboxing cast, so points must come back as a non-null int column or
                // the line throws.
                int points = (int)row["points"];
                Service.Utility.Utility.UpdatePointUse(this.serial_no, uuid, points);
            }
            return JsonConvert.SerializeObject(new TigerResult<int>(1));
        }

        public string RequestName()
        {
            return "user_cancellation_request";
        }

        private static string SqlText(string value)
        {
            // Doubling single quotes keeps the value inside a quoted SQL literal, so O'Neil
            // becomes O''Neil, and null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
