/*
 * Runs a named server command by looking it up in view_business_info. Type and data are checked
 * first, and only type "cmd" with non-empty data goes on to query the view for rows whose name
 * equals data. The outcome becomes a serialized TigerResult. ErrKey is CMD_SERVER for missing
 * input or an unknown command, CMD_TYPE for an unsupported type, and the data layer's own key when
 * the query fails.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Linq;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class system_centrer_request : base_request, InterFace.IRequest
    {

        public string type { get; set; }
        public string data { get; set; }
        public string Execute()
        {
            string strSql;
            if (string.IsNullOrEmpty(type))
            {
                TigerResult<string> typeResult = new TigerResult<string>(false, "没找到输入的参数!");
                typeResult.ErrKey = "CMD_SERVER";
                return JsonConvert.SerializeObject(typeResult);
            }
            else if (type == "cmd")
            {
                if (string.IsNullOrEmpty(data))
                {
                    TigerResult<string> dataResult = new TigerResult<string>(false, "命令参数不能为空!");
                    dataResult.ErrKey = "CMD_SERVER";
                    return JsonConvert.SerializeObject(dataResult);
                }
                // The name must match exactly; single quotes are doubled to stay inside the
                // literal.
                strSql = String.Format("select * from view_business_info where name ='{0}'", data.Replace("'", "''"));

            }
            else
            {
                TigerResult<string> otherResult = new TigerResult<string>(false, "do sother?");
                otherResult.ErrKey = "CMD_TYPE";
                return JsonConvert.SerializeObject(otherResult);
            }

            var viewResult = DataService.GetDataForSql<System.Data.DataTable>(dbHelper, strSql);
            if (viewResult.Result)
            {
                // No row means no command by that name.
                if (viewResult.Data.Rows.Count == 0)
                {
                    TigerResult<string> noneResult = new TigerResult<string>(false, "没找到对应的命令!");
                    noneResult.ErrKey = "CMD_SERVER";
                    return JsonConvert.SerializeObject(noneResult);
                }
                // Only the first row is read, even if several match. The result column must be the
                // exact text "false" to count as failure, so "False" or "0" counts as success. On
                // failure the row's info text becomes the message.
                if (viewResult.Data.Rows[0]["result"].ToString() == "false")
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, viewResult.Data.Rows[0]["info"].ToString()));
                }
                // Success carries an empty string as its data.
                return JsonConvert.SerializeObject(new TigerResult<string>(""));
            }
            else
            {
                // The data layer's message and key are passed through unchanged.
                TigerResult<string> errResult = new TigerResult<string>(false, viewResult.ErrMessage);
                errResult.ErrKey = viewResult.ErrKey;
                return JsonConvert.SerializeObject(errResult);
            }
        }

        public string RequestName()
        {
            return "命令接口";
        }
    }

}
