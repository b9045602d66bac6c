/*
 * Answers a pick-branch query by building a SQL select on ta_pick_branch from the request fields,
 * running it, and attaching to each returned branch the item rows that getItems loads. When no
 * branch list is given but routes are, a ba_branch_request turns the routes into a comma-separated
 * branch_no_list. Execute stores that list in the field, so getItems applies the same branch
 * filter and must run after that step. Branches without items are moved to the end, and the whole
 * result is returned as JSON.
 */
using Globals;
using Globals.Result;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace Tiger.App.Service.Request
{
    public class ta_pick_branch_query_request : base_request, IRequest
    {
        #region Properties
        public string routes { get; set; }
        public string branch_no_list { get; set; }
        public string branch_no { get; set; }
        public string search { get; set; }
        #endregion

        public string Execute()
        {
            string sql = string.Empty;

            sql = @"Select top 1 * From ta_pick_branch items_branch";
            sql += string.Format(@" Where items_branch.branch_no = '{0}'", SqlEscape(branch_no));

            // Routes are consulted only when branch_no_list is empty, so an explicit list takes
            // precedence.
            if (string.IsNullOrEmpty(branch_no_list) && !string.IsNullOrEmpty(routes))
            {
                Request.ba_branch_request request = new ba_branch_request();
                request.serial_no = this.serial_no;
                request.SetDbHelper();
                request.routes = routes;
                var result = request.Realize();
                if (result.Result)
                {
                    branch_no_list = "";
                    foreach (BaBranch branch in result.Data)
                    {
                        if (branch_no_list.Length > 0)
                        {
                            branch_no_list += ",";
                        }
                        branch_no_list += branch.branch_no;
                    }
                    // A lone comma keeps the list non-empty when the routes resolve to no
                    // branches. Splitting "," yields two empty strings, which gives in('','') and
                    // matches no real branch instead of dropping the filter.
                    if (result.Data.Count == 0)
                    {
                        branch_no_list = ",";
                    }
                }
            }

            if (!string.IsNullOrEmpty(branch_no_list) && branch_no_list != "")
            {
                // Each comma-separated entry is escaped and quoted, so "A1,B2" becomes 'A1','B2'.
                string[] list = branch_no_list.Split(',');
                string sql_str = "";
                foreach (string str in list)
                {
                    if (sql_str != "")
                    {
                        sql_str += ",";
                    }
                    sql_str += "'" + SqlEscape(str) + "'";
                }
                sql += string.Format(@" and branch_no in({0})", sql_str);
            }

            if (!String.IsNullOrEmpty(search))
            {
                // Branch search matches a prefix of branch_no, whereas getItems matches search
                // anywhere in item_no.
                sql += string.Format(@" and branch_no like '{0}%'", SqlEscape(search));
            }
            TigerResult<List<TaPickBranch>> tt = DataService.GetDataForSql<List<TaPickBranch>>(dbHelper, sql);

            if (tt.Result)
            {
                List<TaPickItemBranch> items = getItems();
                List<TaPickBranch> emptyBranches = new List<TaPickBranch>();
                foreach (TaPickBranch branch in tt.Data)
                {
                    // Items are matched by branch number against one item list loaded once for all
                    // branches.
                    branch.ItemBranch = items.Where(item => item.branch_no == branch.Branch_no).ToArray();
                    if (branch.ItemBranch.Count() == 0)
                    {
                        emptyBranches.Add(branch);
                    }
                }

                // Removing and then re-adding moves each itemless branch to the end of the list
                // while keeping their relative order.
                foreach (TaPickBranch branch in emptyBranches)
                {
                    tt.Data.Remove(branch);
                    tt.Data.Add(branch);
                }
            }

            string json = JsonConvert.SerializeObject(tt);
            if (tt.Result)
            {
                // On success every JSON null becomes an empty string, so clients receive ""
                // instead of null. Failed results keep their nulls.
                json = json.Replace(":null", ":\"\"");
            }
            return json;
        }

        /// <summary>
        /// Loads item rows for branch_no, narrowed by search and by branch_no_list as it stands
        /// when called, and ordered by filter_key then source. A failed query yields an empty list
        /// rather than null.
        /// </summary>
        public List<TaPickItemBranch> getItems()
        {
            string sql = @"Select items_branch.* From ta_pick_items_branch items_branch";
            sql += rb.getDb(ConstDefine.READ_DB_KEY);
            sql += string.Format(@" Where items_branch.branch_no = '{0}'", SqlEscape(branch_no));
            if (!string.IsNullOrEmpty(search))
            {
                sql += string.Format(@" and items_branch.item_no like '%{0}%'", SqlEscape(search));
            }
            if (!string.IsNullOrEmpty(branch_no_list) && branch_no_list != "")
            {
                string[] list = branch_no_list.Split(',');
                string sql_str = "";
                foreach (string str in list)
                {
                    if (sql_str != "")
                    {
                        sql_str += ",";
                    }
                    sql_str += "'" + SqlEscape(str) + "'";
                }
                sql += string.Format(@" and items_branch.branch_no in({0})", sql_str);
            }
            sql += " Order By filter_key,source";
            TigerResult<List<TaPickItemBranch>> tt = DataService.GetDataForSql<List<TaPickItemBranch>>(dbHelper, sql);
            if (tt.Result)
                return tt.Data;
            else
            {
                return new List<TaPickItemBranch>();
            }
        }

        public string RequestName()
        {
            return "ta_pick_branch_query_request";
        }

        private static string SqlEscape(string value)
        {
            // Doubles single quotes so values stay inside their quoted SQL literals. Null passes
            // through, and string.Format renders it as empty.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
