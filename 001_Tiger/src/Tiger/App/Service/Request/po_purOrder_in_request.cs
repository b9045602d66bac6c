/*
 * Records goods received against a purchase order line. Execute fills in missing weights, derives
 * an inbound quantity from the weight strings, and rejects a non-positive result with a JSON
 * error. It then passes the request fields as parameters to a save procedure and returns that
 * result as JSON. Any exception, including a weight string that is not a number, produces an
 * XML-style error string instead.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class po_purOrder_in_request : base_request, IRequest
    {
        /// <summary>
        /// 采购订单流水号
        /// </summary>
        public string flow_id { get; set; }
        /// <summary>
        /// 货品编号
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 出厂价（单价）
        /// </summary>
        public decimal in_price { get; set; }
        /// <summary>
        /// 计价方式(T:吨价 M：米价)
        /// </summary>
        public string in_price_type { get; set; }
        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal order_qty { get; set; }
        /// <summary>
        /// 检验编号
        /// </summary>
        public string sheet_no { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public int pack_qty { get; set; }
        /// <summary>
        /// 毛重
        /// </summary>
        public string gross_weight { get; set; }
        /// <summary>
        /// 皮重
        /// </summary>
        public string car_weight { get; set; }
        /// <summary>
        /// 净重
        /// </summary>
        public string total_weight { get; set; }
        /// <summary>
        /// 执行对应的请求方法
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            var sp_name = "sp_po_purOrder_in_save";
            string result;
            try
            {
                // Defaulting empty gross and tare weights to "0" lets the arithmetic below run
                // without a null or empty string, and also makes get_weight include both entries.
                if (string.IsNullOrEmpty(gross_weight))
                {
                    gross_weight = "0";
                }
                if (string.IsNullOrEmpty(car_weight))
                {
                    car_weight = "0";
                }
                // This stays 0 when total_weight is empty or not above zero, so the procedure then
                // receives an in_qty of 0 with no validation.
                decimal tmp_in_qty = 0.00m;

                // Convert.ToDecimal throws on non-numeric text, and the catch block turns that
                // into the error string.
                if (!string.IsNullOrEmpty(total_weight) && Convert.ToDecimal(total_weight) > 0)
                {
                    tmp_in_qty = Convert.ToDecimal(total_weight);
                    if (!string.IsNullOrEmpty(car_weight))
                    {
                        tmp_in_qty = tmp_in_qty - Convert.ToDecimal(car_weight);
                    }
                    if (!string.IsNullOrEmpty(gross_weight))
                    {
                        // The quantity is net weight minus tare minus gross weight times the
                        // number of packs. For example, total 1000, car 200, gross 5 and 20 packs
                        // gives 1000 - 200 - 100 = 700.
                        tmp_in_qty = tmp_in_qty - (Convert.ToDecimal(gross_weight) * pack_qty);
                    }
                    // A result of zero or less, for example total 100 and car 200, returns at once
                    // with the in_qty_invalid key, and nothing is saved.
                    if (tmp_in_qty <= 0)
                    {
                        TigerResult<string> errResult = new TigerResult<string>(false, "入库数量必须大于0");
                        errResult.ErrKey = "in_qty_invalid";
                        return JsonConvert.SerializeObject(errResult);
                    }
                }
                List<DbParameter> dbParameterList = new List<DbParameter>();

                dbParameterList.Add(Utility.Utility.CreateDbParameter("@flow_id", flow_id));
                // Trim throws when item_no is null; the exception is caught below.
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@item_no", item_no.Trim()));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@order_qty", order_qty));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@in_price", in_price));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@pack_qty", pack_qty));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@sheet_no", sheet_no));
                // The gross weight is sent as @in_weight, and the derived quantity is sent as
                // @in_qty.
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@in_weight", gross_weight));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@in_qty", tmp_in_qty));
                // The @item_id parameter receives the weight description text built by get_weight,
                // not an item identifier.
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@item_id", get_weight()));
                dbParameterList.Add(Utility.Utility.CreateDbParameter("@oper_id", oper_id));
                result = JsonConvert.SerializeObject(DataService.ExecuteProcedureNonQuery(dbHelper, sp_name, dbParameterList.ToArray()));
            }
            catch (Exception ex)
            {
                Logs.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);

                // Errors come back as XML-like text, while success and validation failures are
                // JSON, so callers must handle both shapes.
                result = @"<Error>" + string.Format(@"<ErrKey>{0}</ErrKey>", ex.Message) + @"</Error>";
            }
            return result;
        }
        /// <summary>
        /// 获取重量描述
        /// </summary>
        private string get_weight()
        {
            // Each weight that is present adds a labelled segment; after Execute's defaults, gross
            // 5, car 200 and total 1000 give "，毛重：5；，皮重：200；，净重：1000；".
            string str = "";
            if (string.IsNullOrEmpty(gross_weight) == false)
            {
                str = str + string.Format(@"，毛重：{0}；", gross_weight);
            }
            if (string.IsNullOrEmpty(car_weight) == false)
            {
                str = str + string.Format(@"，皮重：{0}；", car_weight);
            }
            if (string.IsNullOrEmpty(total_weight) == false)
            {
                str = str + string.Format(@"，净重：{0}；", total_weight);
            }
            return str;
        }
        /// <summary>
        /// 获取请求的名称
        /// </summary>
        /// <returns>请求名称</returns>
        public string RequestName()
        {
            return "采购-采购入库";
        }
    }
}
