/*
 * Sets or cancels approval on a sheet by filling the update_approve SQL template with the escaped
 * sheet number, approver id and flag. It returns the serialized ExecuteNonQuery result. Any
 * exception is logged and returned as a bracketed error string.
 */
using System;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Models;
using Tiger.App.Service.InterFace;
namespace Tiger.App.Service.Request
{
	public class wh_in_approve_request : base_request, IRequest
	{
		/// <summary>
		/// 单据编号
		/// </summary>
		public string sheet_no { get; set; }
		/// <summary>
		/// 审批人编号
		/// </summary>
		public string approve_id { get; set; }
		/// <summary>
		/// 1 审批 0 取消审批
		/// </summary>
		public string approve_flag { get; set; }
        public string Execute()
        {
            try
            {
                // A missing or empty flag becomes "1", so a request without approve_flag approves
                // rather than cancels.
                if (String.IsNullOrEmpty(approve_flag))
                {
                    approve_flag = "1";
                }
                // The three escaped values fill the template's placeholders {0}, {1} and {2} in
                // this order.
                var sql = String.Format(Tiger.App.Service.Resource.SQL.update_approve, sql_value.Escape(sheet_no), sql_value.Escape(approve_id), sql_value.Escape(approve_flag));
                return JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql));
            }
            catch (Exception ex)
            {
                Tiger.App.Service.Tool.Logs.Error("[wh_in_approve_request][Execute]", ex.Message);
                return "[error:" + String.Format(Tiger.App.Service.Resource.SQL.Exception, ex.Message) + "]";
            }
        }
        public string RequestName()
		{
			return Tiger.App.Service.Resource.SQL.req_wh_in_approve;
		}
	}
}
