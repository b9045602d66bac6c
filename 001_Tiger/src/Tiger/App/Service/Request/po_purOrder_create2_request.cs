/*
 * Handles an upload of purchase-requirement orders. Execute parses jsondata as a JSON array of
 * order lines and rejects an empty list or any line with a zero unit price. It then builds one SQL
 * batch of detail rows through import_data_request.add, all sharing a new GUID source id. After
 * that batch runs, pr_app_mrp_import_data returns a string that fills a placeholder in a second
 * SQL batch and is also the success payload.
 */
using Globals;
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    #region 请求报文
    /// <summary>
    /// 采购需求订单上传
    /// </summary>
    public class po_purOrder_create2_request : base_request, Tiger.App.Service.InterFace.IRequest
    {

        /// <summary>
        /// 请求报文（json结构字符串必需放置在data字段对应的值中）
        /// </summary>
        public string jsondata { get; set; } = null;

        /// <summary>
        /// 数据处理方法
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            List<pur_data> pur_data = null;
            Logs.Debug("request", jsondata);
            // Malformed JSON throws here, before the try block, so it is not turned into a
            // TigerResult.
            pur_data = JsonConvert.DeserializeObject<List<pur_data>>(jsondata);
            #region 传入数据判空
            // Covers both a JSON null literal and an empty array.
            if (pur_data == null || pur_data.Count == 0)
            {
                TigerResult<string> result = new TigerResult<string>(false, "传入的采购需求订单数据为空");
                result.ErrKey = "56";
                return JsonConvert.SerializeObject(result);
            }
            // One line priced at exactly zero rejects the whole upload; negative prices pass this
            // check.
            if (pur_data.Any(t => t.in_price == decimal.Zero))
            {
                TigerResult<string> result = new TigerResult<string>(false, "传入采购单价为空,请维护单价");
                result.ErrKey = "56";
                return JsonConvert.SerializeObject(result);
            }
            #endregion
            // Copies serial_no, oper_id and uuid from this request into the import helper.
            import_data_request mrp_data = new import_data_request()
            {
                serial_no = this.serial_no,
                oper_id = this.oper_id,
                uuid = this.uuid,
            };
            // This one GUID is passed to every add call and to pr_app_mrp_import_data, tying all
            // lines of this upload together.
            Guid g = Guid.NewGuid();
            string source_id = g.ToString();
            // One timestamp gives both the order date and an expected delivery date seven days
            // later, both formatted as yyyyMMdd.
            var jiedanriqi = DateTime.Now;
            var jiedanshijian = jiedanriqi.ToString("yyyyMMdd");
            var yujiaohuoRiqi = jiedanriqi.AddDays(7).ToString("yyyyMMdd");
            mrp_data.SetDbHelper();
            #region 订单行数据插入
            // Starts at 1 and is shared by each detail row and its bList tuple, so the second
            // batch lines up with the first by line number.
            int line = 1;
            StringBuilder sList = new StringBuilder();
            StringBuilder bList = new StringBuilder();
            foreach (var item in pur_data)
            {
                SheetDetail sheetDetail = new SheetDetail();
                sheetDetail.line_no = line.ToString();
                sheetDetail.item_no = item.item_no;
                sheetDetail.real_qty = item.order_qty.ToString();
                sheetDetail.price = item.in_price.ToString();
                // Sale price and sale quantity are not in the input, so empty values become "0".
                if (string.IsNullOrEmpty(sheetDetail.sale_price))
                {
                    sheetDetail.sale_price = "0";
                }
                if (string.IsNullOrEmpty(sheetDetail.sale_qty))
                {
                    sheetDetail.sale_qty = "0";
                }
                // Each add call returns SQL text; appending it lets all lines run in a single
                // ExecuteNonQuery.
                sList.Append(mrp_data.add(source_id, jiedanshijian, item.branch_no, item.sup_no, jiedanshijian, yujiaohuoRiqi, "", "", sheetDetail));
                // Doubling single quotes keeps the value inside its quoted SQL literal, e.g. it's
                // becomes it''s.
                string in_price_type = (item.in_price_type ?? "").Replace("'", "''");
                // "a, a" is a placeholder replaced after the import call returns.
                bList.Append($"('a, a',  {line},  '{in_price_type}', '{item.pack_qty}'),");
                line++;
            }
            #endregion
            try
            {
                // Detail rows must be stored first, because the import call that follows reads
                // them by source_id.
                DataService.ExecuteNonQuery(dbHelper, sList.ToString());
                // Only the first line's approve_flag is used for the whole upload; index 0 exists
                // because of the empty check above.
                string data = mrp_data.pr_app_mrp_import_data(source_id, "", SheetType.PO, "PR", pur_data[0].approve_flag, this.oper_id);
                // Every placeholder in the second batch takes the string returned by the import.
                string v_bList = bList.ToString().Replace("a, a", data);
                DataService.ExecuteNonQuery(dbHelper, v_bList);
                return JsonConvert.SerializeObject(new TigerResult<string>(data));

            }
            catch (Exception e)
            {
                // Only the message is logged, and the caller gets it back under ErrKey "56".
                Logs.Error("request", e.Message);
                TigerResult<string> result = new TigerResult<string>(false, e.Message);
                result.ErrKey = "56";
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Returns the fixed name "app.pr.create" for this request.
        /// </summary>
        public string RequestName()
        {
            return "app.pr.create";
        }

        /// <summary>
        /// Holds one element of the jsondata array; pack_qty is an int, while quantity and price
        /// are decimals.
        /// </summary>
        private class pur_data
        {
            /// <summary>
            /// 门店编号
            /// </summary>
            public string branch_no { get; set; }
            /// <summary>
            /// 商品编码
            /// </summary>
            public string item_no { get; set; }
            /// <summary>
            /// 订购数量
            /// </summary>
            public decimal order_qty { get; set; }
            /// <summary>
            /// 包装数量
            /// </summary>
            public int pack_qty { get; set; }
            /// <summary>
            /// 购单价
            /// </summary>
            public decimal in_price { get; set; }
            /// <summary>
            /// 采购单价不含税/含税
            /// </summary>
            public string in_price_type { get; set; }
            /// <summary>
            /// 供应商编码
            /// </summary>
            public string sup_no { get; set; }
            /// <summary>
            /// 审核标识
            /// </summary>
            public string approve_flag { get; set; }
        }
    }
    #endregion


}
