/*
 * Runs a paged query over apply items, filtered by the approve flag, branch and item text, and
 * returns the result as JSON. For each returned item it looks up two purchase quantities, one
 * scalar query per quantity. It then builds a single OR filter from the page's items so that one
 * query fetches their branch rows, which are attached to each item in memory. The lowercased
 * approve value drives the item filter, the sort order, the branch filter and the branch matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.Models;

namespace Tiger.App.Service.Request
{
    public class wh_apply_item_request: base_achieve_request, InterFace.IRequest
    {
        /// <summary>
        /// Only "true" and "false", in any case, change the filters, sort and matching; any other
        /// value adds no quantity filter and leaves the sort empty.
        /// </summary>
        public string approve { get; set; }
        public string search { get; set; } 
        public string branch_no { get; set; }

        public string Execute()
        {
            var table = "erp_wh_apply_item_view";
            // Lowercased once here so every later comparison, including the copy passed to
            // GetWhApplyBranch, works regardless of input case.
            approve = approve.ToLower();
            var whereSql = "";

            // "false" keeps rows where QTY and STOCK_QTY are both nonzero, while "true" keeps rows
            // where both are zero; a row with only one of them zero matches neither.
            if (approve == "false")
            {
                whereSql += @" and QTY<>0 and STOCK_QTY<>0 ";
            }
            if (approve == "true")
            {
                whereSql += @" and QTY=0 and STOCK_QTY=0 ";
            }

            if (!string.IsNullOrEmpty(this.branch_no))
            {
                // The value is quote-escaped and wrapped in %, so the match is a substring match.
                whereSql += string.Format(@" and branch_no Like '%{0}%'", SqlText(branch_no));
            }
            if (!string.IsNullOrEmpty(this.search))
            {
                whereSql += string.Format(@" and item_no Like '%{0}%'", SqlText(this.search));
            }

            var search = "";
            if (approve == "false")
            {
                search = "";
            }
            if (approve == "true")
            {
                search = "";
            }

            var fields = "";
            if (approve == "true")
            {
                fields = "";
            }
            else
            {
                fields = "";
            }
            fields += "";

            var orderby = "";
            if (approve == "true")
            {
                orderby = @" item_no";
            }
            if (approve == "false")
            {
                orderby = @" approve_date,item_no";
            }

            var query = "*";
            if (approve == "false")
            {
                query = "*";
            }
            if (approve == "true")
            {
                query = "*";
            }

            try
            {
                var result = DataService.GetDataForSql<List<WhApplyItem>>(dbHelper, table, whereSql, orderby, query, search, fields.Split('&'), pageSize, page);
                if (result.Result)
                {
                    // 1=2 is never true, so only the appended OR clauses select rows; the seed is
                    // 9 characters long, so the Length > 10 check below means at least one item
                    // was appended.
                    var itemWhere = " and (1=2";
                    foreach (var item in result.Data)
                    {
                        // These run two scalar queries per row, so a page of 20 rows costs 40
                        // extra queries.
                        item.already_purch_qty = AlreadyPurchQty(item.item_no);
                        item.wait_purch_qty = WaitPurchQty(item.item_no);
                        var tail = "";
                        if (approve == "false")
                        {
                            // For "false", branch rows must also match approve_date, so the same
                            // item on two dates gets separate branch lists.
                            tail = " and approve_date='" + SqlText(item.approve_date) + "'";
                        }

                        // Example: with approve "true", items A and B give " and (1=2 or
                        // (item_no='A') or (item_no='B'))" once the closing parenthesis is added
                        // below.
                        itemWhere += string.Format(" or (item_no='{0}'{1})", SqlText(item.item_no), tail);
                    }
                    if (itemWhere.Length > 10)
                    {
                        IEnumerable<WhApplyBranch> whApplyBranch = GetWhApplyBranch(itemWhere + ")", approve);

                        foreach (var item in result.Data)
                        {
                            if (approve == "false")
                            {
                                // The in-memory match uses the same keys as the SQL filter built
                                // above, so each item receives only its own branch rows.
                                item.ApplyBranch = whApplyBranch.Where(p => p.item_no == item.item_no && p.approve_date == item.approve_date).ToArray();
                            }
                            else
                            {
                                item.ApplyBranch = whApplyBranch.Where(p => p.item_no == item.item_no).ToArray();
                            }
                        }
                    }

                    var resultJson = JsonConvert.SerializeObject(result);
                    // Every occurrence of the exact text "Result":false in the serialized JSON,
                    // including any inside nested data, becomes "Result":true.
                    if (result.Result)
                        resultJson = resultJson.Replace(@"""Result"":false", @"""Result"":true");
                    return resultJson;
                }
                else
                {
                    var resultJson = JsonConvert.SerializeObject(result);
                    Logs.Debug("wh_apply_item", resultJson);
                    return resultJson;
                }
            }
            catch (Exception ex)
            {
                Logs.Error("wh_apply_item", ex.Message);
                // The JSON is built by hand here, with Result false and an empty Data object.
                return $@"{{""Result"":false,""ResultMessage"":""{ex.Message}"",""Data"":{{}}}}";
            }
        }

        /// <summary>
        /// 明细数据分仓库存信息
        /// </summary>
        /// <param name="whereSql"></param>
        /// <returns></returns>
        List<WhApplyBranch> GetWhApplyBranch(string whereSql,string approve)
        {
            // The same quantity filter as the item query is applied, so branch rows agree with the
            // items they are attached to.
            var table = "erp_wh_apply_branch_view";
            if (approve == "true")
            {
                whereSql+= @" and QTY=0 and STOCK_QTY=0 ";
            }
            if (approve == "false")
            {
                whereSql += @" and QTY<>0 and STOCK_QTY<>0 ";
            }

            var orderby = "";
            var search = "";
            var fields = "";

            var items = DataService.GetDataForSql<List<WhApplyBranch>>(dbHelper, table, whereSql, orderby, "", search, fields.Split('&'), 0, 0);
            return items.Data;
        }
        
        /// <summary>
        /// 在途订单数 
        /// </summary>
        /// <param name="itemno"></param>
        /// <returns></returns>
        decimal WaitPurchQty(string itemno)
        {
            // Max collapses several purchase rows for the item into one value; with no rows it
            // yields NULL, which returns 0. A non-decimal value makes the cast throw, and
            // Execute's catch handles that.
            string sql = @"select wait_purch_qty=Max(wait_purch_qty) from erp_pur_item_view where item_no=@item_no";
            var value = DataService.ExecuteScalar(dbHelper, sql, new SqlParameter[] { new SqlParameter("@item_no", itemno ?? "") });
            if (value.Result && value.Data != null && !(value.Data is DBNull))
                return (decimal)value.Data;
            else
                return 0.0m;
        }
        
        /// <summary>
        /// 已采购数
        /// </summary>
        /// <param name="itemno"></param>
        /// <returns></returns>
        decimal AlreadyPurchQty(string itemno)
        {
            string sql = @"select wait_purch_qty=Max(already_purch_qty) from erp_pur_item_view where item_no=@item_no";
            var value = DataService.ExecuteScalar(dbHelper, sql, new SqlParameter[] { new SqlParameter("@item_no", itemno ?? "") });
            if (value.Result && value.Data != null && !(value.Data is DBNull))
                return (decimal)value.Data;
            else
                return 0.0m;
        }

        static string SqlText(string value)
        {
            // Doubles single quotes so the value stays inside its quoted SQL literal, e.g. O'Neil
            // becomes O''Neil; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        public string RequestName()
        {
            return "wh_apply_item";
        }
    }
}
