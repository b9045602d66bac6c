/*
 * Loads the machinery records whose serial matches serial_no into the first entry of the shared
 * Connection.ocss list, then returns that entry as JSON. The session check is switched off for
 * this request. If no entry exists, an error result is returned before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Newtonsoft.Json;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Globals.Result;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 获取门店设备信息
    /// </summary>
    public class q_osc_machinery_request : base_request, IRequest
    {
        /// <summary>
        /// Overrides the base_request setting and returns false, so this request does not require
        /// session verification.
        /// </summary>
        public override bool VerifySession
        {
            get
            {
                return false;
            }
        }


        public string Execute()
        {
            string sql;
            TigerResult<List<machinery>> Result;

            // Connection.ocss[0] is read and written below, so an empty list must be rejected
            // first. The error uses message code 1024 with ErrMessage "ErrOsc".
            if (Connection.ocss.Count == 0)
            {
                TigerResult<string> r = new TigerResult<string>(false, Utility.Utility.GetMessageByCode(1024));
                r.ErrMessage = "ErrOsc";
                return JsonConvert.SerializeObject(r);
            }

            // A null serial_no becomes "", and single quotes are doubled before the value is
            // inlined.
            sql = string.Format(@"SELECT distinct[id], [machine_type], [machine_name], [machine_sn], [unitMoney], [hightCostVal], [lowCostVal],[stockCriticalval], [purchaseTime],[remark], [guaranteePeriod] FROM t_machinery where machine_sn='{0}'", (serial_no ?? "").Replace("'", "''"));

            Result = DataService.GetDataForSql<List<machinery>>(ConnectionSetting.OnlineSourceDB, sql);

            if (Result.Result)
            {
                // This writes to shared static state. A null result is stored as an empty array,
                // and a failed query leaves the previous machinerys unchanged.
                Connection.ocss[0].machinerys = Result.Data == null ? new machinery[] { } : Result.Data.ToArray();
               
            }

            // The entry is returned whether or not the query succeeded.
            return JsonConvert.SerializeObject(new TigerResult<ocs>(Connection.ocss[0]));
        }

        public string RequestName()
        {
            return "q_osc_machinery";
        }
    }
}
