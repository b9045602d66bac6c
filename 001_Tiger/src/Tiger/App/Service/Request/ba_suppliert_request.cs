/*
 * Handles a supplier request: the JSON in content becomes a supplicert_info, and requset_type
 * chooses the action. Type "0" looks in v_ba_info for codes that start with the pinyin string
 * built from sup_name and reports a conflict if it finds one. Type "1" inserts the supplier into
 * ba_suppliert unless that sup_no is already stored. Every path returns a TigerResult serialized
 * to JSON. Values go into the SQL text after Sql doubles their quotes.
 */
using Newtonsoft.Json;
using Tiger.App.Service.Request;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using System;
using System.Linq;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 供应商存储
    /// </summary>
    public class ba_suppliert_request : base_request, Tiger.App.Service.InterFace.IRequest
    {
        public string content { get; set; }

        public string requset_type { get; set; }

        public string Execute()
        {
            string commandText;
            supplicert_info supplier = null;
            commandText = string.Empty;
            supplier = JsonTools.DeserializeJsonToObject<supplicert_info>(content);
            // A null supplier ends the request before any SQL is built.
            if (supplier == null)
            {
                var fail = new Globals.Result.TigerResult<string>(false, ConstVariable.WRONG_MSG);
                fail.ErrKey = "未获得供应商数据";
                return JsonConvert.SerializeObject(fail);
            }
            // The pinyin code comes from sup_name, and both branches use it.
            var pym = PymUtility.GetPYString(supplier.sup_name);
            var type = requset_type;
            if (type == "0")
            {
                // Only placeholder {5}, the pinyin code, appears in this text, so the other format
                // arguments do not change the query; for example pym "ABC" gives spcode like
                // 'ABC%'.
                commandText = @" select spcode, msg from v_ba_info where spcode like '{5}%'   ";
                commandText = string.Format(commandText,
                    Sql(supplier.sup_no), Sql(supplier.sup_name), Sql(supplier.region_no), Sql(System.Convert.ToString(oper_id)), Sql(supplier.sup_type), Sql(pym), Sql(supplier.sup_linkman_b), Sql(supplier.sup_address_b), Sql(supplier.mobile_no), Sql(supplier.other1)
                    );

                var result = DataService.GetDataForSql<System.Data.DataTable>(dbHelper, commandText);
                if (result.Result)
                {
                    // No rows, or a first row whose spcode is "0", means there is no conflict and
                    // gives a success holding an empty string. Otherwise the first row's msg
                    // becomes the error message.
                    if (result.Data.Rows.Count == 0 || result.Data.Rows[0]["spcode"].ToString() == "0")
                    {
                        return JsonConvert.SerializeObject(new Globals.Result.TigerResult<string>(""));
                    }
                    var fail = new Globals.Result.TigerResult<string>(false, result.Data.Rows[0]["msg"].ToString());
                    fail.ErrKey = "拼音代码冲突,请修改简称。";
                    return JsonConvert.SerializeObject(fail);
                }
                var fail2 = new Globals.Result.TigerResult<string>(false, result.ErrMessage);
                fail2.ErrKey = "查询错误";
                return JsonConvert.SerializeObject(fail2);
            }
            if (type == "1")
            {
                // The existence check makes the statement do nothing when sup_no is already
                // stored, so a repeated code never adds a second row.
                commandText = @"if not exists(select * from ba_suppliert (nolock) where sup_no='{0}' ) insert into ba_suppliert (sup_no,sup_name,region_no,sup_type,oper_id,pym,sup_linkman_b,sup_address_b,mobile_no,other1 )values (  '{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}' , '{7}', '{8}', '{9}')";
                commandText = string.Format(commandText,
                    Sql(supplier.sup_no), Sql(supplier.sup_name), Sql(supplier.region_no), Sql(supplier.sup_type), Sql(System.Convert.ToString(oper_id)), Sql(pym), Sql(supplier.sup_linkman_b), Sql(supplier.sup_address_b), Sql(supplier.mobile_no), Sql(supplier.other1)
                    );
                var result1 = DataService.ExecuteNonQuery(dbHelper, commandText);
                if (result1.Result)
                {
                    // On success the DataService result itself is serialized, not a new
                    // TigerResult.
                    return JsonConvert.SerializeObject(result1);
                }
                var fail3 = new Globals.Result.TigerResult<string>(false, result1.ErrMessage);
                fail3.ErrKey = "保存失败";
                return JsonConvert.SerializeObject(fail3);
            }
            // Any requset_type other than "0" or "1", null included, ends here.
            var fail4 = new Globals.Result.TigerResult<string>(false, ConstVariable.WRONG_MSG);
            fail4.ErrKey = "未知请求类型";
            return JsonConvert.SerializeObject(fail4);
        }

        public string RequestName()
        {
            return "基础数据-供应商管理";
        }

        private static string Sql(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal, so O'Neil
            // becomes O''Neil. Null passes through, and string.Format writes it as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
