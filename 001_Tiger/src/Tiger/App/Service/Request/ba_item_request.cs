/*
 * Looks up item records, optionally narrowed by item number, class prefix, the user's allowed
 * classes and a scanned code, and returns the paged rows serialized as JSON. A 13- or 18-character
 * code that starts with the configured fresh-code prefix is decoded first. The embedded item code
 * replaces the scan, and the quantity or amount carried in the rest of the code becomes a literal
 * qty column. GetFreshSetting reads the prefix and field layout from pos_plu_fresh, and
 * GetFreshItemPrice decodes the code with that layout. Execute then hands the select, the filter
 * and a temp-table insert template to DataService.GetDataForSql with the inherited page and
 * pageSize, and turns errors into a JSON failure message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// Answers the request named "ba_item"; dbHelper, serial_no, oper_id, page and pageSize come
    /// from base_achieve_request.
    /// </summary>
    public class ba_item_request : base_achieve_request, InterFace.IRequest
    {
        public string item_no { get; set; }
        public string barcode { get; set; }
        public string class_no { get; set; }
        public bool accurate { get; set; }
        
        /// <summary>
        /// Builds the query from three pieces: a column list ending in qtyField, a filter clause
        /// appended condition by condition, and paging left to DataService. When a fresh code is
        /// decoded, the barcode property is overwritten with the item code, so it no longer holds
        /// the scanned value afterwards.
        /// </summary>
        public string Execute()
        {
            // Default qty column is the stored use_qty; it is replaced below by a decoded number
            // when a fresh code is recognized.
            string qtyField = ",item.use_qty as qty ";

            // Only 13- and 18-character codes are tried, matching the two layouts
            // GetFreshItemPrice understands.
            if (!string.IsNullOrEmpty(barcode) && (barcode.Length == 13 || barcode.Length == 18))
            {
                var FreshSetting = GetFreshSetting();

                if (FreshSetting != null && !string.IsNullOrEmpty(FreshSetting.PosPluFreshNO)
                    && barcode.Length > FreshSetting.PosPluFreshNO.Length
                    && barcode.Substring(0, FreshSetting.PosPluFreshNO.Length) == FreshSetting.PosPluFreshNO)
                {
                    // The item code runs from the end of the prefix up to index 7, so with a
                    // two-character prefix this is Substring(2, 5).
                    var itemno = barcode.Substring(FreshSetting.PosPluFreshNO.Length, 7 - FreshSetting.PosPluFreshNO.Length);

                    string checkPTSql = string.Format("SELECT TOP 1 item_amt FROM BA_ITEM WHERE PLU_NO=@BARCODE_NO", new object[0]);
                    var check = DataService.ExecuteScalar(dbHelper, checkPTSql,
                        new SqlParameter[] { Utility.Utility.CreateDbParameter("@BARCODE_NO", itemno) });

                    var itemPrice = 0.0M;
                    // Decoding continues only when some BA_ITEM row has this PLU number; otherwise
                    // barcode keeps the full scan and qty stays use_qty.
                    if (check.Result)
                    {
                        itemPrice = Decimal.Parse(check.Data.ToString());

                        var realQty = 0.0M;
                        var realPrice = 0.0M;
                        var realAmount = 0.0M;
                        var requiredRefreshPrice = false;

                        // weightFlag is true here, so decoded quantities are divided by 1000 (or
                        // by 10^AMT in the 13-character path).
                        GetFreshItemPrice(FreshSetting, barcode, true, ref realQty, ref realPrice, ref realAmount, ref requiredRefreshPrice);

                        // From here on the barcode filter matches the short item code instead of
                        // the whole scan.
                        barcode = itemno;

                        // realQty still -1 with a positive amount means the code carried only an
                        // amount, so qty is derived from the item's price: amount 12.50 with
                        // item_amt 5.00 gives qty 2.5.
                        if (realQty == -1 && realAmount > 0)
                        {
                            realQty = realAmount / itemPrice;
                            qtyField = string.Format(",{0} as qty ", realQty);
                        }
                        else if (realQty > -1)
                        {
                            qtyField = string.Format(",{0} as qty ", realQty);
                        }
                    }
                }
            }

            // promo_amt takes a changed_price from ba_promote_price_detail whose date range covers
            // today and whose week_day string holds today's day name in one of its two-character
            // slices. Rows are excluded whose time_no is listed for the item in
            // ba_promote_price_time but is not a ba_date_time slot containing the current time,
            // written as HHMM (14:35 becomes 1435).
            string SQL = "SELECT item.item_no,item.plu_no,item.short_name,item.spec2,item.item_type,(select attri_name from ba_attri where attri_type = 3 and attri_no = item.attri3)item_attri3,item.set_type,item.use_qty,item.stock_qty,item.item_amt,\r\n(SELECT TOP 1 changed_price from ba_promote_price_detail where item.item_no = NO and \r\n(DATEDIFF(dd,start_date,GETDATE()) >= 0 and DATEDIFF(dd,GETDATE(),end_date) >= 0) and\r\nDATENAME(dw, GETDATE()) IN (substring(week_day,0,2),substring(week_day,3,2),substring(week_day,5,2),substring(week_day,7,2),substring(week_day,9,2),substring(week_day,11,2),substring(week_day,13,2)) \r\nand time_no not in (select time_no from ba_promote_price_time where item.item_no = NO and\r\n(DATEDIFF(dd,start_date,GETDATE()) >= 0 and DATEDIFF(dd,GETDATE(),end_date) >= 0) and\r\nDATENAME(dw, GETDATE()) IN (substring(week_day,0,2),substring(week_day,3,2),substring(week_day,5,2),substring(week_day,7,2),substring(week_day,9,2),substring(week_day,11,2),substring(week_day,13,2)) \r\nand time_no not in(select time_no from ba_date_time where SUBSTRING(CONVERT(CHAR,GETDATE(),108),1,2)*100 + SUBSTRING(CONVERT(CHAR,GETDATE(),108),4,2) between (start_hour*100 + start_minute) and (end_hour*100 + end_minute)))) promo_amt,\r\nat03.attri_name as dept3,file_name" + qtyField;

            // "where 1=1" lets every later condition be appended uniformly as " and ...".
            string filter = " FROM ba_item item left join ba_attri at03 on at03.attri_type = '3' and at03.attri_no = item.attri3 where 1=1 ";

            if (!string.IsNullOrEmpty(this.item_no))
            {
                // SqlText doubles single quotes before the value is placed inside the quoted
                // literal.
                filter += string.Format(" and item.item_no = '{0}' ", SqlText(this.item_no));
            }

            if (!string.IsNullOrEmpty(this.class_no))
            {
                // A prefix match, so class "01" also matches "0102" and "010305".
                filter += string.Format(" and item.item_clsno like '{0}%' ", SqlText(this.class_no));
            }

            // The user's class list is inserted as given inside IN (...); an empty result adds no
            // restriction.
            string clsList = Utility.Utility.GetClsforUser(dbHelper, this.serial_no, this.oper_id, false);
            if (!string.IsNullOrEmpty(clsList))
            {
                filter += string.Format(" and item.item_clsno in ({0}) ", clsList);
            }

            if (!string.IsNullOrEmpty(barcode))
            {
                barcode = barcode.Trim();
                // Codes of 4 to 6 characters with the auto-check setting on must equal item_no or
                // plu_no exactly. Any other code matches item_no exactly, plu_no as a substring,
                // or the item's first alias barcode.
                if (barcode.Length >= 4 && barcode.Length <= 6 && Utility.Utility.GetAutoCheckSetting(dbHelper))
                {
                    filter += string.Format(" and (item.item_no = '{0}' or item.plu_no = '{0}') ", SqlText(barcode));
                }
                else
                {
                    filter += string.Format(" and (item.item_no = '{0}' or item.plu_no like '%{0}%' or '{0}' = isnull((SELECT TOP 1 barcode_no from ba_item_alias where ba_item_alias.item_no = item.item_no),'')) ", SqlText(barcode));
                }
            }

            string orderFields = "item_no";
            string keyField = "item_no";
            string TEMPSQL = "";
            // Lists the same columns as the select except qty. DataService also gets keyField and
            // the sort keys, split on '&', for paging.
            string GenerateSQL = "INSERT INTO #BA_ITEM (item_no,plu_no,short_name,spec2,item_type,item_attri3,set_type,use_qty,stock_qty,item_amt,promo_amt,dept3,file_name) values(@item_no,@plu_no,@short_name,@spec2,@item_type,@item_attri3,@set_type,@use_qty,@stock_qty,@item_amt,@promo_amt,@dept3,@file_name) ";

            try
            {
                var table = DataService.GetDataForSql<List<BaItem>>(
                    dbHelper, SQL, filter, TEMPSQL, GenerateSQL,
                     keyField, orderFields.Split('&'), pageSize, page);

                var result = JsonConvert.SerializeObject(table);

                return result;
            }
            catch (Exception e)
            {
                Tiger.App.Service.Tool.Logs.Error("ba_item_request查询商品资料异常",e.Message);
                // The failure reply has result false and carries the exception message.
                return "{\"result\":false,\"message\":\"" + string.Format("ba_item_request查询商品资料:{0}", e.Message) + "\"}";
            }
        }

        public string RequestName()
        {
            return "ba_item";
        }

        /// <summary>
        /// Doubling quotes lets the value sit inside a '...' SQL literal; null is returned
        /// unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Each pos_plu_fresh row's type column chooses which setting its pos_plu_fresh_amt value
        /// fills, and a later row of the same type overwrites an earlier one. The method returns
        /// null when no "no" prefix is found or any read or parse fails, for example a non-integer
        /// amt value.
        /// </summary>
        private PosPluFreshInfo GetFreshSetting()
        {
            string PosPluFreshType = null;
            try
            {

                var setting = new PosPluFreshInfo();

                var list = DataService.GetDataForSql<DataTable>(dbHelper, "select pos_plu_fresh_no,pos_plu_fresh_type,pos_plu_fresh_amt,pos_plu_fresh_type18 from pos_plu_fresh where pos_plu_fresh_type18 <> '' ");

                if (list.Result)
                {
                    foreach (DataRow item in list.Data.Rows)
                    {
                        PosPluFreshType = item["pos_plu_fresh_type"].ToString().ToLower();

                        if (PosPluFreshType == "no")
                        {
                            setting.PosPluFreshNO = item["pos_plu_fresh_amt"].ToString().Trim();
                        }
                        else if (PosPluFreshType == "amt")
                        {
                            setting.PosPluFreshAMT = int.Parse(item["pos_plu_fresh_amt"].ToString().Trim());
                        }
                        else if (PosPluFreshType == "type")
                        {
                            setting.PosPluFreshType = item["pos_plu_fresh_amt"].ToString().Trim();
                        }
                        else if (PosPluFreshType == "type18")
                        {
                            setting.PosPluFreshType18 = item["pos_plu_fresh_amt"].ToString().Trim();
                        }
                    }
                }

                // Without a prefix no code can be recognized, so the other settings are discarded
                // too.
                if (string.IsNullOrEmpty(setting.PosPluFreshNO))
                {

                    return null;
                }

                return setting;


            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 获取生鲜编码的价格
        /// </summary>
        public void GetFreshItemPrice(PosPluFreshInfo FreshSetting, string filter, bool weightFlag,
            ref decimal realQty, ref decimal realPrice, ref decimal realAmount, ref bool requiredRefreshPrice)
        {
            // Every output starts at -1, which Execute reads as "not decoded". The 13-character
            // path sets only one of qty and amount and leaves realPrice at -1.
            realQty = -1;
            realAmount = -1;
            realPrice = -1;

            // Five digits from index 7 are scaled by 10^AMT. With AMT 2, "01250" gives amount
            // 12.50 for type "amt", otherwise qty 12.50.
            if (filter.Length == 13)
            {
                int amounit = (int)Math.Pow(10, FreshSetting.PosPluFreshAMT);
                string ptype = FreshSetting.PosPluFreshType;
                var tmpitemqty = int.Parse(filter.Substring(7, 5));

                if (ptype.Equals("amt"))
                {
                    realAmount = tmpitemqty * 1.0M / amounit;
                }
                else
                {
                    realQty = tmpitemqty * 1.0M / (weightFlag == true ? amounit : 1);
                }
                return;
            }

            if (filter.Length == 18)
            {
                requiredRefreshPrice = false;
                int amounit = (int)Math.Pow(10, FreshSetting.PosPluFreshAMT);
                string ptype = FreshSetting.PosPluFreshType18;

                int tmpitemamt;
                int tmpitemqty;
                // The "weight" layout reads 5 amount digits at index 7 and 5 quantity digits at
                // index 12. Every other type reads 6 digits at index 7 and 4 at index 13.
                if (ptype == "weight")
                {
                    tmpitemamt = int.Parse(filter.Substring(7, 5));
                    tmpitemqty = int.Parse(filter.Substring(12, 5));
                }
                else
                {
                    tmpitemamt = int.Parse(filter.Substring(7, 6));
                    tmpitemqty = int.Parse(filter.Substring(13, 4));
                }

                // For "amt" and "weight" the first field is the amount. "price" and "count" treat
                // it as a unit price multiplied by qty, and "qty" reverses the fields. For
                // "price", 001500 and 0750 with AMT 2 give price 15.00, qty 0.750 and amount
                // 11.25.
                if (ptype == "amt")
                {
                    realAmount = tmpitemamt * 1.0M / amounit;
                    realQty = tmpitemqty * 1.0M / (weightFlag == true ? 1000 : 1);
                }
                else if (ptype == "price")
                {
                    realQty = tmpitemqty * 1.0M / (weightFlag == true ? 1000 : 1);
                    realAmount = tmpitemamt * 1.0M / amounit * realQty;
                }
                else if (ptype == "qty")
                {
                    realQty = tmpitemamt * 1.0M / (weightFlag == true ? 1000 : 1);
                    realAmount = tmpitemqty * 1.0M / amounit;
                }
                else if (ptype == "count")
                {
                    realQty = tmpitemamt * 1.0M / (weightFlag == true ? 1000 : 1);
                    realAmount = tmpitemqty * 1.0M / amounit * realQty;
                }
                else if (ptype == "weight")
                {
                    realAmount = tmpitemamt * 1.0M / amounit;
                    realQty = tmpitemqty * 1.0M / (weightFlag == true ? 1000 : 1);
                }

                // Price is computed from the unrounded qty before qty is cut to three decimals. An
                // unrecognized type leaves both at -1, which yields price 1.
                realPrice = realAmount / realQty;
                realQty = Decimal.Parse(realQty.ToString("0.000"));
            }
        }
        
    }
}
