/*
 * Returns, as JSON, the four-character product classes for the request's oper_id, optionally
 * narrowed to classes of items purchased in a date range. Execute builds the base query,
 * optionally appends an IN filter, and prefixes a synthetic "all" entry to the rows returned.
 * BaClass is the element type serialized in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Tiger.App.Service.InterFace;
using Globals.Result;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using Newtonsoft.Json;
namespace Tiger.App.Service.Request
{
    public class ba_cls_request : base_request, IRequest
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public string start_date { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public string end_date { get; set; }
        /// <summary>
        /// 级次
        /// </summary>
        public int grade { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 查询关键字
        /// </summary>
        public string search { get; set; }
        /// <summary>
        /// 机构编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 执行处理
        /// </summary>
        /// <returns></returns>
        public string Execute()
        {
            // When both start_date and end_date are given and both parse, the class filter is
            // applied; if either date is empty, no class filter is added.
            var branch_no = this.branch_no;
            DateTime start, end;
            // The oper_id value has its single quotes doubled before being placed in the literal.
            string sql = string.Format("select class_no,class_name from class where len(class_no)={0} and oper_id='{1}'", 4, (Convert.ToString(oper_id) ?? string.Empty).Replace("'", "''"));
            string result_cls = string.Empty;
            if (!string.IsNullOrEmpty(start_date) && !string.IsNullOrEmpty(end_date))
            {
                // A failed parse of either date returns error_code 100 at once, without querying
                // the class table.
                if (!DateTime.TryParse(start_date, out start))
                {
                    return JsonTools.SerializeObject(new { result = false, error_code = 100, error = "时间格式不正确!" });
                }
                if (!DateTime.TryParse(end_date, out end))
                {
                    return JsonTools.SerializeObject(new { result = false, error_code = 100, error = "时间格式不正确!" });
                }
                List<string> list = new List<string>();
                // end is moved to the last millisecond of its day, so a date-only end_date takes
                // in the whole of that day.
                DataTable table = global::Tiger.App.Service.Utility.Utility.LatelyPurItems(dbHelper, start, end.AddDays(1).AddMilliseconds(-1), "", branch_no, "", true);
                string cls_format = "'{0}'";
                foreach (DataRow row in table.Rows)
                {
                    var class_no_str = row["class_no"].ToString();
                    // grade is counted in two-character levels, so grade 2 keeps the first 4
                    // characters; a class_no shorter than grade * 2 is kept whole, and a negative
                    // grade makes Substring throw.
                    var cls_no = class_no_str.Substring(0, Math.Min(grade * 2, class_no_str.Length));
                    string class_no = string.Format(cls_format, cls_no.Replace("'", "''"));
                    // Each row contributes its class_no cut to grade level and its full class_no,
                    // each added once. With grade 2 and rows "010203" then "0105", the list
                    // becomes '0102', '010203', '0105'.
                    if (!list.Contains(class_no))
                    {
                        list.Add(class_no);
                    }
                    string class_no2 = string.Format(cls_format, class_no_str.Replace("'", "''"));
                    if (list.Contains(class_no2))
                    {
                        continue;
                    }
                    list.Add(class_no2);
                }
                // An empty list is given the empty literal so the IN clause stays valid and
                // matches no normal class.
                if (list.Count == 0)
                {
                    list.Add("''");
                }
                result_cls = result_cls + string.Format(" and class_no in ({0})", string.Join(",", list.ToArray()).TrimEnd(",".ToCharArray()));
            }
            TigerResult<DataTable> result = DataService.GetDataForSql<DataTable>(dbHelper, sql + result_cls + " order by class_no");
            // A failed query result is serialized as is instead of the class list.
            if (!result.Result)
            {
                return JsonConvert.SerializeObject(result);
            }
            var class_list = new List<BaClass>();
            // The "all" entry always comes first with cls_id 0, ahead of the queried classes.
            class_list.Add(new BaClass() { class_no = "all", cls_id = 0, class_name = "商品所属类别" });
            // The rest of the cls_id values come from the row index in class_no order, starting at
            // 0.
            for (int index = 0; index < result.Data.Rows.Count; index++)
            {
                class_list.Add(new BaClass()
                {
                    class_no = result.Data.Rows[index]["class_no"] as string,
                    class_name = result.Data.Rows[index]["class_name"] as string,
                    cls_id = index
                });
            }
            return JsonConvert.SerializeObject(new TigerResult<List<BaClass>>(class_list));
        }
        /// <summary>
        /// 获取某个item的所有类别
        /// </summary>
        /// <returns></returns>
        private string GetClsforItem()
        {
            string sql = "select a.class_no,cls_id,a.class_name from item b inner join class a  with(nolock) on b.class_no=a.class_no and b.item_no='{0}'";
            // Single quotes in item_no are doubled, and a null item_no becomes empty.
            sql = string.Format(sql, (item_no ?? string.Empty).Replace("'", "''"));
            var result = DataService.GetDataForSql<DataTable>(dbHelper, sql);
            string str = "";
            // Returns an empty string when the query fails or finds no rows; otherwise it returns
            // one single-quoted value per row, joined by commas.
            if (result.Result)
            {

                foreach (DataRow row in result.Data.Rows)
                {
                    if (str != "")
                    {
                        str = str + ",";
                    }
                    str = str + "'" + row["cls_no"].ToString() + "'";
                }
            }
            return str;
        }
        /// <summary>
        /// 请求名称
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            // The name under which this request is identified.
            return "ba_cls";
        }
    }
    /// <summary>
    /// Carries one entry of the list that Execute serializes: the class code, its position-based
    /// id, and its display name.
    /// </summary>
    public class BaClass
    {
        /// <summary>
        /// 类别
        /// </summary>
        public string class_no { get; set; }
        /// <summary>
        /// 类别id
        /// </summary>
        public int cls_id { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string class_name { get; set; }
    }
}
