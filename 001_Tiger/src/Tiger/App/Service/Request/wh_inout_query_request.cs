/*
 * Runs a paged query for warehouse in/out sheets and returns the sheets with their detail lines,
 * serialized as JSON by Execute. PoOrder builds a WHERE clause from whichever filter properties
 * are set and has SqlTextSelect produce the paged header SQL. It then appends the detail SQL from
 * GetDetailSql and a count query, and runs everything as one batch. The result tables are mapped
 * into WhInOut and WhInOutDetail lists, and each detail's weights are parsed from remark3. Details
 * are attached to their header by sheet_no, and headers left without details are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.DataAccessEx;
using Tiger.DataAccessEx.Common;
using Newtonsoft.Json;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Resources;

namespace Tiger.App.Service.Request
{
    public class wh_inout_query_request : base_achieve_request, InterFace.IRequest
    {
        public string branch_no { get; set; }
        public int? approve_flag { get; set; }

        public string search { get; set; }
        public string sup_no { get; set; }
        public string item_no { get; set; }

        public string sheet_no { get; set; }
        public string app_quick { get; set; }
        public string sheettype { get; set; }
        public string db_no { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(PoOrder());
        }
        public Globals.Result.TigerResult<List<WhInOut>> PoOrder()
        {
            try
            {
                // Appending DateTime.Now.Ticks makes the name differ between calls made at
                // different ticks. The same tb value goes into the group-by text, the detail SQL
                // and the appended statements, so every piece must use this one variable.
                var tb = StringTable.Get(500204) + DateTime.Now.Ticks.ToString(); ;

                string table = StringTable.Get(594344);



                // Defaulting here matters because GetDetailSql runs later and reads sheettype. A
                // value other than PI or IO adds no type clause and leaves the detail join text
                // empty.
                if (string.IsNullOrEmpty(sheettype))
                {
                    sheettype = SheetType.PI.ToString();
                }

                #region ----- 查詢條件判斷處理 -----
                //WHERE 條件
                string where = StringTable.Get(503570);

                if (sheettype == SheetType.PI.ToString())
                {
                    where += StringTable.Get(595110);
                }

                if (sheettype == SheetType.IO.ToString())
                {
                    where += StringTable.Get(595206);
                }

                // Doubling single quotes keeps the value inside the quoted SQL literal it is
                // concatenated into. The same is done for each free-text filter below.
                if (!string.IsNullOrEmpty(db_no))
                {
                    where = where + StringTable.Get(595258) + db_no.Replace("'", "''") + StringTable.Get(266898);
                }

                if (approve_flag != null)
                {
                    // The approval filter applies only when app_quick is empty or equals this one
                    // value. Any other app_quick ignores approve_flag here.
                    if (string.IsNullOrEmpty(app_quick) || (app_quick == StringTable.Get(269932)))
                    {
                        where += string.Format(StringTable.Get(595286), approve_flag);
                    }

                }

                if (!string.IsNullOrEmpty(sheet_no))
                {
                    where += string.Format(StringTable.Get(595344), sheet_no.Replace("'", "''"));
                }

                // This app_quick value restricts results to the current operator, using the
                // inherited oper_id.
                if (app_quick == StringTable.Get(670))
                {

                    where += string.Format(StringTable.Get(595398), oper_id);
                }

                if (!string.IsNullOrEmpty(search))
                {
                    where += string.Format(StringTable.Get(595446), search.Replace("'", "''"));
                }

                if (!string.IsNullOrEmpty(sup_no))
                {
                    where += string.Format(StringTable.Get(595852), sup_no.Replace("'", "''"));
                }

                if (!string.IsNullOrEmpty(item_no))
                {
                    where += string.Format(StringTable.Get(595906), item_no.Replace("'", "''"));
                }
                #endregion

                //查詢欄位
                string column = StringTable.Get(596226);

                // SqlTextSelect receives this text split on '&', so tb ends up in the last
                // segment.
                var groupby = StringTable.Get(596254) + tb;

                string orderBy = "";

                string status = StringTable.Get(597294);
                // Only approve_flag == 1 switches the status text. Null, 0 or any other number
                // keeps the default.
                if (approve_flag != null)
                {
                    if (approve_flag == 1)
                    {
                        status = StringTable.Get(597352);
                    }
                }


                List<DbParameter> pList = new List<DbParameter>();

                // Parameters produced while building the header SQL come back in pList and are
                // passed to ExecuteDataSet.
                string retSql = new SqlTextSelect(DatabaseType.SqlServer, table, where, orderBy, status, column, groupby.Split(new char[] { '&' }), pageSize, page).ToString(out pList);

                // The append order fixes the result-table indexes: Tables[0] is the headers,
                // Tables[1] the details, and Tables[2] the optional count.
                retSql = retSql + StringTable.Get(301672) + tb;

                retSql = retSql + StringTable.Get(301710) + GetDetailSql(tb);

                retSql = retSql + StringTable.Get(301720) + tb;


                retSql = retSql + StringTable.Get(301710) + Utility.Utility.GetCountSql(table, where, orderBy, pageSize);
                Globals.Result.TigerResult<DataSet> dt = DataService.ExecuteDataSet(dbHelper, retSql, pList.ToArray());
                // A failed batch is returned with its ErrKey before any table is read.
                if (!dt.Result) return new Globals.Result.TigerResult<List<WhInOut>>(false, dt.ErrMessage) { ErrKey = dt.ErrKey };

                // The JSON round-trip maps each column to the model property with the same name.
                var strOrderList = JsonConvert.SerializeObject(dt.Data.Tables[0]);
                var strList = JsonConvert.SerializeObject(dt.Data.Tables[1]);

                List<WhInOut> orderlist = JsonConvert.DeserializeObject<List<WhInOut>>(strOrderList);

                List<WhInOutDetail> detail = JsonConvert.DeserializeObject<List<WhInOutDetail>>(strList);

                // remark3 holds ';'-separated segments. Each segment containing a marker sets that
                // weight to the segment with its marker text removed, and a later matching segment
                // overwrites an earlier one.
                foreach (var mm in detail)
                {
                    var remark = mm.remark3;
                    if (!string.IsNullOrEmpty(remark))
                    {
                        foreach (var re in remark.Split(';'))
                        {
                            if (re.Contains(StringTable.Get(567988)))
                            {
                                mm.gross_weight = re.Replace(StringTable.Get(597444), "");
                            }
                            if (re.Contains(StringTable.Get(597474)))
                            {
                                mm.car_weight = re.Replace(StringTable.Get(597498), "");
                            }
                            if (re.Contains(StringTable.Get(597524)))
                            {
                                mm.total_weight = re.Replace(StringTable.Get(597552), "");
                            }
                        }
                    }
                }

                foreach (var order in orderlist)
                {
                    if (detail != null)
                    {
                        // Every detail with an equal sheet_no is attached. A header with no match
                        // gets an empty array.
                        var items = detail.Where(a => a.sheet_no == order.sheet_no).ToArray();
                        order.Items = items;
                    }
                    // The detail query also filters by search, so the total is recomputed from
                    // only the matching lines. For example, lines with sub_amt 10 and 5 give 15.
                    if (!string.IsNullOrEmpty(search))
                    {
                        order.total_amt = order.Items.Sum(a => a.sub_amt);

                    }
                    if (!string.IsNullOrEmpty(order.sheet_no))
                    {
                        // The first two characters pick doc_type. A one-character sheet_no makes
                        // Substring throw, which ends in the catch below.
                        if (order.sheet_no.Substring(0, 2) == StringTable.Get(597582))
                        {
                            order.doc_type = StringTable.Get(597590);
                        }
                        if (order.sheet_no.Substring(0, 2) == StringTable.Get(597600))
                        {
                            order.doc_type = StringTable.Get(501792);
                        }
                        if (order.sheet_no.Substring(0, 2) == StringTable.Get(597608))
                        {
                            order.doc_type = StringTable.Get(597616);
                        }


                    }

                }
                // ToList snapshots the matches so that removing items does not alter the sequence
                // being enumerated.
                orderlist.Where(a => a.Items == null || a.Items.Count() == 0).ToList().ForEach(e => orderlist.Remove(e));
                // This counts the headers that remain. It is replaced by the count query's value
                // whenever a third table comes back.
                totalCount = orderlist.Count();
                //如果有第3张表总行数时,以总行数为准
                if (dt.Data.Tables.Count > 2)
                    totalCount = (int)dt.Data.Tables[2].Rows[0][StringTable.Get(301754)];

                return new Globals.Result.TigerResult<List<WhInOut>>(orderlist)
                {
                    Total = Utility.Utility.GetTotal(page, pageSize, totalCount)
                };
            }
            catch (Exception ex)
            {
                Logs.Error(StringTable.Get(597626), ex.Message);
                // Any exception is logged and returned as a failure carrying the message and a
                // fixed ErrKey.
                return new Globals.Result.TigerResult<List<WhInOut>>(false, ex.Message) { ErrKey = StringTable.Get(299218) };//异常
            }
        }
        /// <summary>
        /// Picks the join text by sheettype and inserts tb at its {0} placeholder. It then appends
        /// search and item_no filters that mirror the header filters, so the details match the same
        /// criteria.
        /// </summary>
        private string GetDetailSql(String tb)
        {
            string left = "", where = "";
            if (sheettype == SheetType.PI.ToString())
            {
                left = StringTable.Get(597674);

            }
            if (sheettype == SheetType.IO.ToString())
            {
                left = StringTable.Get(599666);

            }
            left = string.Format(left, tb);

            where = StringTable.Get(600820);

            if (!string.IsNullOrEmpty(search))
            {
                where = where + string.Format(StringTable.Get(600846), search.Replace("'", "''"));
            }
            if (!string.IsNullOrEmpty(item_no))
            {
                where = where + string.Format(StringTable.Get(600972), item_no.Replace("'", "''"));
            }
            return left + where;
        }
        /// <summary>
        /// Returns a fixed name taken from StringTable.
        /// </summary>
        public string RequestName()
        {
            return StringTable.Get(601024);
        }
    }
}
