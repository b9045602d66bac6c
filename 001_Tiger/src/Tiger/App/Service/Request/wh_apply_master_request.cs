/*
 * Builds a paged JSON list of warehouse apply master rows, each carrying its detail lines and a
 * summed quantity. Execute first loads details by flow id, then filters masters by the matching
 * sheet numbers, or by a search fragment when no details were found. Masters are then fetched
 * through DataService with the base request's paging values. Each master gets its details either
 * from that first batch or from a per-sheet query. The result is serialized, and any failure
 * becomes a marked error string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Globals.Result;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using Tiger.App.Service.Models;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;

namespace Tiger.App.Service.Request
{
    public class wh_apply_master_request : base_achieve_request, IRequest
    {
        public string search { get; set; }

        public string branch_no { get; set; }
        public string flow_ids { get; set; }

        public string Execute()
        {
            // Runs before branch_no is defaulted below, which is why ApplyDetail() applies its own
            // "1900" fallback.
            List<Tiger.App.Service.Models.WhApplyDetail> dt = ApplyDetail();
            string detailPart = "";

            if (dt.Count > 0)
            {   
                // Quotes each escaped sheet number, so sheets A1 and B2 give "'A1','B2'".
                string[] lp = dt.Select(f => "'" + Escape(f.sheet_no) + "'").ToArray();
                detailPart = String.Join(",", lp);
            }
            string table = "wh_apply_master";
            string where = " 1=1";
            if (!string.IsNullOrEmpty(detailPart))
            {
                where += string.Format(" AND sheet_no IN ({0})", detailPart);
            }
            else if (!string.IsNullOrEmpty(search))
            {
                where += string.Format(" AND sheet_no LIKE '%{0}%'", Escape(search));
            }
            if (string.IsNullOrEmpty(branch_no))
            {
                // The property itself is changed here, so the later per-sheet ApplyDetail calls
                // see "1900" as well.
                branch_no = "1900";
            }
            if (branch_no == "1900")
            {
                where += string.Format(" AND output_b='{0}'", branch_no);
            }
            string keys = "sheet_no";
            string key = "sheet_no";
            string fields = "";
            string order = "sheet_no DESC";
            try
            {
                Tiger.App.Service.Tool.Logs.Debug("wh_apply_master_request", string.Concat(new string[] { table, ",", where, ",", fields, ",", order }));
                // Splitting "sheet_no" on '&' yields a single-element key array.
                TigerResult<List<WhApplyMaster>> reslut = Tiger.App.Service.Utility.DataService.GetDataForSql<List<WhApplyMaster>>(dbHelper, table, where, fields, order, key, keys.Split('&'), pageSize, page);

                foreach (var master in reslut.Data)
                {
                    if (dt.Count > 0)
                    {
                        // Reuses the detail batch already loaded instead of querying again for
                        // each master.
                        master.Detail = dt.Where(f => f.sheet_no == master.sheet_no).ToArray();
                    }
                    else
                    {
                        // Makes one database query per master on this path, filtered by the branch
                        // and, if set, by item name.
                        master.Detail = ApplyDetail(master.sheet_no).ToArray();
                    }
                    if (master.Detail == null)
                    {
                        continue;
                    }
                    // Sums order_qty over the attached details; an empty detail set gives 0.
                    master.total_qty = master.Detail.Sum(f => f.order_qty);
                }
                
                string data = JsonConvert.SerializeObject(reslut);
                if(reslut.Result == true)
                {
                    // Rewrites every "[]" in the whole JSON text, so empty Detail arrays and an
                    // empty Data list both serialize as null.
                    data = data.Replace("[]", "null");
                }
                return data;
            }
            catch (Exception ex)
            {
                Logs.Error("wh_apply_master_request", ex.Message);
                // The error comes back as plain text between fixed markers rather than as JSON.
                return "KAT13" + ex.Message + "ZZZ45";
            }
        }

        private List<WhApplyDetail> ApplyDetail()
        {
            // Only an empty string short-circuits; a non-empty list is returned whenever the query
            // reports success.
            if(flow_ids == "")
            {
                return new List<WhApplyDetail>();
            }
            string sql = string.Format("select * from wh_apply_detail where flow_id IN ({0}) AND output_b='{1}'", QuoteList(flow_ids), Escape(string.IsNullOrEmpty(branch_no) ? "1900" : branch_no));
            TigerResult<List<WhApplyDetail>> result = Tiger.App.Service.Utility.DataService.GetDataForSql<List<WhApplyDetail>>(dbHelper, sql);
            if(result.Result == true)
            {
                return result.Data;
            }
            return new List<WhApplyDetail>();
        }

        private List<WhApplyDetail> ApplyDetail(string sheet_no)
        {
            string sql = string.Format("select * from wh_apply_detail where sheet_no='{0}' AND output_b='{1}'", Escape(sheet_no), Escape(branch_no));
            if(!string.IsNullOrEmpty(search))
            {
                sql += string.Format(" AND item_name LIKE '%{0}%'", Escape(search));
            }
            TigerResult<List<WhApplyDetail>> result = Tiger.App.Service.Utility.DataService.GetDataForSql<List<WhApplyDetail>>(dbHelper, sql);
            if(result.Result && result.Data != null)
            {
                return result.Data;
            }
            return new List<WhApplyDetail>();
        }

        private static string Escape(string value)
        {
            // Doubles single quotes for SQL string literals, so O'Neil becomes O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string QuoteList(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Trims each comma-separated id, strips one pair of surrounding quotes and unescapes
            // it, then re-quotes, so "a, 'b''c' ,d" becomes "'a','b''c','d'".
            return string.Join(",", value.Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2).Replace("''", "'") : v)
                .Select(v => "'" + Escape(v) + "'"));
        }

        public string RequestName()
        {
            return "wh_apply_master";
        }

    }

}
