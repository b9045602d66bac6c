/*
 * Looks up an item's sheet and price rows by building one T-SQL batch from the comma-separated
 * types list and running it through DataService. Execute turns empty branch and supplier codes
 * into empty strings and adds the shared parameters. Then, for each type, it adds a numbered
 * @typeN parameter and appends a block of conditional queries for that type. An empty first result
 * table is turned into a failure, the first table is renamed, and every outcome, exceptions
 * included, comes back as a serialized TigerResult JSON string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Newtonsoft.Json;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Globals.Result;
using System.Data;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 获取商品单据价格
    /// </summary>
    public class q_item_sheet_price_request : base_request , IRequest
    {
        /// <summary>
        /// 门店
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string branch_no_in { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 调价类型
        /// </summary>
        public string types { get; set; }

        /// <summary>
        /// 供应商或客户
        /// </summary>
        public string supcust { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        public string Execute()
        {
            string result;

            try
            {
                // Null or empty codes become "" so that the SQL test @supcust_no='' holds, which
                // drops the supplier filter and matches sheets for any supplier.
                if (string.IsNullOrEmpty(this.supcust))
                {
                    supcust = "";
                }

                // branch_no is used to filter the opening-stock price, stop and promotion queries.
                if (string.IsNullOrEmpty(this.branch_no))
                {
                    branch_no = "";
                }

                // branch_no_in is used to filter the sheet and rebate queries and their max-date
                // subqueries.
                if (string.IsNullOrEmpty(this.branch_no_in))
                {
                    branch_no_in = "";
                }

                // These five parameters are shared by every appended block. Only the @typeN
                // parameters are added per type.
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(Utility.Utility.CreateDbParameter("@qty", qty));
                parms.Add(Utility.Utility.CreateDbParameter("@item_no", item_no));
                parms.Add(Utility.Utility.CreateDbParameter("@supcust_no", supcust));
                parms.Add(Utility.Utility.CreateDbParameter("@branch_no", branch_no));
                parms.Add(Utility.Utility.CreateDbParameter("@branch_no_in", branch_no_in));

                // pindex is incremented before each use, so the first type binds @type1, the
                // second @type2, and so on. This keeps the parameter names unique within the
                // single batch.
                int pindex = 0;
                string sql = string.Empty;

                // If types is null, Split throws and the catch returns a failure. For "A,B" the
                // loop appends two blocks bound to @type1='A' and @type2='B'. An empty entry, as
                // in "A,,B", still gets its own block with an empty type name.
                string[] strTypes = types.Split(',');
                var typeName = string.Empty;

                for (int k = 0; k < strTypes.Length; k++)
                {
                    typeName = strTypes[k];

                    pindex++;

                    // The raw type value is bound as a parameter, and the same value is also
                    // inlined as a literal in the SQL text.
                    parms.Add(Utility.Utility.CreateDbParameter(string.Format("@type{0}", pindex), typeName));

                    // Each block tests its @typeN parameter against the inlined literal, which has
                    // its single quotes doubled so that a quote cannot end the string early. The
                    // sheet query takes approved sheets (status 2 or 4) for branch_no_in and this
                    // type, keeps only those with the latest valid_date not later than today, and
                    // drops zero quantities. Style 112 compares the dates as yyyymmdd strings, so
                    // with valid dates D1 < today < D2 only the D1 sheets are returned.
                    sql = sql + string.Format(@" if(@type{0} ='{1}') 
                                    begin
                                        select n.sheet_no,n.sheet_date,n.branch_no,n.valid_date,m.item_no,n.base_qty n_base_qty,m.qty m_base_qty 
                                        from t_item_sheet n 
			                            inner join t_item_sheetitem m on n.oid = m.sheet_oid and n.ss_nocheck = 'N' and m.item_no = @item_no
			                            left join t_items p on p.item_no = m.item_no
                                        where n.branch_no = @branch_no_in and n.ss_type='{1}' and (n.sheet_status=2 or n.sheet_status=4)  and (n.supcust_no = @supcust_no or @supcust_no='')
				                            and n.valid_date = (select max(valid_date) valid_date from t_item_sheet where  branch_no = @branch_no_in  and ss_type='{1}' and (sheet_status=2 or sheet_status=4)  and  valid_date <= convert(varchar(10),getdate(),112) and (supcust_no = @supcust_no or @supcust_no='') )
			                            and isnull(m.qty,0) !=0  
			                            order by item_no 
                                    end
                            else if(@type{0} ='{1}') 
                                begin
                                     select '' as sheet_no,convert(varchar(10),getdate(),112) as sheet_date,@branch_no as branch_no,'' as valid_date,
                                     n.item_no,p.[sell_price] as n_base_qty,n.[price] as m_base_qty , '' as ss_remark
                                     from  t_opstock_price n
                                     left join t_items p on p.item_no = n.item_no
                                     where n.branch_no = @branch_no and n.[item_no] = @item_no
                                     order by n.[item_no] 
                                 end
                            else   if(@type{0} ='{1}') 
                                begin
                                  select n.sheet_no,n.new_date sheet_date,n.branch_no,n.new_date valid_date,m.item_no,m.qty m_deduct_rate,n.qty n_discount_rate,m.[amount],m.discount,m.rebate_rate m_price,m.ss_price ss_price,m.cost_price,m.gp_rate
                                  from t_item_rebate n 
			                      inner join t_item_rebateitem m on n.[sheet_no] = m.sheet_no and m.item_no = @item_no
                                  left join t_items p on p.item_no = m.item_no
                                  where n.branch_no = @branch_no_in and n.ss_type='{1}' and (n.sheet_status=2 or n.sheet_status=4) and (n.supcust_no = @supcust_no or @supcust_no='')
				                and n.new_date = (select max(new_date) new_date from t_item_rebate where  branch_no = @branch_no_in  and ss_type='{1}' and (sheet_status=2 or sheet_status=4)  and  new_date <= convert(varchar(10),getdate(),112)  and (supcust_no = @supcust_no or @supcust_no='') )
			                      order by item_no 
                                 end
                                  else if(@type{0} ='{1}') 
                                begin
                                  select n.sheet_no,n.changeday sheet_date,n.branch_no,n.changeday2 valid_date,m.item_no,m.base_qty n_base_qty,'' m_base_qty
                                  from t_item_stop n 
			                      inner join t_item_stopitem m on n.[sheet_no] = m.sheet_no and m.item_no = @item_no
			                      left join t_items p on p.item_no = m.item_no
			                      where n.branch_no = @branch_no and n.ss_type='{1}'  
			                      order by item_no 
                                 end
                            else if(@type{0} ='{1}') 
                            begin
                                 select h.sheet_no,h.exe_date sheet_date,h.branch_no,h.exe_date valid_date,d.item_no,'' m_base_qty,d.qty n_base_qty
                                 from t_item_promos h
                                 inner join t_item_promositem d on h.sheet_no = d.sheet_no and d.item_no = @item_no
                                 where  h.[status] = 2 and h.[exe_date] <= convert(varchar(10),getdate(),112) and h.[begin_date] >= convert(varchar(10),getdate(),112) and h.[end_date] <= convert(varchar(10),getdate(),112)
                                and h.[branch_no] = @branch_no 
                                 order by d.item_no 
                            end
                            else if(@type{0} ='{1}') 
                            begin
                                 select h.sheet_no,h.sheet_date,'' branch_no,'' valid_date,d.item_no,'' m_base_qty,d.qty ss_remark,0 n_base_qty
                                 from t_brh_transfer h
                                 inner join t_brh_transferitem d on h.sheet_no = d.sheet_no and d.item_no = @item_no
                                 where trSchema = '{1}' and sheet_status in (2,4)
                                 order by d.item_no 
                            end
                               ", pindex, typeName.Replace("'", "''"));
                }

                // The whole concatenated batch runs in one call, and each executed select adds a
                // table to the DataSet in the order of the types.
                TigerResult<DataSet> Result = DataService.ExecuteDataSet(dbHelper, sql, parms.ToArray());
                if (Result.Result)
                {
                    // Only the first table is checked, so rows in later tables do not prevent this
                    // failure. The failure keeps Data and reports ErrKey "0008" with the message
                    // "limit".
                    if (Result.Data.Tables.Count == 0 || Result.Data.Tables[0].Rows.Count == 0)
                    {
                        Result.Result = false;
                        Result.ErrKey = "0008";
                        Result.ErrMessage = "limit";
                    }

                    // Newtonsoft serializes a DataSet with table names as JSON property names, so
                    // the first table appears under "data".
                    if (Result.Data.Tables.Count > 0)
                    {
                        Result.Data.Tables[0].TableName = "data";
                    }
                }
                result = JsonConvert.SerializeObject(Result);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The caller receives a string-typed
                // TigerResult carrying the same message.
                Logs.Error("q_item_sheet_price_request：", ex.Message);
                result = JsonConvert.SerializeObject(new TigerResult<string>(false, "0008", ex.Message));
            }

            return result;
        }

        /// <summary>
        /// Returns the key that identifies this request.
        /// </summary>
        public string RequestName()
        {
            return "q_item_sheet_price";
        }
    }
}
