/*
 * Builds the printable text of one business document and returns it as a serialized TigerResult.
 * Execute picks a branch by print_type, loads a report template whose layout matches the paper
 * width through GetReportTemplate, then fills a query request of the matching kind with this
 * request's uuid, serial_no, oper_id, branch_no and sheet_no. The first document found is put into
 * a keyed dictionary and rendered by ReportPrint through a TextPrinter into a string. That string
 * is returned raw or as GB2312 Base64, and print_times is then incremented for the sheet. Any
 * missing template, failed query or empty result returns an error object early, so nothing is
 * printed or counted.
 */
namespace Tiger.App.Service.Request
{
    using Globals.Result;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using Tiger.App.Service.InterFace;
    using Tiger.App.Service.Models;
    using Tiger.App.Service.Utility;
    using Tiger.Report.Design;
    using Tiger.Report.Design.Model;
    using Tiger.Report.Design.UConvert;
    using Tiger.Report.Print;

    /// <summary>
    /// 打印订单内容
    /// </summary>
    public class print_content_request : base_request, IRequest
    {
        /// <summary>
        /// 打印类型
        /// </summary>
        public string print_type { get; set; }

        /// <summary>
        /// 单据号码
        /// </summary>
        public string sheet_no { get; set; }

        /// <summary>
        /// Branch the document belongs to; it is copied into every query request so the lookup is
        /// scoped to it.
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 打印机
        /// </summary>
        public string printer { get; set; }

