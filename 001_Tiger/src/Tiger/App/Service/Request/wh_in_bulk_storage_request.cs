/*
 * Validates a JSON sheet and its detail lines, then saves it through import_data_request.Save as a
 * PPI sheet and returns a serialized TigerResult. Every failure path gives a false result with
 * ErrKey set to NotValid. These paths are an unusable sheet, missing details, a bad line, an empty
 * save result and an exception. Only a non-empty save result counts as success.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Models;
using Tiger.App.Service.InterFace;
namespace Tiger.App.Service.Request
{
	public class wh_in_bulk_storage_request : base_request, IRequest
	{
		/// <summary>
		/// 仓库代码
		/// </summary>
		public string branch_no { get; set; }
		/// <summary>
		/// Json数据
		/// </summary>
		public string jsondata { get; set; }
		public string Execute ()
		{
			string retStr = string.Empty;
			try
			{
				// Malformed JSON throws here, and the catch below reports the exception message.
				var obj = JsonConvert.DeserializeObject<SheetInfo>(jsondata);
				if (obj == null)
				{
					TigerResult<string> res = new TigerResult<string>(false, Tiger.App.Service.Resource.SQL.NotValidJson);
					res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
					retStr = JsonConvert.SerializeObject(res);
				}
				else if (obj.Details != null && obj.Details.Count() > 0)
				{
					SheetDetail[] Details= obj.Details;
					// Every line is checked before anything is saved. The first line without a
					// price or real quantity ends the request with a message naming its
					// item_subno, and later lines are not examined.
					for (int i=0; i<Details.Length; i++) {
						SheetDetail dt = Details[i];
						if (string.IsNullOrEmpty(dt.price))
						{
							TigerResult<string> res = new TigerResult<string>(false, String.Format(Tiger.App.Service.Resource.SQL.custom_exception, dt.item_subno));
							res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
							retStr = JsonConvert.SerializeObject(res);
							return retStr;
						}
						else if (string.IsNullOrEmpty(dt.real_qty))
						{
							TigerResult<string> res = new TigerResult<string>(false, String.Format(Tiger.App.Service.Resource.SQL.real_qty_exception, dt.item_subno));
							res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
							retStr = JsonConvert.SerializeObject(res);
							return retStr;
						}
					}
					// The sheet type is forced to PPI whatever the JSON held. branch_no, oper_id,
					// serial_no and uuid from this request are copied onto the import request.
					obj.sheet_type = SheetType.PPI;
					var req = new import_data_request();
					req.branch_no = branch_no;
					req.oper_id = oper_id;
					req.serial_no = serial_no;
					req.uuid = uuid;
					string saveStr = req.Save (obj);
					// An empty save result counts as failure, and the empty string is then placed
					// between SaveFail and SaveFailEnd in the message.
					if (string.IsNullOrEmpty(saveStr))
					{
						TigerResult<string> res = new TigerResult<string>(false, Tiger.App.Service.Resource.SQL.SaveFail + saveStr + Tiger.App.Service.Resource.SQL.SaveFailEnd);
						res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
						retStr = JsonConvert.SerializeObject(res);
					}
					else
					{
						retStr = JsonConvert.SerializeObject(new TigerResult<string>(true, saveStr));
					}
				}
				else
				{
					TigerResult<string> res = new TigerResult<string>(false, Tiger.App.Service.Resource.SQL.WarnOnSave);
					res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
					retStr = JsonConvert.SerializeObject(res);
				}
			}
			catch (Exception ex)
			{
				TigerResult<string> res = new TigerResult<string>(false, ex.Message);
				res.ErrKey = Tiger.App.Service.Resource.SQL.NotValid;
				retStr = JsonConvert.SerializeObject(res);
			}
			return retStr;
		}
		public string RequestName()
		{
			return Tiger.App.Service.Resource.SQL.req_wh_in_bulk_storage;
		}
	}
}
