/*
 * Marks an allocation plan sheet as ended or reopens it by building an UPDATE on ta_allot_plan,
 * then returns the ExecuteNonQuery result serialized as JSON. sheet_no and oper_id pass through
 * escapeSql before being placed inside quoted SQL literals, while is_end is inserted only after
 * being matched against 0 or 1.
 */
using System;

using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 配货单完结
    /// </summary>
    public class ta_allot_plan_end_request : base_request, IRequest
    {
        /// <summary>
        /// 配货单单据号
        /// </summary>
        public string sheet_no { get; set; }

        /// <summary>
        /// 是否完结 1：完结 0：取消完结
        /// </summary>
        public string is_end { get; set; }

        /// <summary>
        /// 是否强制取消完结 1强制  0不强制  为空默认0
        /// </summary>
        public string compel { get; set; }
                

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {

            try
            {
                string sql = "";
                // A null or empty compel is treated as 0, meaning not forced.
                if (string.IsNullOrEmpty(compel))
                {
                    compel = "0";
                }

                // Ending with is_end 1 proceeds only when compel is 0, and reopening with 0 always
                // proceeds; any other combination leaves sql empty, and that empty text still goes
                // to ExecuteNonQuery.
                if ((is_end == "1" && compel == "0") || is_end == "0")
                {

                    sql = string.Format(@"update ta_allot_plan set is_end='{2}', modi_id='{1}', modi_time=GETDATE() where sheet_no='{0}'", escapeSql(sheet_no), escapeSql(oper_id), is_end);

                }
                return Newtonsoft.Json.JsonConvert.SerializeObject(DataService.ExecuteNonQuery(dbHelper, sql));

            }
            catch (Exception e)
            {
                Tiger.App.Service.Tool.Logs.Error("配货单操作,异常，msg:{0}", e.Message);
                // Exceptions are logged and returned as plain text like 配货单操作result[message], not
                // as JSON.
                return string.Format("{0}[{1}]", RequestName(), e.Message);
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns></returns>
        private static string escapeSql(object value)
        {
            // Convert.ToString turns a null value into an empty string; each single quote is
            // doubled, so a'b becomes a''b.
            string text = Convert.ToString(value);
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// 请求名
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            return "配货单操作result";
        }
    }
}
