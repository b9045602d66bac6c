/*
 * Answers the "select_item" request with the items of one branch from POS_BARCODE as JSON,
 * optionally narrowed to items purchased in a date range. Execute checks the dates and collects
 * distinct item numbers from Utility.LatelyPurItems, then Items builds a grouped SELECT whose
 * HAVING text is assembled from the search text, supplier, date-range items, scan source and class
 * filters. That text, the column list and the inherited paging values go to
 * DataService.GetDataForSql. For 13- or 18-character search text, GetFreshSetting loads the POS
 * fresh-barcode settings, and a matching prefix swaps the search for the embedded item code.
 * GetFreshItemPrice decodes amount, weight and price from such barcodes.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using System.Data;
using Tiger.App.Service.Tool;
namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 最近進貨
    /// </summary>
    public class select_item_request : base_achieve_request, IRequest
    {
        /// <summary>
        /// Date filtering applies only when both start_date and end_date are non-empty; Items
        /// repeats the same test, so one date alone is ignored.
        /// </summary>
        public string start_date { get; set; }
        public string end_date { get; set; }
        /// <summary>
        /// Either the special value "UsualItem" or a class code matched as a prefix; trimmed before
        /// use.
        /// </summary>
        public string class_no { get; set; }
        public string search { get; set; }
        public string branch_no { get; set; }
       
        /// <summary>
        /// The value "Scan" adds a second branch condition to the HAVING clause.
        /// </summary>
        public string source { get; set; }
        public string sup_no { get; set; }
        
        public string Execute()
        {
            try
            {
                List<string> itemNoList = new List<string>();
                // Without both dates itemNoList stays empty, and Items then skips the item-number
                // filter entirely.
                if (!string.IsNullOrEmpty(start_date) && !string.IsNullOrEmpty(end_date))//先篩選最近的進貨流水
                {
                    DateTime d;
                    // The parsed value is discarded here; both dates are parsed again below, and
                    // these checks only reject bad text early with err_code 100.
                    if (!DateTime.TryParse(start_date, out d)) return JsonTools.SerializeObject(new { result = false, err_code = 100, err_msg = "日期格式不正确" });
                    if (!DateTime.TryParse(end_date, out d)) return JsonTools.SerializeObject(new { result = false, err_code = 100, err_msg = "日期格式不正确" });
                    // The end date is pushed to the last millisecond of its day, so an end value
                    // at midnight becomes 23:59:59.999 and the whole end day is included.
                    var dr = Tiger.App.Service.Utility.Utility.LatelyPurItems(dbHelper, System.DateTime.Parse(start_date), System.DateTime.Parse(end_date).AddDays(1).AddMilliseconds(-1), class_no, branch_no, search, true);
                    foreach (System.Data.DataRow item in dr.Rows)
                    {
                        string itemNo = item["ITEMNO"].ToString();
                        // Duplicate item numbers from several purchase rows are kept once.
                        if (!itemNoList.Contains(itemNo)) itemNoList.Add(itemNo);
                    }
                }
                // Items returns null when the query fails, and JsonConvert then produces the text
                // "null" rather than an error object.
                return JsonConvert.SerializeObject(Items(class_no, itemNoList));
            }
            catch (Exception ex)
            {
                // Any exception, including one from a bad fresh barcode prefix, is logged and
                // reported with the same err_code 100 as a date error.
                Logs.Error(typeof(select_item_request).Name, ex.Message);
                return JsonTools.SerializeObject(new { result = false, err_code = 100, err_msg = ex.Message });
            }
        }
        /// <summary>
        /// 最近进货商品查询
        /// </summary>
        /// <param name="class_no">商品类别代号S118</param>
        /// <param name="itemNoList">商品编号列表</param>
        private Globals.Result.TigerResult<List<BaItem>> Items(string class_no, List<string> itemNoList)
        {
            // Trimming matters because class_no.Length sets the SUBSTRING length below; a null
            // class_no stays null.
            class_no = class_no?.Trim();
            List<BaItem> lBaItem = new List<BaItem>();

            StringBuilder sbWhere = new StringBuilder();
            // Most columns are constant placeholders so rows fit BaItem; only item number,
            // measures, marks, tax type and branch come from POS_BARCODE, limited to one branch.
            string sqlStr = string.Format(@"
SELECT
    '' AS WH_NO,
    A.ITEMNO,
    A.ITEMNO AS OLD_ITEMNO,
    '' AS ITEM_SNAME,
    '' AS ITEM_NAME,
    '' AS ITEM_ENAME,
    '' AS ITEM_CNAME,
    A.MEASURES,
    '' AS ITEM_UNIT,
    '' AS ITEM_STANDARD,
    '' AS PRICE,
    1 AS QTY,
    0 AS TOT_AMT,
    '' AS ITEM_CLASS,
    '' AS CLASS_NO,
    '' AS CLASS_MEMO,
    '' AS SUP_NO,
    '' AS SUP_SNAME,
    '' AS SUP_NAME,
    '' AS BARCODE_NO,
    '' AS BARCODE_DESCRIPTION,
    '' AS ITEM_ADD_DATE,
    '' AS UNMEMO,
    '' AS BATCH_NO,
    '' AS REORDER_QTY,
    '' AS REORDER_MAX,
    '' AS REORDER_MIN,
    NULL AS END_DATE,
    '' AS LIMIT_DAYS,
    '' AS EXPIRY_DATE,
    '' AS EXPWARN_DAYS,
    '' AS WARRANTY_DAYS,
    A.VIRTUAL_ITEM_MARK,
    A.SPECIAL_PRICE_MARK,
    0 AS ITEM_RATE,
    '' AS S36_POINTS_NO, --类型
    '' AS ITEM_BASE_NO,
    '' AS ITEM_BASE_ID,
    '' AS REL_ITEM,
    '' AS TAX_SALES_AMOUNT, --劳务费
    '' AS REL_EXT_NO,
    '' AS REL_URL,
    '' AS IS_EXEMPT_TAX, --烟酒标识
    A.TAX_TYPE, --爱心码 爱心累积金额
    0 AS PROMOTED_RATE,
    0 AS REBATE_RATE,
    0 AS POINTS_QTY,
    '' AS FLOW_REL_ITEM,
    '' AS PRODUCER_CODE,
    '' AS PRODUCER_NAME,
    '' AS TRADUCER_CODE,
    '' AS TRADUCER_NAME,
    '' AS OWNER_CODE,
    '' AS OWNER_NAME,
    '' AS CLASS_NO_FIRST,
    '' AS CLASS_NO_SECOND,
    '' AS MEBERFLAG,
    '' AS MODIFICATOR,
    GETDATE() AS MODI_DATE,
    0 AS BOX_QTY,
    '' AS BUYER_YG,
    '' AS PROMOTED_TYPE,
    '' AS PROMOTED_NO,
    '' AS ITEM_KIND,
    '' AS END_ITEM_MARK,
    '' AS INVALID_MARK,
    0 AS REDUCE_PRICE,
    '' AS OLD_PRICE,
    '' AS USE_FLAG,
    '' AS PLU_FLAG,
    '' AS ITEM_WEIGHT,
    '' AS POINTS_TYPE_NO,
    '' AS POINTS_ORGANIZE_NO,
    '' AS SELECTED_FLAG,
    A.BRANCH_NO as branch_no
FROM
    POS_BARCODE  A WITH (NOLOCK)
WHERE
    A.BRANCH_NO = '{0}'
", SqlText(branch_no));
			string sqlWhere = "";
            if (!string.IsNullOrEmpty(search))
            {
                // Only 13- or 18-character search text is tested as a fresh (scale) barcode.
                if ((search.Length == 13 || search.Length == 18))
                {
                    var freSetting = GetFreshSetting();
                    if (freSetting != null && !string.IsNullOrEmpty(freSetting.PosPluFreshNO) && search.Length > freSetting.PosPluFreshNO.Length && search.Substring(0, freSetting.PosPluFreshNO.Length) == freSetting.PosPluFreshNO)
                    {
                        // Takes the characters after the prefix up to position 7; with a
                        // 2-character prefix that is the 5 characters at positions 2 to 6. A
                        // prefix longer than 7 gives a negative length and throws.
                        string mybarcode = search.Substring(freSetting.PosPluFreshNO.Length, 7 - freSetting.PosPluFreshNO.Length);
                        // Either the full scanned text or the extracted code may match a barcode
                        // or an item number.
                        sqlWhere = string.Format(@"AND (A.BARCODE IN ('{0}','{1}') OR A.ITEMNO IN('{0}','{1}'))", SqlText(search), SqlText(mybarcode));
                        // The HAVING search below then uses the short code instead of the full
                        // scanned text.
                        search = mybarcode;
                    }

                }
            }

            sqlStr += sqlWhere;

            // Grouping folds every barcode row of an item into one row, which is why non-grouped
            // columns are reached through MIN in HAVING.
            string sqlGroup = $@"
GROUP BY
    A.ITEMNO,
    A.MEASURES,
    A.VIRTUAL_ITEM_MARK,
    A.TAX_TYPE,
    A.SPECIAL_PRICE_MARK,
	A.BRANCH_NO";

            if (!string.IsNullOrEmpty(search)) //查询条件 商品编号、商品条码、商品名称
            {
                // Matches an exact item number, or a substring of the lowest barcode of the group.
                sqlGroup += $" Having (A.ITEMNO = '{SqlText(search)}' OR MIN(A.BARCODE) LIKE '%{SqlText(search)}%')";
            }
            else
            {
                // A tautology so that every later condition can begin with AND.
                sqlGroup += " HAVING 1 = 1";
            }


            if (!string.IsNullOrEmpty(sup_no)) //供应商编号
            {
                // Compares the supplier against the lowest PURCHASE_SUP_NO of the item's rows.
                sqlGroup += $" AND MIN(A.PURCHASE_SUP_NO) = '{SqlText(sup_no)}' ";
            }

            if (!string.IsNullOrEmpty(start_date) && !string.IsNullOrEmpty(end_date))  // 获取最近进货商品编号
            {
                // An empty purchase list means nothing was bought in the range, so an empty result
                // is returned without querying.
                if (itemNoList.Count > 0)
                {
                    string temp = @"(A.ITEMNO = '{0}')";
                    List<string> sqlwheres = new List<string>();

                    // Each item becomes an "(A.ITEMNO = '...')" term, joined with OR inside one
                    // parenthesised AND condition.
                    foreach (var item in itemNoList)
                    {
                        var str = string.Format(temp, SqlText(item));
                        if (!sqlwheres.Contains(str)) sqlwheres.Add(str);
                    }

                    sqlGroup += $" and ({string.Join(" OR ", sqlwheres.ToArray()).TrimEnd('，')})";
                }
                else
                {
                    return new TigerResult<List<BaItem>>(lBaItem); //没有找到商品
                }
            }
            if (source == "Scan")
            {
                // Repeats the branch condition already in the WHERE clause, here inside HAVING.
                sqlGroup += $" AND BRANCH_NO = '{SqlText(branch_no)}'";
            }
            //类别查询
            if (!string.IsNullOrEmpty(class_no))
            {
                // Restricts to the items listed for the current operator (oper_id) in
                // LIST_SELF_PURCHASE_ITEM.
                if (class_no == "UsualItem") //常用商品
                {
                    sqlGroup += $" AND A.ITEMNO IN (SELECT ITEM_NO FROM LIST_SELF_PURCHASE_ITEM WITH (NOLOCK) WHERE OPER_ID = '{SqlText(oper_id)}')";
                }
                else
                {
                    // Prefix match on the lowest class code: class_no "01" gives
                    // SUBSTRING(MIN(A.CLASS_NO), 1, 2) = '01'.
                    sqlGroup += $@" AND SUBSTRING(MIN(A.CLASS_NO), 1, {class_no.Length}) = '{SqlText(class_no)}'";
                }
            }
            
            string orderBy = "";
            string columns = "WH_NO,ITEMNO,OLD_ITEMNO,ITEM_SNAME,ITEM_NAME,ITEM_ENAME,ITEM_CNAME,MEASURES,ITEM_UNIT,ITEM_STANDARD,PRICE,QTY,TOT_AMT,ITEM_CLASS,CLASS_NO,CLASS_MEMO,SUP_NO,SUP_SNAME,SUP_NAME,BARCODE_NO,BARCODE_DESCRIPTION,ITEM_ADD_DATE,UNMEMO,BATCH_NO,REORDER_QTY,REORDER_MAX,REORDER_MIN,END_DATE,LIMIT_DAYS,EXPIRY_DATE,EXPWARN_DAYS,WARRANTY_DAYS,VIRTUAL_ITEM_MARK,SPECIAL_PRICE_MARK,ITEM_RATE,S36_POINTS_NO,ITEM_BASE_NO,ITEM_BASE_ID,REL_ITEM,TAX_SALES_AMOUNT,REL_EXT_NO,REL_URL,IS_EXEMPT_TAX,TAX_TYPE,PROMOTED_RATE,REBATE_RATE,POINTS_QTY,FLOW_REL_ITEM,PRODUCER_CODE,PRODUCER_NAME,TRADUCER_CODE,TRADUCER_NAME,OWNER_CODE,OWNER_NAME,CLASS_NO_FIRST,CLASS_NO_SECOND,MEBERFLAG,MODIFICATOR,MODI_DATE,BOX_QTY,BUYER_YG,PROMOTED_TYPE,PROMOTED_NO,ITEM_KIND,END_ITEM_MARK,INVALID_MARK,REDUCE_PRICE,OLD_PRICE,USE_FLAG,PLU_FLAG,ITEM_WEIGHT,POINTS_TYPE_NO,POINTS_ORGANIZE_NO,SELECTED_FLAG";
            string groupBy = "";
            string[] kind = "1,2,4,5".Split(',');
            // The HAVING text travels as whereClause; pageSize and page come from the base
            // request.
            var result = Tiger.App.Service.Utility.DataService.GetDataForSql<List<BaItem>>(dbHelper, sqlStr, whereClause: sqlGroup, orderBy: orderBy, columns: columns, groupBy: groupBy, kind: kind, pageSize: pageSize, page: page);
            // Failure yields null, not a failed TigerResult.
            if (!result.Result) return null;
            return result;
        }

        public string RequestName()
        {
            return "select_item";
        }

        /// <summary>
        /// 获取商品生鲜设定
        /// </summary>
        private PosPluFreshInfo GetFreshSetting()
        {
            string key = "";
            try
            {
                PosPluFreshInfo posPluFresh = new PosPluFreshInfo();
                // Reads the four POS fresh-barcode settings from SYSTEM_CONFIG.
                TigerResult<System.Data.DataTable> fresh = DataService.GetDataForSql<System.Data.DataTable>(dbHelper, $"SELECT MAINTAIN_KEY,MAINTAIN_VALUE FROM [SYSTEM_CONFIG] WITH(NOLOCK) WHERE MAINTAIN_MODULE = 'POS' AND MAINTAIN_KEY IN ('POS_PLU_FRESH_NO','POS_PLU_FRESH_TYPE','POS_PLU_FRESH_AMT','POS_PLU_FRESH_TYPE18')");
                if (fresh.Result)
                {
                    foreach (DataRow item in fresh.Data.Rows)
                    {
                        // Keys are lower-cased so the switch matches them regardless of stored
                        // case.
                        key = item["MAINTAIN_KEY"].ToString().ToLower();
                        switch (key)
                        {
                            case "pos_plu_fresh_no": posPluFresh.PosPluFreshNO = item["MAINTAIN_VALUE"].ToString().Trim(); break;
                            case "pos_plu_fresh_type": posPluFresh.PosPluFreshType = item["MAINTAIN_VALUE"].ToString().Trim(); break;
                            // A non-numeric amount setting throws, and the catch below turns the
                            // whole setting into null.
                            case "pos_plu_fresh_amt": posPluFresh.PosPluFreshAMT = int.Parse(item["MAINTAIN_VALUE"].ToString().Trim()); break;
                            case "pos_plu_fresh_type18": posPluFresh.PosPluFreshType18 = item["MAINTAIN_VALUE"].ToString().Trim(); break;
                        }
                    }
                }
                // Without a prefix the setting is unusable, so null tells the caller to skip fresh
                // handling.
                if (string.IsNullOrEmpty(posPluFresh.PosPluFreshNO)) return null;
                return posPluFresh;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取商品生鲜金额或重量
        /// </summary>
        /// <param name="FreshSetting">生鲜设定</param>
        /// <param name="filter">商品条码</param>
        /// <param name="weightFlag">称重标识</param>
        /// <param name="realQty">商品数量、条码重量为负数</param>
        /// <param name="realPrice">商品价格</param>
        /// <param name="realAmount">商品金额、条码金额为负数</param>
        /// <param name="requiredRefreshPrice">需要获取商品价格、金额及重量{true:需要,false:不需要}</param>
		public void GetFreshItemPrice(PosPluFreshInfo FreshSetting, string filter, bool weightFlag, ref decimal realQty, ref decimal realPrice, ref decimal realAmount, ref bool requiredRefreshPrice)
		{
			// -1 marks values the barcode does not carry; a 13-character barcode sets only amount
			// or quantity and leaves price at -1.
			realQty = decimal.MinusOne;
			realAmount = decimal.MinusOne;
			realPrice = decimal.MinusOne;
			if (filter.Length == 13)
			{
				// Number of implied decimals: PosPluFreshAMT 2 gives rate 100.
				int rate = (int)Math.Pow(10.0, FreshSetting.PosPluFreshAMT);
				string freshType = FreshSetting.PosPluFreshType;
				// Five digits from position 7; with rate 100, "01250" becomes amount 12.50.
				int value = int.Parse(filter.Substring(7, 5));
				if (freshType.Equals("amt"))
				{
					realAmount = value * 1.0m / rate;
				}
				else
				{
					// Quantity is scaled by the rate only for weighed items; otherwise it is a raw
					// count.
					realQty = value * 1.0m / (weightFlag ? rate : 1);
				}
				return;
			}
			// Any length other than 13 or 18 returns all -1 and leaves requiredRefreshPrice
			// unchanged.
			if (filter.Length != 18) return;

			requiredRefreshPrice = false;
			int amtRate = (int)Math.Pow(10.0, FreshSetting.PosPluFreshAMT);
			string freshType18 = FreshSetting.PosPluFreshType18;
			int first;
			int second;
			// Splits the digits as 6+4 (positions 7–12 and 13–16) or, for "type18", as 5+5
			// (positions 7–11 and 12–16).
			if (freshType18 != "type18")
			{
				first = int.Parse(filter.Substring(7, 6));
				second = int.Parse(filter.Substring(13, 4));
			}
			else
			{
				first = int.Parse(filter.Substring(7, 5));
				second = int.Parse(filter.Substring(12, 5));
			}
			// Weights are in thousandths: 1500 becomes 1.5.
			int unit = weightFlag ? 1000 : 1;
			if (freshType18 == "amt")
			{
				realAmount = first * 1.0m / amtRate;
				realQty = second * 1.0m / unit;
			}
			else if (freshType18 == "price")
			{
				realQty = second * 1.0m / unit;
				// In "price" mode the first field is a unit price: 1200 at rate 100 with weight
				// 500 gives 12.00 × 0.5 = 6.00.
				realAmount = first * 1.0m / amtRate * realQty;
			}
			else if (freshType18 == "qty")
			{
				realQty = first * 1.0m / unit;
				realAmount = second * 1.0m / amtRate;
			}
			else if (freshType18 == "qtyprice")
			{
				realQty = first * 1.0m / unit;
				realAmount = second * 1.0m / amtRate * realQty;
			}
			else if (freshType18 == "type18")
			{
				realAmount = first * 1.0m / amtRate;
				realQty = second * 1.0m / unit;
			}
			// Price is derived from amount and quantity, so a zero quantity throws
			// DivideByZeroException.
			realPrice = realAmount / realQty;
			// Quantity is rounded to three decimals only after the price is computed from the
			// unrounded value.
			realQty = decimal.Parse(realQty.ToString("0.000"));
		}

        private static string SqlText(string value)
        {
            // Doubles single quotes for use inside quoted SQL literals; null stays null, which
            // string.Format and interpolation render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
