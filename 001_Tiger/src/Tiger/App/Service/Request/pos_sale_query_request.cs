/*
 * Answers a POS sale query by running one SQL batch and shaping its result sets into orders that
 * are serialized as JSON. Execute calls Orders, which joins the SQL from GetFlowNoSql,
 * GetDetailSql and GetPaySQl into a single batch so that all of it shares the same session temp
 * tables. The paged order table is filled first, and the detail and payment queries read it
 * afterwards. The filter properties are read while the SQL is built, and Orders sets totalCount,
 * which Execute then uses to compute the total.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using Tiger.DataAccessEx.Common;

namespace Tiger.App.Service.Request
{
    public class pos_sale_query_request : base_achieve_request, IRequest
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string flow_no { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// Free-text filter, matched anywhere inside the operator name through a LIKE pattern.
        /// </summary>
        public string search { get; set; }

        /// <summary>
        /// 终端号
        /// </summary>
        public string terminal { get; set; }

        /// <summary>
        /// Returns a JSON result on both paths; a failure is logged and turned into an error result
        /// instead of propagating.
        /// </summary>
        public string Execute()
        {
            try
            {
                var result = new TigerResult<List<PosOrder>>(Orders());
                // Must come after the Orders call above, because Orders is what assigns
                // totalCount.
                result.Total = Utility.Utility.GetTotal(page, pageSize, totalCount);

                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ex)
            {
                Logs.Error("pos_sale_query_request", ex.Message);

                var total_result = "error";
                // Orders throws messages of the form key:message, so the part before the first
                // colon becomes ErrKey; for example "E01:timeout" gives "E01", while a message
                // with no colon keeps "error".
                if (ex.Message.Contains(":"))
                {
                    total_result = ex.Message.Split(':')[0];
                }

                var er = new TigerResult<string>(false, ex.Message);
                er.ErrKey = total_result;

                return JsonConvert.SerializeObject(er);
            }
        }

        public string RequestName()
        {
            return "pos_sale_query";
        }

        #region 函数内部方法
        /// <summary>
        /// 获取详情
        /// </summary>
        internal List<PosOrder> Orders()
        {
            try
            {
                // Names starting with # are session-local SQL Server temp tables; both are created
                // by this batch and dropped again inside it.
                var tbname = "#tmp" + DateTime.Now.Ticks.ToString();
                var tb_tmp = "#tmp2" + DateTime.Now.Millisecond.ToString();

                // The order of statements fixes the order of the result sets read below: the paged
                // orders, then the detail lines, the payments, and finally whatever the count SQL
                // returns. The queries also read #points_a and #user_card_info, which must already
                // exist on the connection.
                var sql = new System.Text.StringBuilder(GetFlowNoSql(tbname, tb_tmp));
                sql.Append("\r\n" + GetDetailSql(tbname));
                sql.Append("\r\n" + GetPaySQl(tbname));
                sql.Append("drop table " + tbname);
                //查询总数
                sql.Append("\r\n" + Utility.Utility.GetCountSql(tb_tmp, "", "", pageSize));
                sql.Append("drop table " + tb_tmp);
                // Deletes dgaction rows dated on or before the calendar day seven days ago; run on
                // the 15th of a month, it removes rows through the 8th.
                sql.Append(@" delete dgaction where dgaction_date <= convert(date, convert(char(8),dateadd(day,-7,getdate()),112))");

                var sqlString = sql.ToString();
                var list_pos_sales = new List<PosOrder>();
                var pars = new List<DbParameter> { };
                var dataset = DataService.ExecuteDataSet(dbHelper, sqlString, pars.ToArray());
                if (!dataset.Result)
                {
                    // The key and message are joined with a colon so Execute can split the key
                    // back out.
                    throw new Exception(dataset.ErrKey + ":" + dataset.ErrMessage);
                }

                var tb = dataset.Data.Tables[0];
                var dt1 = JsonConvert.SerializeObject(dataset.Data.Tables[1]); //商品明细
                var dt2 = JsonConvert.SerializeObject(dataset.Data.Tables[2]); //支付信息
                // The shop name is taken from the last result set, whichever statement produced
                // it.
                var tb2 = dataset.Data.Tables[dataset.Data.Tables.Count - 1]; //门店信息
                List<PosDetails> details = JsonConvert.DeserializeObject<List<PosDetails>>(dt1);
                List<PayResult> payment = JsonConvert.DeserializeObject<List<PayResult>>(dt2);
                foreach (DataRow dr in tb.Rows)
                {
                    var po = new PosOrder();
                    po.flow_no = dr["flow_no"].ToString();
                    po.oper_name = dr["oper_name"].ToString();
                    po.branch_no = branch_no;
                    po.terminal = terminal;
                    if (tb2.Rows.Count > 0)
                    {
                        po.shop_name = tb2.Rows[0]["shop_name"].ToString();
                    }
                    if (string.IsNullOrEmpty(po.terminal))
                    {
                        // Without a terminal filter, the terminal is the third and fourth
                        // characters of the flow number, so S9AB00001234 gives AB; a flow number
                        // shorter than four characters throws here.
                        po.terminal = po.flow_no.Substring(2, 2);
                    }
                    // Flow numbers are compared after trimming, so padded database values still
                    // match. An order gathers all of its detail lines but takes only the first
                    // matching payment row.
                    po.details = details.Where(a => a.flow_no.Trim() == po.flow_no.Trim()).ToArray();//商品明细
                    po.payment = payment.FirstOrDefault(a => a.flow_no.Trim() == po.flow_no.Trim());//支付信息
                    // The salesperson comes from the first detail line; an order with no lines
                    // leaves it unset.
                    if (po.details.FirstOrDefault() != null)
                    {
                        po.sale_man = po.details.FirstOrDefault().sale_man;
                    }
                    if (po.payment != null)
                    {
                        po.vip = new VipInfo
                        {
                            vip_no = po.payment.card_id,
                            vip_name = po.payment.vip_name,
                        };

                        po.oper_date = po.payment.pay_time;
                    }

                    // Totals over an empty detail array are zero. For lines with order_qty 2 and
                    // 1, total_qty is 3 and total_qty2 reads 共3件，2款, meaning 3 pieces in 2 lines.
                    po.total_amt = po.details.Sum(a => a.sale_amt);
                    po.total_qty = po.details.Sum(a => a.order_qty);
                    po.total_qty2 = "共" + po.total_qty + "件，" + po.details.Count().ToString() + "款";
                    list_pos_sales.Add(po);
                }

                // Defaults to the number of rows on this page; when more than four result sets
                // come back, total_count from the fourth set replaces it.
                totalCount = tb.Rows.Count;
                if (dataset.Data.Tables.Count > 4)
                {
                    totalCount = (int)dataset.Data.Tables[3].Rows[0]["total_count"];
                }

                return list_pos_sales;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取销售单详情
        /// </summary>
        /// <param name="tbname"></param>
        /// <returns></returns>
        private string GetDetailSql(string tbname)
        {
            // Returns one row per sale line of the paged orders, matched on flow number and on
            // send_sale_time equal to the line's sale_date. Each row adds SKU, goods, colour, size
            // and brand descriptions plus the stock position_no. flag is R when
            // hf_pos_sales_flow_r has a row with negative real_sale_amt for the same flow, style,
            // brand, colour, size and rdty. Only rdty 1, 20 and 22 are kept.
            string sql = @"select
	f_a.flow_no,
	b.brand_no,
	b.style_no,
	b.style_color,
	b.sizes,
	b.item_no,
	c.goods_name,
	sale_qty AS order_qty,
	f_a.pos_amt AS fact_sale_amt,
	f_a.pos_price AS fact_sale_price,
	f_a.pos_amt AS sale_amt,
	f_a.tag_price AS sale_price,
	f_a.tag_price,
	e.col_name,
	b.cust_style_color,
	f.size_name,
	g.brand_name,
	case when EXISTS(SELECT rdty,real_sale_amt,pos_price FROM [hf_pos_sales_flow_r] WHERE hf_pos_sales_flow_r.real_sale_amt < 0 AND brand_no= '" + SqlText(branch_no) + @"'  AND flow_no = f_a.flow_no and f_a.style_no = hf_pos_sales_flow_r.style_no AND f_a.brand_no = hf_pos_sales_flow_r.brand_no AND f_a.color_code = hf_pos_sales_flow_r.color_code AND f_a.size_no = hf_pos_sales_flow_r.size_no AND f_a.rdty = hf_pos_sales_flow_r.rdty)
	then 'R' ELSE ''
	END flag,
	dp.position_no
FROM
	" + tbname + @" AS a
	LEFT JOIN hf_pos_sales_flow_d AS f_a ON a.flow_no = f_a.flow_no and send_sale_time = f_a.sale_date
	LEFT JOIN hf_goods_sku AS b ON f_a.style_no = b.style_no
	AND f_a.color_code = b.style_color
	AND f_a.brand_no = b.brand_no
	and f_a.size_no = b.sizes
	LEFT JOIN hf_goods AS c ON b.style_no = c.style_no
	AND b.brand_no = c.brand_no
	LEFT JOIN hf_goods_colordesc AS e ON b.brand_no = e.brand_no
	AND b.style_color = e.col_no
	left join hf_goods_sizedesc as f on f_a.size_no = f.size_no
	AND b.brand_no = f.brand_no
	left join hf_goods_branddesc as g on f_a.brand_no = g.brand_no
	LEFT JOIN (select brand_no,position_no,style_no,style_color from hf_goods_branch_sp_d where  brand_no = '" + SqlText(branch_no) + @"' and is_stock = 'Y') dp on  dp.style_no = f_a.style_no and dp.brand_no = f_a.brand_no and dp.style_color = f_a.color_code WHERE rdty IN ( 1, 20, 22 )";
            // The EXISTS and position subqueries embed branch_no even when it is empty; only this
            // outer filter is skipped in that case.
            if (!string.IsNullOrEmpty(branch_no))
            {
                sql += " and f_a.brand_no = '" + SqlText(branch_no) + "'";
            }

            return sql;
        }

        /// <summary>
        /// 获取支付详情
        /// </summary>
        /// <param name="tbname"></param>
        /// <returns></returns>
        private string GetPaySQl(string tbname)
        {
            // Gives one payment row per paged order: the #points_a cost amount as pay_amt with the
            // fixed pay_type 21000 and qty 1, plus the card holder from #user_card_info. The LIKE
            // keeps only twelve-character flow numbers whose second character is 9.
            string sql = @"select
	flow_no,
	#points_a.brand_no, 
	sales_date,pay_time,
	21000 AS pay_type,
	oper_name AS pay_name,
	#points_a.cost_amount AS pay_amt,
	#user_card_info.card_id,
	1 AS qty,
	#user_card_info.vip_name
FROM
	" + tbname + @"
	LEFT JOIN #points_a ON " + tbname + @".flow_no = #points_a.pos_no
	AND " + tbname + @".sales_date = #points_a.sale_date 
	LEFT JOIN #user_card_info ON #points_a.card_id = #user_card_info.card_id
WHERE
	flow_no LIKE '_9__________'";
            if (!string.IsNullOrEmpty(branch_no))
            {
                // Because this condition sits in WHERE, orders with no matching #points_a row are
                // dropped whenever branch_no is set.
                sql += " and #points_a.brand_no = '" + SqlText(branch_no) + "'";
            }

            return sql;
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="tbname"></param>
        /// <param name="tb_tmp"></param>
        /// <returns></returns>
        private string GetFlowNoSql(string tbname, string tb_tmp)
        {
            // Copies the matching #points_a rows into tb_tmp, numbered by descending flow number.
            // Each row carries the operator from the latest hf_goods_cost_log entry for its
            // pos_no, meaning the highest runtime. WHERE 1 = 1 lets every optional filter begin
            // with and.
            var sql = new System.Text.StringBuilder(@"select *
into " + tb_tmp + @"
from (select flow_no,oper_name,sales_date,branch_dy,branch_fz,row_number()over(order by flow_no desc) as id from #points_a
    left join (select pos_no, oper_name from (select *, row_number() over(partition by pos_no order by runtime desc) as rn from hf_goods_cost_log) a where a.rn = 1) b on #points_a.pos_no = b.pos_no
		WHERE 1 = 1");
            if (!string.IsNullOrEmpty(branch_no))
            {
                var branch = SqlText(branch_no);
                // A branch matches when it equals any one of branch_fz, branch_no, brand_no or
                // branch_dy.
                sql.Append(@" and ((#points_a.branch_fz='" + branch + @"') or (#points_a.branch_no='" + branch + @"') or (#points_a.brand_no='" + branch + @"') or  (#points_a.branch_dy='" + branch + @"'))");
            }

            if (!string.IsNullOrEmpty(flow_no))
            {
                sql.Append(@" and #points_a.pos_no = '" + SqlText(flow_no) + @"'");
            }
            if (!string.IsNullOrEmpty(terminal))
            {
                // Compares the row's branch plus client code with branch_no followed by terminal;
                // when branch_no is empty, only terminal is compared against that concatenation.
                sql.Append(@" and #points_a.branch_no + #points_a.client_code = '" + SqlText(branch_no + terminal) + @"'");
            }
            if (!string.IsNullOrEmpty(search))
            {
                sql.Append(@" and (b.oper_name like '%" + SqlText(search) + @"%')");
            }
            sql.Append(@" )as tab");
            sql.Append("\r\n");

            List<DbParameter> pars;
            // SqlTextSelect builds the paging query over tb_tmp, ordered by flow_no, and writes
            // page number page of size pageSize into tbname. The select after it returns that page
            // as the first result set.
            sql.Append(new Tiger.DataAccessEx.Common.SqlTextSelect(DatabaseType.MSSQL, tb_tmp, "", "", "", "flow_no", new string[] { "into " + tbname }, pageSize, page).ToString(out pars));
            sql.Append("\r\n");
            sql.Append("select * from " + tbname);

            return sql.ToString();
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so the value stays inside the quoted literal it is
            // concatenated into; for example, O'Neil becomes O''Neil. Null stays null and
            // concatenates as empty.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
