/*
 * Looks up items for a branch and returns them as serialized JSON, with support for weighed
 * fresh-item barcodes. Execute calls Realize, and Realize builds a SQL WHERE filter from the
 * request properties. When the search text is a 13- or 18-character barcode starting with the
 * configured fresh prefix, Realize first reads the prefix and layout settings via GetFreshSetting.
 * It then decodes quantity and amount with GetFreshItemPrice and replaces search with the embedded
 * item code. The filter, a branch-specific name and paging values from the base class go to
 * DataService.GetDataForSql.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Tiger.App.Service.InterFace;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// dbHelper, serial_no, oper_id, pageSize and page are not declared here, so they are inherited
    /// from base_achieve_request and must be set before Execute runs.
    /// </summary>
    public class q_item_request : base_achieve_request, IRequest
    {
        /// <summary>
        /// Matched as a prefix through LIKE; the value "0" is cleared by Execute and so applies no
        /// filter.
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// Free text, item code or barcode; Realize may overwrite it with the code taken from a
        /// fresh barcode.
        /// </summary>
        public string search { get; set; }
        /// <summary>
        /// Appended to "sql" to form the name passed to DataService, so each branch resolves its
        /// own query.
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// Only the exact string "1" selects exact matching; any other value, including null, means
        /// fuzzy matching.
        /// </summary>
        public string accurate { get; set; }
        /// <summary>
        /// 传入多个货号,格式为逗号分隔
        /// </summary>
        public string item_nos { get; set; }

        public string sub_no { get; set; }//子货号

        /// <summary>
        /// Always requests the single-query form ("1"), so Realize is asked for a list of
        /// item_result.
        /// </summary>
        public string Execute()
        {           

            DateTime inTime = DateTime.Now;
            try
            {
                // "0" counts as no item filter, so it is blanked before the filter is built.
                if (item_no == "0")
                    item_no = "";

                return JsonConvert.SerializeObject(Realize<List<item_result>>(("1")));
            }
            catch (Exception ex)
            {
                // Logs every input on failure so the query can be reproduced, then returns an
                // error result with code "error001" instead of throwing.
                Logs.Error("q_item_request", string.Format("item_no:{0},search:{1},branch_no:{2},item_nos:{3},sub_no:{4}", item_no, search, branch_no, item_nos, sub_no));
                Logs.Error("q_item_request", ex.ToString());
                return new General_result(false, string.Format("查询异常,请联系开发人员!{0}", ex.ToString()), "error001").ToString();
            }
            finally
            {
                // Runs on success and failure alike, recording elapsed milliseconds through the
                // error log.
                Logs.Error("q_item_request", DateTime.Now.Subtract(inTime).TotalMilliseconds.ToString());
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="type">1. 查询单条商品返回实体  其他  查询多条商品,返回 DataTable</param>
        /// <returns></returns>
        internal Globals.Result.TigerResult<T> Realize<T>(string type = "1")
        {
            // For example, a branch_no of "01" gives "sql01", and a fresh sale can extend it to
            // "sql01WithPrice0.5".
            string sqlFileName = string.Format("sql{0}", branch_no);

            string sql = string.Empty;

            string sqlFreshSale = string.Empty;

            // Only 13- and 18-character inputs are treated as possible fresh barcodes; all other
            // searches skip this block.
            if (!string.IsNullOrEmpty(search) && (search.Length == 13 || search.Length == 18))
            {
                //解析生鲜自编码信息 
                PosPluFreshInfo fressSetting = GetFreshSetting();
                if (fressSetting != null && !string.IsNullOrEmpty(fressSetting.PosPluFreshNO)
                    && search.Length > fressSetting.PosPluFreshNO.Length && search.Substring(0, fressSetting.PosPluFreshNO.Length) == fressSetting.PosPluFreshNO)
                {
                    // Takes the characters from the end of the prefix up to position 7; with a
                    // one-character prefix this is six characters.
                    string fressFlag = search.Substring(fressSetting.PosPluFreshNO.Length, (7 - fressSetting.PosPluFreshNO.Length));

                    string sqlEx = string.Format("select top 1 ISNULL(stk_pkg,0) from article_bar where bar_no=@bar_no ");
                    TigerResult<object> scalarResult = DataService.ExecuteScalar(dbHelper, sqlEx, new SqlParameter[] { Utility.Utility.CreateDbParameter("@bar_no", fressFlag) });
                    decimal stk_pkg = 0;

                    if (scalarResult.Result)
                    {
                        // A null scalar would throw here, and the exception falls through to
                        // Execute's catch.
                        stk_pkg = decimal.Parse(scalarResult.Data.ToString());
                        decimal realQty = 0;
                        decimal realPrice = 0;
                        decimal realAmount = 0;
                        bool requiredRefreshPrice = false;
                        GetFreshItemPrice(fressSetting, search, true, ref realQty, ref realPrice, ref realAmount, ref requiredRefreshPrice);
                        search = fressFlag;

                        // In price mode, a 13-digit code leaves realQty at -1 and gives only an
                        // amount, so quantity is derived from stk_pkg. For example, an amount of
                        // 1.50 with stk_pkg 3 gives quantity 0.5.
                        if (realQty == -1 && realAmount > 0 && stk_pkg != 0)
                        {
                            realQty = realAmount / stk_pkg;
                            sqlFreshSale = string.Format("WithPrice{0}", realQty);
                        }
                        else if (realQty > -1)
                        {
                            sqlFreshSale = string.Format("WithPrice{0}", realQty);
                        }
                    }
                }
            }

            sql = sqlFileName + sqlFreshSale;
            // "1=1" lets every following condition be appended uniformly with " and ".
            string filter = (" where 1=1 ");
            if (!string.IsNullOrEmpty(item_no))
            {
                filter += string.Format(" and article_bar.item_no LIKE '{0}%' ", item_no.Replace("'", "''"));
            }

            // Restricts results to the classification code returned for the current serial_no and
            // oper_id; an empty code means no restriction.
            string clsCode = Utility.Utility.GetClsforUser(dbHelper, serial_no, oper_id, false);
            if (!string.IsNullOrEmpty(clsCode))
            {
                filter += string.Format(" and article_bar.item_no IN (SELECT item_no FROM item_classify WHERE cls_code LIKE '{0}%' ) ", clsCode);
            }
            if (!string.IsNullOrEmpty(sub_no))
            {
                filter += string.Format(" and article_bar.item_no IN (SELECT item_no FROM item_sub WHERE sub_no LIKE '{0}%') ", sub_no.Replace("'", "''"));
            }
            // Each comma-separated code is quoted with apostrophes doubled, so "A,,B" becomes
            // 'A','','B'.
            if (!string.IsNullOrEmpty(item_nos))
            {
                string itemNosIn = string.Empty;
                foreach (var item in item_nos.Split(','))
                {
                    if (!string.IsNullOrEmpty(itemNosIn))
                        itemNosIn += ",";
                    itemNosIn += "'" + item.Replace("'", "''") + "'";
                }
                filter += string.Format(" and article_bar.item_no IN ({0})", itemNosIn);
            }
            if (!string.IsNullOrEmpty(search) && accurate != "1")
            {
                filter += string.Format(" and (article_bar.search_key LIKE upper('%{0}%') or article_bar.item_no = '{0}' or article_bar.bar_no = '{0}')", search.Trim().Replace("'", "''"));
            }

            // A six-character search, such as a code taken from a fresh barcode with a
            // one-character prefix, is matched only against item_no.
            if (!string.IsNullOrEmpty(search) && accurate == "1")
            {
                if (search.Length != 6)
                    filter += string.Format(" and ( article_bar.item_no = '{0}' or article_bar.bar_no = '{0}' or substring(article_bar.bar_no,1,2) = '{0}') ", search.Trim().Replace("'", "''"));
                if (search.Length == 6)
                    filter += string.Format(" and ( article_bar.item_no = '{0}' ) ", search.Trim().Replace("'", "''"));
            }
            string sortColumn = ("price_date desc");
            string keyColumn = ("item_no");

            string select =("*");
            string colName = ("");
            object objResult = null;
            if (type == "1")
            {
                // The result is cast with "as" below, so if T does not match the returned type the
                // method returns null.
                objResult = DataService.GetDataForSql<List<item_result>>(dbHelper, sql, filter, colName, select, keyColumn, sortColumn.Split('&'), pageSize, page);
            }
            else
            {
                objResult = DataService.GetDataForSql<DataTable>(dbHelper, sql, filter, colName, select, keyColumn, sortColumn.Split('&'), pageSize, page);
            }
            if (objResult == null)
            {
                // Replaces a missing result with an empty TigerResult and logs the query inputs
                // for diagnosis.
                objResult = new Globals.Result.TigerResult<T>();

                Logs.Error("q_item_request-filter", sql);
                Logs.Error("q_item_request-filter", filter);
                Logs.Error("q_item_request-colName", colName);
                Logs.Error("q_item_request-sortColumn", select);
            }
            return objResult as Globals.Result.TigerResult<T>;
        }

        public string RequestName()
        {
            return ("q_item_request");
        }

        /// <summary>
        /// 获取生鲜自编码配置参数
        /// </summary>
        /// <returns></returns>
        private PosPluFreshInfo GetFreshSetting()
        {
            try
            {
                PosPluFreshInfo fressSetting = new PosPluFreshInfo();
                // week_qty_ rows are fetched, but the loop below ignores them.
                TigerResult<DataTable> tResult = Utility.DataService.GetDataForSql<DataTable>(dbHelper, ("select ctrl_key,ctrl_text from sys_ctrl where ctrl_key like 'fresh_%' or ctrl_key like 'week_qty_%'"));
                if (tResult.Result)
                {
                    string ctrlKey = null;
                    foreach (DataRow dr in tResult.Data.Rows)
                    {
                        ctrlKey = dr[("ctrl_key")].ToString().ToLower();
                        if (ctrlKey == ("fresh_no"))//自编码前缀
                        {
                            fressSetting.PosPluFreshNO = dr[("ctrl_text")].ToString().Trim();
                        }
                        else if (ctrlKey == ("fresh_amount_length"))//自编码金额长度
                        {
                            // A non-numeric value throws, and the catch below turns that into
                            // null.
                            fressSetting.PosPluFreshAMT = int.Parse(dr[("ctrl_text")].ToString().Trim());
                        }
                        else if (ctrlKey == ("fresh_calc_type"))//自编码取值方式
                        {
                            fressSetting.PosPluFreshType = dr[("ctrl_text")].ToString().Trim();
                        }
                        else if (ctrlKey == ("fresh_calc_type18"))//自编码取值方式
                        {
                            fressSetting.PosPluFreshType18 = dr[("ctrl_text")].ToString().Trim();
                        }
                    }
                }

                // With no prefix configured the method returns null, which disables fresh-barcode
                // handling in Realize.
                if (string.IsNullOrEmpty(fressSetting.PosPluFreshNO))
                    return null;


                return fressSetting;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports results through the ref parameters; realQty and realAmount start at -1, meaning
        /// not encoded in the barcode.
        /// </summary>
        public void GetFreshItemPrice(PosPluFreshInfo FreshSetting, string filter, bool weightFlag, ref decimal realQty, ref decimal realPrice, ref decimal realAmount, ref bool requiredRefreshPrice)
        {
            string freshType18 = null;

            int pieces = 1;
            int stk = 1;
            int decimalNum = 1;
            int firstPart = 1;
            int secondPart = 1;
            realQty = Decimal.MinusOne;
            realAmount = Decimal.MinusOne;
            realPrice = -1;
            // The 5 digits at positions 7 to 11 hold an amount in price mode and a quantity
            // otherwise. For example, "00150" with an amount length of 2 gives 1.50.
            if (filter.Length == (13))
            {
                pieces = (int)Math.Pow(10, FreshSetting.PosPluFreshAMT);
                stk = int.Parse(filter.Substring(7, 5));

                if (FreshSetting.PosPluFreshType.Equals(("price")))
                {
                    realAmount = (stk * 1.0M) / pieces;
                }
                else
                {
                    realQty = (stk * 1.0M) / (weightFlag ? pieces : 1);
                }
            }
            else if (filter.Length == (18))
            {
                // requiredRefreshPrice is only reset for 18-character codes; 13-character codes
                // leave the caller's value.
                requiredRefreshPrice = false;
                pieces = (int)Math.Pow(10, FreshSetting.PosPluFreshAMT);
                decimalNum = pieces;
                freshType18 = FreshSetting.PosPluFreshType18;

                // Price layout reads two 5-digit fields at positions 7 and 12; every other layout
                // reads 6 digits at position 7 and 4 digits at position 13.
                if (freshType18 != ("price"))
                {
                    firstPart = int.Parse(filter.Substring(7, 6));
                    secondPart = int.Parse(filter.Substring(13, 4));
                }
                else
                {
                    firstPart = int.Parse(filter.Substring(7, 5));
                    secondPart = int.Parse(filter.Substring(12, 5));
                }

                // Weights are divided by 1000 when weightFlag is set. For example, in weight_price
                // "001250" gives 1.25 and "0399" divided by 100 gives 3.99, so the amount is
                // 4.9875.
                if (freshType18 == ("amount_weight"))
                {
                    realAmount = (firstPart * 1.0M) / pieces;
                    realQty = (secondPart * 1.0M) / (weightFlag ? 1000 : 1);
                }
                else if (freshType18 == ("price_weight"))
                {
                    realQty = (secondPart * 1.0M) / (weightFlag ? 1000 : 1);
                    realAmount = (firstPart * 1.0M) / pieces * realQty;
                }
                else if (freshType18 == ("weight_amount"))
                {
                    realQty = (firstPart * 1.0M) / (weightFlag ? 1000 : 1);
                    realAmount = (secondPart * 1.0M) / decimalNum;
                }
                else if (freshType18 == ("weight_price"))
                {
                    realQty = (firstPart * 1.0M) / (weightFlag ? 1000 : 1);
                    realAmount = (secondPart * 1.0M) / decimalNum * realQty;
                }
                else if (freshType18 == ("price"))
                {
                    realAmount = (firstPart * 1.0M) / pieces;
                    realQty = (secondPart * 1.0M) / (weightFlag ? 1000 : 1);
                }

                // A decoded quantity of zero throws here; an unknown layout leaves both values at
                // -1, giving a price of 1.
                realPrice = realAmount / realQty;

                realQty = decimal.Parse(realQty.ToString(""));
            }
        }
    }
}
