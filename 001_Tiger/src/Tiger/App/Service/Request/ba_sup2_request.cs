/*
 * Builds a de-duplicated list of supplier options, sup_no as value and sup_name as text, and
 * returns it as JSON. Realize picks one of two queries from ignore_lately_purchase, adds an
 * optional sup_no filter, runs the combined SQL through DataService and drops repeated supplier
 * numbers.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
namespace Tiger.App.Service.Request
{
    public class ba_sup2_request : base_request, IRequest
    {
        public string search { get; set; }
        public string sup_no { get; set; }
        public string ignore_lately_purchase { get; set; }

        /// <summary>
        /// 只返回供应商编号作为选项值
        /// </summary>
        public string Execute()
        {

            return JsonConvert.SerializeObject(new TigerResult<List<BaEnum>>(Realize()));
        }
        private List<BaEnum> Realize()
        {
            string sql = "";
            string sql1 = "";
            // The search queries are built only for a non-empty search; single quotes are doubled
            // before the term goes into the LIKE patterns.
            if (!string.IsNullOrEmpty(search))
            {
                string safeSearch = search.Replace("'", "''");
                //header_cr_purchase_prompt_list_request会过滤数据
                if (ignore_lately_purchase == "0")//供应商表+ba_brand，产品编码+产品编码和品名，判断产品编码和模糊匹配
                {
                    sql = "select a.sup_no,b.sup_name from dbo.ba_brand a join dbo.ba_sup b on a.sup_no=b.sup_no where 1=1  ";
                    if (!string.IsNullOrEmpty(search))
                    {
                        sql += string.Format(" and (a.prod_no like '%{0}%' or b.sup_name like '%{0}%')", safeSearch);
                    }
                }
                else
                {
                    // Any value other than "0", null included, takes this query, matching product
                    // code or product name and keeping only rows whose brand has usable = 1.
                    sql = @" select distinct t2.sup_no, t1.sup_name from dbo.cr_purchase_prompt t join dbo.ba_sup t1 on t.sup_no = t1.sup_no  join dbo.ba_brand t2 on t.prod_no = t2.prod_no join ba_prod t3 on t.prod_no = t3.prod_no where 1 = 1 ";
                    sql += string.Format(" and (t.prod_no like '%{0}%' or t3.prod_name like '%{0}%')", safeSearch);
                    // Kept apart in sql1 so it is appended after the sup_no filter added below.
                    sql1 = " and t2.usable = 1 ";
                }

            }
            if (!string.IsNullOrEmpty(sup_no))
            {
                sql += string.Format(" and a.sup_no = '{0}' ", sup_no.Replace("'", "''"));
            }

            // If the query fails, the loop is skipped and Execute wraps an empty list.
            TigerResult<DataTable> tresult = DataService.GetDataForSql<DataTable>(dbHelper, sql + sql1);

            List<BaEnum> lstbaEnum = new List<BaEnum>();
            List<string> lstsup_no = new List<string>();
            if (tresult.Result)
            {
                foreach (DataRow dr in tresult.Data.Rows)
                {
                    // A supplier can come back once per matching brand or product row; only its
                    // first row is kept, so its name comes from that row.
                    if (!lstsup_no.Contains(dr["sup_no"].ToString()))
                    {
                        lstsup_no.Add(dr["sup_no"].ToString());
                        lstbaEnum.Add(new BaEnum() { value = dr["sup_no"].ToString(), text = dr["sup_name"].ToString() });
                    }
                }
            }
            return lstbaEnum;
        }
        public string RequestName()
        {
            return ("ba_sup2_request");
        }
    }
}
