/*
 * Turns a JSON transfer request into one SQL batch and runs it. Execute deserializes jsondata into
 * a master record with a detail array and rejects input with no details. It then appends one
 * master procedure call and one detail call per row, numbered from 1, and sends the whole text
 * through DataService.ExecuteNonQuery on this request's dbHelper. Every path returns a JSON
 * string: the serialized database result, or a failed TigerResult with ErrKey "jsondata". Text
 * values go through SqlText and master totals through SqlNumber before they are placed into the
 * statements.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Globals.Result;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    public class wh_allocate_create_request : base_request, IRequest
    {
        public string jsondata { get; set; }
        /// <summary>
        /// Never throws to the caller: malformed JSON, formatting errors and database errors all
        /// land in the catch block and come back as a failed result.
        /// </summary>
        public string Execute()
        {
            StringBuilder sbsql = new StringBuilder();
            // Numbering starts at 1 and rises by one per detail, so three rows are sent as
            // @line_no 1, 2 and 3 in array order.
            int line_no = 1;
            string result;
            DateTime tran_date;
            Guid sheet_guid;
            all_detail[] details;
            int i = 0;
            all_detail dt;
            try
            {
                // A jsondata of "null" deserializes to a null object, which the check below
                // rejects before any SQL is built.
                var obj = JsonConvert.DeserializeObject<all_master>(jsondata);
                #region 数据检查
                // An empty details array is refused the same way as a missing one, so a master
                // call is never sent without at least one detail call.
                if (obj == null || obj.details == null || obj.details.Length == 0)
                {
                    TigerResult<string> t1 = new TigerResult<string>(false, "调拨数据不可为空");
                    t1.ErrKey = "jsondata";
                    return JsonConvert.SerializeObject(t1);
                }
                #endregion
                #region 数据预处理
                import_data_request drequest = new import_data_request();
                drequest.serial_no = this.serial_no;
                drequest.oper_id = this.oper_id;
                drequest.uuid = this.uuid;
                drequest.SetDbHelper();
                #endregion
                tran_date = DateTime.Now;
                tran_date = tran_date.AddDays(7);
                sheet_guid = Guid.NewGuid();
                sbsql.Append(CreateSheetnoSql());
                sbsql.Append("");
                #region 创建主档
                // The master call is appended before any detail call, so the batch always runs the
                // master procedure first.
                sbsql.Append(addMaster(obj));
                #endregion
                #region 创建明细档
                details = obj.details;
                //拼凑sql
                for (i = 0; i < details.Length; i++)
                {
                    dt = details[i];
                    sbsql.Append("");
                    sbsql.Append(addDetail(dt, line_no));
                    line_no += 1;
                }
                sbsql.Append("");
                #endregion 
                #region 返回
                sbsql.Append("");
                // All statements travel as a single string in one call, and the returned object is
                // serialized without changes.
                result = JsonConvert.SerializeObject(DataService.ExecuteNonQuery(this.dbHelper, sbsql.ToString()));
                #endregion
            }
            catch (Exception ex)
            {
                // The same exception message is written to the log and returned to the caller.
                Logs.Error("wh_allocate_create_request", ex.Message);
                TigerResult<string> t1 = new TigerResult<string>(false, ex.Message);
                t1.ErrKey = "jsondata";
                result = JsonConvert.SerializeObject(t1);
            }
            return result;
        }

        /// <summary>
        /// Branch codes and oper_id are quoted after escaping. The totals arrive as strings and go
        /// through SqlNumber, so they are emitted unquoted, or as null when they cannot be parsed.
        /// </summary>
        private string addMaster(all_master obj)
        {
            return string.Format(@"exec proc_wh_allocate_create @branch_no_out='{0}',@branch_no_in='{1}',@total_amt={2},@total_qty={3},@oper_id='{4}';",
                SqlText(obj.branch_no), SqlText(obj.branch_no_in), SqlNumber(obj.total_amt), SqlNumber(obj.total_qty), SqlText(oper_id));
        }

        private string addDetail(all_detail detail, int line_no)
        {
            // Placeholders take only the first ten arguments: @wa_in_price gets wa_in_price, @wa_qty
            // gets qty, @wa_amt gets wa_out_price*qty and @in_amt gets wa_in_price. With
            // qty 3, @wa_qty is 3. The last two arguments are never used.
            return string.Format(@"exec proc_wh_allocate_create_detail @line_no={0},@item_no='{1}',@unit_no='{2}',@qty={3},@wa_out_price={4},@wa_in_price={5},@wa_qty={6},@wa_amt={7},@sale_price={8},@in_amt={9};",
                line_no, SqlText(detail.item_no), SqlText(detail.unit_no), detail.qty, detail.wa_out_price, detail.wa_in_price, detail.qty, detail.wa_out_price * detail.qty, detail.sale_price, detail.wa_in_price, detail.wa_out_price, detail.wa_in_price);
        }

        /// <summary>
        /// Doubling single quotes keeps a value inside its SQL literal, so O'Brien becomes
        /// O''Brien. A null value stays null, and string.Format renders it as empty text between
        /// the quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// NumberStyles.Number accepts thousands separators and a sign under the invariant culture,
        /// so "1,234.50" becomes 1234.50. Null or non-numeric input such as "abc" yields the bare
        /// word null, which SQL reads as NULL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "null";
        }

        private string CreateSheetnoSql()
        {
            return "";
        }

        /// <summary>
        /// Returns the same fixed text that Execute uses as the source name when it logs an error.
        /// </summary>
        public string RequestName()
        {
            return "wh_allocate_create";
        }
        /// <summary>
        /// 主档信息
        /// </summary>
        class all_master
        {
            /// <summary>
            /// 调出机构
            /// </summary>
            public string branch_no { get; set; }
            /// <summary>
            /// 调入机构
            /// </summary>
            public string branch_no_in { get; set; }
            /// <summary>
            /// 总数量
            /// </summary>
            public string total_qty { get; set; }
            /// <summary>
            /// 总金额
            /// </summary>
            public string total_amt { get; set; }
            /// <summary>
            /// 明细数据
            /// </summary>
            public all_detail[] details { get; set; }
        }
        /// <summary>
        /// 明细信息
        /// </summary>
        class all_detail
        {
            /// <summary>
            /// 商品编号
            /// </summary>
            public string item_no { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public decimal qty { get; set; }
            /// <summary>
            /// 成本价
            /// </summary>
            public decimal wa_out_price { get; set; }
            /// <summary>
            /// 进价
            /// </summary>
            public decimal wa_in_price { get; set; }
            /// <summary>
            /// 进价
            /// </summary>
            public decimal in_price { get; set; }
            /// <summary>
            /// 售价
            /// </summary>
            public decimal sale_price { get; set; }
            /// <summary>
            /// 成本
            /// </summary>
            public decimal wa_price { get; set; }
            /// <summary>
            /// 单位编码
            /// </summary>
            public string unit_no { get; set; }
        }
    }
}