        /// <summary>
        /// 纸张宽度，默认80
        /// </summary>
        public int? page_size { get; set; }
        /// <summary>
        /// 是否新打印
        /// </summary>
        public string new_print { get; set; }
        /// <summary>
        /// Returns JSON in every case, success or error. SetDbHelper must run first because the
        /// print counter update at the end uses dbHelper. If print_type is null, the Trim call
        /// below throws. A print_type matching no branch skips rendering, so the result carries an
        /// empty string and print_times is still incremented.
        /// </summary>
        public string Execute()
        {
            // Starts as a success result with empty data; only Data is replaced later.
            TigerResult<string> result = new TigerResult<string>("");
            string jsonstr = "";
            SetDbHelper();
            // Width defaults to 80 when it is missing or 0. For example, null or 0 becomes 80, and
            // 58 stays 58.
            if (!page_size.HasValue || page_size == 0)
            {
                page_size = 80;
            }
            // This tenant is always forced to 58, overriding both a given width and the default.
            if (serial_no == "demo_tenant")
            {
                page_size = 58;
            }
            ReportPrint reportPrint = new ReportPrint();
            print_type = print_type.Trim();
            if (print_type == "chy_order")
            {
                // Each print_type asks for its own template type number; both batch branches below
                // share type 4.
                ReportTemplate template = GetReportTemplate(1, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                po_purOrder_query_request request = new po_purOrder_query_request();
                request.uuid = this.uuid;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.sheet_no = this.sheet_no;
                request.branch_no = this.branch_no;
                // The sub-request needs its own database helper before it can query.
                request.SetDbHelper();
                TigerResult<List<PoOrder>> pos = request.PoOrder();
                if (!pos.Result)
                    return JsonConvert.SerializeObject(pos);
                // Data[0] is read only after the count shows at least one order; only that first
                // order is printed.
                if (pos.Total.TotalCount != 0)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    // The dictionary keys are the names under which the report is handed its
                    // master row and detail rows.
                    data.Add("po_order_m", pos.Data[0]);
                    data.Add("po_order_d", pos.Data[0].Items.ToList());
                    reportPrint.DataSource = data;
                    reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                    // The rendered text comes back through the ref argument into jsonstr, which is
                    // later placed in the result.
                    reportPrint.Print("", ref jsonstr);
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到订单"));
                }
            }
            else if (print_type == "pos_order")
            {
                ReportTemplate template = GetReportTemplate(2, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                //POS单
                pos_sale_query_request request = new pos_sale_query_request();
                request.uuid = this.uuid;
                request.branch_no = this.branch_no;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.flow_no = this.sheet_no;
                request.SetDbHelper();
                Dictionary<string, object> data = new Dictionary<string, object>();
                // Orders returns a plain list rather than a TigerResult, so an empty list is the
                // only failure signal checked here.
                List<PosOrder> dt = request.Orders();
                if (dt.Count != 0)
                {
                    // FirstOrDefault is not null here because the count is non-zero; details and
                    // payment go in as separate data sets.
                    data.Add("chy_order_m", dt.FirstOrDefault());
                    data.Add("chy_order_d", dt.FirstOrDefault().details);
                    data.Add("chy_order_pay", dt.FirstOrDefault().payment);
                    reportPrint.DataSource = data;
                    reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                    reportPrint.Print("", ref jsonstr);
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到订单"));
                }
            }
            else if (print_type == "bat_sale_order")
            {
                ReportTemplate template = GetReportTemplate(4, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                pos_batch_sale_query_request request = new pos_batch_sale_query_request();
                request.uuid = this.uuid;
                request.branch_no = this.branch_no;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.sheet_no = this.sheet_no;
                request.SetDbHelper();
                TigerResult<List<PosBatchSale>> pos = request.Order();
                if (!pos.Result)
                    return JsonConvert.SerializeObject(pos);
                PosBatchSale chy_order = pos.Data.FirstOrDefault();
                if (chy_order != null)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("pos_batch_sale_m", chy_order);
                    // Each detail line with a real_price has its sale_price overwritten by it, so
                    // the printed price is the real one. Lines without a real_price keep their
                    // sale_price. This changes the loaded objects in place.
                    foreach (PosBatchSaleDetail dt in chy_order.details)
                    {
                        if (dt.real_price.HasValue)
                            dt.sale_price = dt.real_price.Value;
                    }
                    // The detail rows reuse the key name chy_order_d, the same one the POS branch
                    // uses.
                    data.Add("chy_order_d", chy_order.details);
                    reportPrint.DataSource = data;
                    reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                    reportPrint.Print("", ref jsonstr);
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到单据"));
                }
            }
            else if (print_type == "bat_order")
            {
                ReportTemplate template = GetReportTemplate(4, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                pos_batch_order_query_request request = new pos_batch_order_query_request();
                request.uuid = this.uuid;
                request.branch_no = this.branch_no;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.sheet_no = this.sheet_no;
                request.SetDbHelper();
                TigerResult<List<PosBatchSale>> pos = request.Order();
                if (!pos.Result)
                    return JsonConvert.SerializeObject(pos);
                PosBatchSale bat_order = pos.Data.FirstOrDefault();
                if (bat_order != null)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("pos_batch_sale_m", bat_order);
                    // Applies the same real_price override as the batch sale branch before the
                    // details are handed to the report.
                    foreach (PosBatchSaleDetail dt in bat_order.details)
                    {
                        if (dt.real_price.HasValue)
                            dt.sale_price = dt.real_price.Value;
                    }
                    data.Add("chy_order_d", bat_order.details);
                    reportPrint.DataSource = data;
                    reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                    reportPrint.Print("", ref jsonstr);
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到单据"));
                }
            }
            else if (print_type == "wh_out_order")
            {
                ReportTemplate template = GetReportTemplate(5, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                // Outgoing documents use this query with its default sheettype; the incoming
                // branch below sets sheettype explicitly.
                wh_inout_query_request request = new wh_inout_query_request();
                request.uuid = this.uuid;
                request.branch_no = this.branch_no;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.sheet_no = this.sheet_no;
                request.SetDbHelper();
                TigerResult<List<WhInOut>> pos = request.PoOrder();
                if (!pos.Result)
                    return JsonConvert.SerializeObject(pos);
                WhInOut wh_out_order = pos.Data.FirstOrDefault();
                if (wh_out_order != null)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("wh_in_m", wh_out_order);
                    data.Add("chy_order_d", wh_out_order.Items);
                    reportPrint.DataSource = data;
                    reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                    reportPrint.Print("", ref jsonstr);
                }
                else
                {
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到订单"));
                }
            }
            else if (print_type == "wh_in_order")
            {
                ReportTemplate template = GetReportTemplate(6, page_size.Value);
                if (template == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到打印模板"));
                reportPrint.Items = template.Panels;
                wh_inout_query_request request = new wh_inout_query_request();
                request.uuid = this.uuid;
                // sheettype is set to the IO sheet type only for incoming documents.
                request.sheettype = Models.SheetType.IO.ToString();
                request.branch_no = this.branch_no;
                request.serial_no = this.serial_no;
                request.oper_id = this.oper_id;
                request.sheet_no = this.sheet_no;
                request.SetDbHelper();
                TigerResult<List<WhInOut>> pos = request.PoOrder();
                if (!pos.Result)
                    return JsonConvert.SerializeObject(pos);
                WhInOut wh_in_order = pos.Data.FirstOrDefault();
                // Unlike the other branches, this one returns early when nothing is found and
                // renders outside an else block.
                if (wh_in_order == null)
                    return JsonConvert.SerializeObject(new TigerResult<string>(false, "没有查询到订单"));
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("wh_in_m", wh_in_order);
                data.Add("chy_order_d", wh_in_order.Items);
                reportPrint.DataSource = data;
                reportPrint.POSPrinter = new Tiger.Priter.POSPrinter.TextPrinter();
                reportPrint.Print("", ref jsonstr);
            }

            // Without new_print, the rendered text is returned as is.
            if (string.IsNullOrEmpty(new_print))
            {
                result.Data = jsonstr;
            }
            else
            {
                // With new_print, a CRLF is appended. The text is encoded as GB2312 bytes,
                // Base64-encoded, and every plus sign is replaced with %2B, so a plus survives URL
                // form decoding where it would otherwise become a space.
                jsonstr = jsonstr + "\r\n";
                string base64 = Convert.ToBase64String(Encoding.GetEncoding("gb2312").GetBytes(jsonstr));
                base64 = base64.Replace("+", "%2B");
                result.Data = base64;
            }

            // The counter goes up by one on each successful call; isnull treats a null count as 0,
            // so null becomes 1. The update targets chy_order_m by sheet_no whatever print_type
            // was printed.
            string sql = @" update chy_order_m  set  print_times=isnull(print_times,0)+1 where sheet_no=@sheet_no";

            System.Collections.Generic.List<SqlParameter> paramList = new System.Collections.Generic.List<SqlParameter>();
            paramList.Add(Tiger.App.Service.Utility.Utility.CreateDbParameter("@sheet_no", this.sheet_no));
            TigerResult<int> dtnew_print = DataService.ExecuteNonQuery(dbHelper, sql, paramList.ToArray());
            // If the update fails, its error is returned instead of the rendered content.
            if (!dtnew_print.Result)
                return JsonConvert.SerializeObject(dtnew_print);
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 查询单据打印模板方法
        /// </summary>
        /// <param name="Template">单据类型</param>
        /// <returns></returns>
        private ReportTemplate GetReportTemplate(int Template, int page_size)
        {
            // Single quotes are doubled so the tenant value stays inside its SQL string literal; a
            // null serial_no stays null and formats as an empty string.
            string tenant = serial_no == null ? null : serial_no.Replace("'", "''");
            // The page_size column can list several widths separated by semicolons, and a row
            // matches when the requested width occurs in it. For example, a width of 80 is
            // searched in ';58;80;' and is found.
            string sql= string.Format("select * from chy_report_m where template={0} and tenant_id='{1}' and charindex('{2}',';'+page_size+';')>0",Template, tenant, page_size );
            //查询单据打印模板
            TigerResult<ReportTemplate> dt = DataService.GetDataForSql<ReportTemplate>(ConnectionSetting.OnlineSourceDB, sql);
            // Returning null on a failed or empty query lets each Execute branch report that no
            // template was found.
            if (!dt.Result || dt.Data == null)
                return null;

            // DataJson holds the panel layout as Base64; it is decoded to JSON text, and the panel
            // list is then deserialized onto the same template object.
            string json = ImageConver.Base64StringToString(dt.Data.DataJson);

            dt.Data.Panels = JsonConvert.DeserializeObject<List<ReportPanelData>>(json);

            return dt.Data;
        }
        /// <summary>
        /// Returns the class name, used as the identifier of this request type.
        /// </summary>
        public string RequestName()
        {
            return "print_content_request";
        }
    }
}
