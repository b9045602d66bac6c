/*
 * Builds a paged allotment-plan report as JSON from filter properties set on the instance. Execute
 * turns those properties into SQL conditions and loads one page of plan rows through DataService.
 * It then gathers the page's item numbers and calls GetDetail, which reads matching allot_out rows
 * under the same filters. Each plan row gets the detail rows that share its item and branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Globals.Result;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using System.Data;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 调拨计划报表
    /// </summary>
    public class allot_branch_item_request: base_achieve_request, IRequest
    {
        /// <summary>
        /// "2" keeps rows with qty = 0, "1" keeps rows with a fixed branch_rmk remark, "0" keeps
        /// rows with nonzero qty; any other value adds no condition here or in GetDetail.
        /// </summary>
        public string complete { get; set; }
        public string search { get; set; }
        public string branch_no { get; set; }

        public string Execute()
        {
            string strWhere = ""; //条件
            string strOrder = ""; //排序
            string body = ""; //表头
            string nowDate = "";
            string orderByInfo = "";
			// Rows are ordered by item code, then by dirty descending.
			string sortInfo ="item.dbvalue asc";
			sortInfo += " , a.dirty desc";

            if (complete == "2")
            {
                strWhere += " and qty = 0 ";
            }
            if (complete == "1")
            {
                strWhere += " and branch_rmk = '缺货' ";
            }
            if (complete == "0")
            {
                strWhere += " and qty != 0 ";
            }

            //只查本部门
            if (!string.IsNullOrEmpty(branch_no))
            {
                // Quotes are doubled before embedding, and the trailing % makes this a prefix
                // match, so "01" also matches "012".
                strWhere += string.Format(@" and branch_no like '{0}%'", branch_no.Replace("'", "''"));
            }

            if (!string.IsNullOrEmpty(search))
            {
                // The search text matches anywhere in either the customer code or the item code.
                strWhere += string.Format(" and (cus.dbvalue like '%{0}%' OR item.dbvalue like '%{0}%' )", search.Replace("'", "''"));
            }

            // The "where 1=1" lets every condition be appended uniformly with a leading " and".
            body = @"select
         isnull(a.cstm_no,'') cstm_no,
       isnull(cus.fullname,'') cstm_no_name,
       isnull(a.branch_no, '') branch_no,
       branch.name as branch_no_name,
       item.dbvalue as item_no,
       in_qty as qty,
       item.name as item_name,
       item.dbvalue as item_dbvalue,
       in_qty as sale_qty
       from goods_allot_plan as a
left join item on item.no = a.item_no and item.cstm_no = a.cstm_no
left join goods_allot_plan_bom as b on a.cstm_no = b.cstm_no and a.no = b.goods_allot_plan_no and a.item_no = b.item_no
left join branch on branch.no = a.branch_no
left join customer as cus on cus.no = a.cstm_no where 1=1 ";
             string[] order = orderByInfo.Split('&');

            try
            {
                var dataA = DataService.GetDataForSql<List<AllotBranchItem>>(dbHelper, body, strWhere, sortInfo, strOrder, nowDate, order, pageSize, page);

                // A failed query result is logged and returned serialized without building any
                // detail.
                if (dataA.Result == false)
                {
                    string str = JsonConvert.SerializeObject(dataA);
                    Logs.Debug("调拨计划表:", str);
                    return str;
                }

                List<AllotBranchItem> lists = dataA.Data;
                var items = "";
                // Builds a quoted, comma-separated list for an SQL IN clause, skipping null item
                // numbers; items A1 and B'2 become 'A1','B''2'.
                foreach(AllotBranchItem item in lists)
                {
                    if (item.item_no == null) continue;
                    if (items != "") items += ",";
                    items += string.Format("'{0}'", item.item_no.Trim().Replace("'", "''"));
                }
                // Skipped when the list is empty so GetDetail never builds an empty "in ( )".
                if (items!="")
                {
                    List<AllotOut> items11 = GetDetail(items); 
                    foreach (AllotBranchItem item in lists)
                    {
                        // Matching compares trimmed item_no and branch_no; a plan row whose
                        // item_no is null gets an empty array.
                        item.detail = items11.Where(a => item.item_no != null && a.item_no.Trim() == item.item_no.Trim() && a.branch_no.Trim() == item.branch_no.Trim()).ToArray();
                    }
                }

                var data = JsonConvert.SerializeObject(dataA);
                if (dataA.Result)
                {
                    // Puts a line break after each "}," to split the serialized JSON across lines.
                    data = data.Replace("},", "},\r\n");
                }
                return data;
            }
            catch (Exception ex)
            {
                Logs.Error("调拨计划表:", ex.Message);
                // Returns the same Result/Message shape that a failed query produces.
                return "{" + string.Format("\"Result\":false,\"Message\":\"{0}\"", ex.Message) + "}";
            }
        }

        /// <summary>
        /// Loads allot_out rows for customer 'xt' whose item_no is in the given list, applying the
        /// same complete and branch_no filters as Execute.
        /// </summary>
        private List<AllotOut> GetDetail(string items)
        {
            string dohead = $@"select * from  allot_out   where  cstm_no = 'xt' {""}";

            string dotable = "";

            dotable += @" and isnull(item_no,'') in ( " + items + " )";

            if (complete == "2")
            {
                dotable += " and qty = 0 ";
            }
            if (complete == "1")
            {
                dotable += " and branch_rmk = '缺货' ";
            }
            if (complete == "0")
            {
                dotable += " and qty != 0 ";
            }

            if (!string.IsNullOrEmpty(branch_no))
            {
                dotable += string.Format(@" and branch_no like '{0}%'", branch_no.Replace("'", "''"));
            }

            return DataService.GetDataForSql<List<AllotOut>>(dbHelper, dohead + dotable).Data;
        }

        public string RequestName()
        {
            return "allot_branch_item_report_request";
        }
    }
}
