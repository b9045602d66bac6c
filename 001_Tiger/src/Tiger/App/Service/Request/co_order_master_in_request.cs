/*
 * Creates an order-master row. Execute first asks for a new sheet number and stops with a JSON
 * failure when none comes back. Otherwise it inserts the header using that number plus the
 * request's properties as parameters. On success the JSON reply carries the new sheet number as
 * Data.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class co_order_master_in_request : base_request, IRequest
    {
        public string work_date { get; set; }
        public string sup_no { get; set; }
        public string order_man { get; set; }
        public string valid_date { get; set; }
        public string branch_no { get; set; }

        public string Execute()
        {
            string sheetNo = Utility.Utility.GetSheetNo(dbHelper, "QLQLDD");
            TigerResult<string> checkResult = null;
            // An empty string from GetSheetNo marks failure; the result then carries an error key,
            // and nothing is inserted.
            if (sheetNo == "")
            {
                var _result = new TigerResult<string>(false, "Lỗi lấy mã phiếu") { ErrKey = "ClientError_GetSheetNo_Fail"};
                checkResult = _result;
            }
            else
            {
                checkResult = new TigerResult<string>(true, "") { Data = sheetNo };
            }

            if (checkResult.Result == false)
                return JsonConvert.SerializeObject(checkResult);

            var sql = "insert into co_order_master";
            sql += " values (";
            sql += "@sheet_no,@work_date,@sup_no,@order_man,@valid_date,@branch_no)";
            List<SqlParameter> parameterList = new List<SqlParameter>();
            // sheet_no is not a property of this class, so it is added by hand before the
            // reflected ones; placeholders are bound by name, so their order in the list does not
            // matter.
            parameterList.Add(Utility.Utility.CreateDbParameter("@sheet_no", sheetNo));
            var properties = typeof(co_order_master_in_request).GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                var pr = properties[i];
                var value = pr.GetValue(this, null);
                if (pr.Name == "command") continue;
                parameterList.Add(Utility.Utility.CreateDbParameter("@" + pr.Name, value));
            }

            TigerResult<int> insertResult = DataService.ExecuteNonQuery(dbHelper, sql,
                parameterList.ToArray());
            // A successful insert returns checkResult, not insertResult, so the reply holds the
            // sheet number instead of the insert's own result.
            if (insertResult.Result)
                return JsonConvert.SerializeObject(checkResult);

            return JsonConvert.SerializeObject(insertResult);
        }

        public string RequestName()
        {
            return "co_order_master_in";
        }
    }
}
