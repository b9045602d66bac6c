/*
 * Approves a purchase contract by running a stored procedure with the sheet number and approver
 * ID. It returns the procedure's result serialized as JSON, or, if anything throws, an XML-style
 * error string holding the exception message.
 */
using System;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    public class po_purOrder_approve_request : base_request, IRequest
    {
        /// <summary>
        /// 合同编号
        /// </summary>
        public string sheet_no { get; set; }
        /// <summary>
        /// 审批人
        /// </summary>
        public string approve_id { get; set; }

        public string Execute()
        {
            try
            {
                // Both values are embedded as quoted string literals, so they pass through
                // EscapeSql first.
                var sql = string.Format("exec sp_po_purOrder_approve '{0}','{1}'", EscapeSql(this.sheet_no), EscapeSql(approve_id));
                return JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql));
            }
            catch (Exception ex)
            {
                Logs.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);

                return @"<Error>" + string.Format(@"<ErrKey>{0}</ErrKey>", ex.Message) + @"</Error>";
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubling each single quote turns a'b into a''b, so the value cannot end its literal
            // early; null becomes an empty string so Replace is never called on null.
            return (value ?? string.Empty).Replace("'", "''");
        }

        public string RequestName()
        {
            return "采购-采购审核";
        }
    }
}
