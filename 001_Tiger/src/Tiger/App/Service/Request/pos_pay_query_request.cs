/*
 * Looks up payment records by optional trade and flow numbers. Execute builds a filter fragment
 * from whichever of the two properties are set, always adds the fixed MO_MODE condition, fetches a
 * DataTable from the online source database through DataService and returns it as JSON.
 * RequestName returns the fixed request name.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class pos_pay_query_request : base_request, IRequest
    {
        public string flow_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }


        public string trade_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Execute()
        {
            // Each condition starts with " and ", so the pieces can be joined in any combination.
            // With both numbers empty, only the MO_MODE filter remains.
            string sql = "";
            if (!string.IsNullOrEmpty(trade_no))
            {
                // Single quotes are doubled so the value stays inside the SQL literal, e.g. A'1
                // becomes 'A''1'. Note that trade_no is matched against FLOW_NO2, not FLOW_NO.
                sql += String.Format(" and FLOW_NO2 = '{0}' ", trade_no.Replace("'", "''"));
            }
            if (!string.IsNullOrEmpty(flow_no))
            {
                sql += String.Format(" and FLOW_NO = '{0}' ", flow_no.Replace("'", "''"));
            }
            sql += " and MO_MODE='yl_intf_pay' ";
            return JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(ConnectionSetting.OnlineSourceDB, sql));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RequestName()
        {
            return "pos_pay_query";
        }

    }
}
