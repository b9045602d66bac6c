/*
 * Runs the delete_detail SQL template, filled with the escaped sheet number, and returns the
 * serialized ExecuteNonQuery result.
 */
using System;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Models;
using Tiger.App.Service.InterFace;
namespace Tiger.App.Service.Request
{
	public class wh_in_delete_request : base_request, IRequest
	{
		/// <summary>
		/// 单据编号
		/// </summary>
		public string sheet_no { get; set; }
		public string Execute ()
		{
			try
			{
				var sql = String.Format (Tiger.App.Service.Resource.SQL.delete_detail, sql_value.Escape(sheet_no));
				return JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql));
			}
			catch (Exception ex)
			{
				Tiger.App.Service.Tool.Logs.Error("[wh_in_delete_request][Execute]",ex.Message);
				// Errors are logged under the class and method tag and returned as a bracketed
				// string instead of serialized JSON.
				return "[error:" + String.Format(Tiger.App.Service.Resource.SQL.Exception, ex.Message)+"]";
			}
		}
		public string RequestName()
		{
			return Tiger.App.Service.Resource.SQL.req_wh_in_delete;
		}
	}
}
