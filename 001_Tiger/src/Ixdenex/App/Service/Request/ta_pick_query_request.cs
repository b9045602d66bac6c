/*
 * Runs a paged query for pick sheets with optional filters, then attaches each sheet's item lines,
 * per-item branch rows and a progress score, and returns the whole result as JSON. Execute appends
 * filter conditions to a condition string and hands it, with the base query, ordering and paging,
 * to DataService.GetDataForSql. It then collects the quoted sheet and voucher numbers of the
 * returned page and passes them to GetPick and ItemBranch as IN lists. It scores each item with
 * calculation_speed_prog before serializing. ItemBranch reads the item_branch property, which
 * relies on Execute having already defaulted it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Newtonsoft.Json;
using Tiger.App.Service;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 揀貨單-查询（揀貨人員可視的數據）
    /// </summary>
    public class ta_pick_query_request : base_achieve_request, IRequest
    {
        /// <summary>
        /// 是否結單(1:生成配貨單 ,-1:已完成 空：未完成)
        /// </summary>
        public string is_end { get; set; }

        /// <summary>
        /// 機構
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 搜索詞，加急標記
        /// </summary>
        public string search { get; set; }

        /// <summary>
        /// 多數量提示(站點編號)
        /// </summary>
        public string item_branch { get; set; }

        public string Execute()
        {
            string sql = "SELECT site_sheet S,site_voucher_no V FROM [dbo].[dcp_pick_rule]";
            string PickSQL = "SELECT * FROM ta_pick"; //匯總單
            // Starts with rows whose spilt_flag is null or blank, and each filter below is
            // appended with AND.
            string pick_sql = "SELECT * FROM ta_pick_site WHERE ISNULL(spilt_flag,'')  = '' "; //配貨單
            string Paginat = "ORDER BY retail_no,create_time DESC";
            string sql_tail = "";

            // An empty or null is_end becomes "1", so the is_end condition is added on every call.
            if (string.IsNullOrEmpty(is_end))
            {
                is_end = "1";
            }

            // The default "1" makes ItemBranch return an empty list without querying.
            if (string.IsNullOrEmpty(item_branch))
            {
                item_branch = "1";
            }

            // Every value is passed through SqlSafe before being quoted, so O'Neil becomes O''Neil
            // inside the literal.
            pick_sql += " AND is_end = '" + SqlSafe(is_end) + "'";

            if (!string.IsNullOrEmpty(branch_no))
            {
                pick_sql += $" AND int_in_branch_no = '{SqlSafe(branch_no)}'   ";
            }

            if (!string.IsNullOrEmpty(search))
            {
                // The search text is compared exactly against retail_no, not as a pattern.
                pick_sql += $" AND retail_no = '{SqlSafe(search)}' ";
            }

            if (!string.IsNullOrEmpty(oper_id))
            {
                string rule = Utility.Utility.GetPickGroupforUser(dbHelper, serial_no, oper_id);
                // The group filter is skipped when the user's group lookup returns an empty
                // string.
                if (rule != "")
                {
                    pick_sql += $" AND round_group_no = '{SqlSafe(rule)}' ";
                }
            }

            // This builds a single key=value pair, so Split('&') yields a one-element array.
            string param = string.Format("item_branch={0}", item_branch);

            try
            {
                var contentResult = DataService.GetDataForSql<List<TaPickMaster>>(
                    this.dbHelper,
                    PickSQL,
                    pick_sql,
                    sql_tail,
                    Paginat,
                    sql,
                    param.Split('&'),
                    this.pageSize, this.page);

                // On failure the serialized result is logged and returned without enrichment.
                if (!contentResult.Result)
                {
                    string result = JsonConvert.SerializeObject(contentResult);
                    Logs.Debug("ta_pick_query_request.cs Request", result);
                    return result;
                }
                // sheet collects sheet_no for GetPick and sheets collects voucher_no for
                // ItemBranch, each escaped and quoted, so joining gives an IN list such as
                // 'A1','A2'.
                List<string> sheet = new List<string>();
                List<string> sheets = new List<string>();

                foreach (TaPickMaster v in contentResult.Data)
                {
                    v.branch_name_list = Utility.Utility.ConvertBranchList(dbHelper, v.branch_no_list, serial_no);
                    sheets.Add("'" + SqlSafe(v.voucher_no) + "'");
                    sheet.Add("'" + SqlSafe(v.sheet_no) + "'");
                }
                
                // This only runs when the page has rows, which keeps the IN lists from being
                // empty.
                if (sheet.Count() > 0)
                {
                    var ItemList = ItemBranch(string.Join(",", sheets.ToArray()));
                    var pick = GetPick(string.Join(",", sheet.ToArray()));//配貨單下配貨多站點
                    TaPickItem[] p;

                    foreach (var mast in contentResult.Data)
                    {
                        // A null pick means the item query failed, so each master keeps the items
                        // it already had.
                        if (pick == null)
                        {
                            continue;
                        }
                        p = pick.Where(q => q.sheet_no == mast.sheet_no).ToArray();
                        int i = 0;
                        while (i < p.ToArray().Length)
                        {
                            // Branch rows are matched by the master's voucher_no, not its
                            // sheet_no, and by item_no.
                            p[i].ItemBranch = ItemList.Where(a => a.sheet_no == mast.voucher_no && a.item_no == p[i].item_no).ToArray();
                            calculation_speed_prog(p[i]);
                            i++;
                        }
                        mast.items = p;
                    }
                }

                string result2 = JsonConvert.SerializeObject(contentResult);

                if (contentResult.Result)
                {
                    // Any occurrence of this timestamp text in the JSON is replaced with "1",
                    // whatever field it is in.
                    result2 = result2.Replace("1970-01-01 08:00:00", "1");
                }
                
                return result2;
            }
            catch (Exception e )
            {
                Logs.Error("ta_pick_query_request.cs Request", e.Message);
                // A failure is reported in the same Result/ErrMessage shape the callers read.
                return "{\"Result\":false,\"ErrMessage\":\"" + string.Format("exception:{0}", e.Message) + "\"}";
            }
        }

        /// <summary>
        /// Returns one row per detail line of the given sheets, or null after logging on failure.
        /// pick_qty comes from the site master qty when load_type is 3 and from the site row
        /// otherwise. load_qty is a single count of distinct branches among all unsubmitted
        /// ta_pick_item rows, so every row gets the same value.
        /// </summary>
        private List<TaPickItem> GetPick(string sheet_nos)
        {
            string sql = @"SELECT  M.sheet_no,D.retail_no,D.voucher_no,D.item_no,D.item_name,D.qty need_qty,
                            (CASE WHEN M.load_type = 3 THEN MTK.qty ELSE MD.pick_qty END ) pick_qty,
                            ISNULL(IXB.item_branch,0) load_qty,ISNULL(D.is_batch_manage,0) is_batch_manage 
                            FROM dbo.ta_pick M 
                            INNER JOIN ta_pick_detail D with(nolock) ON M.is_end = D.is_end AND M.sheet_no = D.sheet_no
                            LEFT JOIN dbo.ta_pick_site MD WITH(NOLOCK) ON D.voucher_no= MD.voucher_no AND M.sheet_no = MD.sheet_no AND D.item_no = MD.item_no
                            LEFT JOIN ta_pick_site_master MTK WITH(NOLOCK) ON MTK.voucher_no = MD.voucher_no AND MTK.sheet_no = MD.sheet_no
                            LEFT JOIN (
								SELECT COUNT(DISTINCT int_in_branch_no) item_branch FROM ta_pick_item WITH(NOLOCK) WHERE is_submit_flag = 0
							)IXB ON 1 = 1
                            WHERE M.sheet_no IN ({0})
                            ";
            // The IN list is inserted as prebuilt text, so callers must pass already quoted and
            // escaped values.
            sql = string.Format(sql, sheet_nos);
            var contentResult = DataService.GetDataForSql<List<TaPickItem>>(this.dbHelper, sql);

            if (contentResult.Result)
            {
                return contentResult.Data;
            }
            Logs.Error("ta_pick_query_request.cs Request", "ErrKey:" + contentResult.ErrKey + ";ErrMessage:" + contentResult.ErrMessage);
            return null;
        }

        /// <summary>
        /// Returns branch rows whose sheet_no is in the voucher list. It returns an empty list when
        /// item_branch is "1" and null after logging on failure.
        /// </summary>
        private List<TaPickItemBranch> ItemBranch(string voucher_nos)
        {
            if (item_branch == "1")
            {
                return new List<TaPickItemBranch>();
            }
            string sql= @"SELECT item_site,item_branch,item_no,sheet_no FROM ta_pick_item 
                        WHERE sheet_no IN ({0})";
            sql = string.Format(sql, voucher_nos);
            var contentResult = DataService.GetDataForSql<List<TaPickItemBranch>>(this.dbHelper, sql);

            if (contentResult.Result)
            {
                return contentResult.Data;
            }

            Logs.Error("ta_pick_query_request.cs Request", "ErrKey:" + contentResult.ErrKey + ";ErrMessage:" + contentResult.ErrMessage);
            return null;
        }

        /// <summary>
        /// Scores progress out of 100: 30 points for frist_pick equal to 1, up to 40 for the picked
        /// ratio and up to 30 for the loaded ratio. For example, need 10, pick 5, load 10 and first
        /// pick 1 gives 30 + 20 + 30 = 80.
        /// </summary>
        private void calculation_speed_prog(TaPickItem pick) 
        {
            decimal result = 0.0m;
            if (pick.frist_pick == 1)
            {
                result = 30.0m;
            }

            decimal pick_qty = Convert.ToDecimal(pick.pick_qty);
            // Capping at need_qty limits each ratio to 1. When need_qty is 0 the cap sets the
            // quantity to 0, so the division below is skipped.
            if (pick_qty > pick.need_qty)
            {
                pick_qty = pick.need_qty;
            }
            if (pick_qty > 0)
            {
                result += pick_qty / pick.need_qty * 100 * 0.4m;
            }

            decimal load_qty = Convert.ToDecimal(pick.load_qty);
            if (load_qty > pick.need_qty)
            {
                load_qty = pick.need_qty;
            }
            if (load_qty > 0)
            {
                result += load_qty / pick.need_qty * 100 * 0.3m;
            }

            // Rounded to two decimals, for example 33.333 becomes 33.33.
            result = Math.Round(result, 2);
            pick.speed_prog = result;
            return;
        }

        private static string SqlSafe(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal, and passes
            // null through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        public string RequestName()
        {
            // Identifier under which this request is registered.
            return "TaPickQueryBranch";
        }
    }
}
