/*
 * Moves sales data between callers and the U3001 database. It exports every Crm_Account row to a
 * text file, stores uploaded sale-flow rows without duplicating them, reads back the lines of one
 * flow number, and checks a measured item weight against a running reference weight. Each public
 * method gets its own connection or transaction from GlobalHelper._Global and catches every
 * exception. It either logs the exception or puts it in Msg, and returns a W82RetMsg whose State
 * and Msg carry the outcome. Database writes stay uncommitted unless every step before Commit
 * succeeds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using Tiger.Global;
using Tiger.NewHandler;
using System.Collections.Generic;
using System.IO;



namespace Tiger.MiddleWare.Service.BLL
{
   public partial class ItemInOutHelper
    {
        /// <summary>
        /// Writes one text line per Crm_Account row to the file at DataPath, trimming each field
        /// and following it with a comma, and leaving a null field empty; the row (7, NULL, " Li ")
        /// becomes "7,,Li,". Any failure is logged under GetAccountInfo and is not rethrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GetVipAccountInfo()
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                using (IDbConnection oconn = GlobalHelper._Global.GetConnection())
                {

                    oconn.OpenConnection();

                    IDataReader idr = GlobalHelper._Global.ExecuteReader(oconn, "Select * from [U3001].[dbo].[Crm_Account]", null);
                    string s = "";
                    int i = 0;
                    // FileMode.Truncate requires the file to exist already; its old content is
                    // cleared before the new export is written.
                    fs = new FileStream(DataPath, FileMode.Truncate);
                    sw = new StreamWriter(fs);
                    while (idr.Read())
                    {
                        s = "";
                        // i lives outside the loop, so each row starts at field 0 only because of
                        // the reset below; without that reset every row after the first would
                        // produce an empty line.
                        for (; i < idr.FieldCount; i++)
                        {
                            if (idr.IsDBNull(i))
                            {
                                s = s + ",";
                            }
                            else
                            {
                                s = s + idr.GetValue(i).ToString().Trim() + ",";
                            }
                        }
                        sw.WriteLine(s);
                        i = 0;
                    }
                    // Flush pushes the buffered text into the file stream before the writer and
                    // stream are closed.
                    sw.Flush();
                    sw.Close();
                    fs.Close();
                    fs.Dispose();
                    idr.Close();

                }


            }
            catch (Exception ex)
            {
                GlobalHelper._Global.LogApp("Error", "GetAccountInfo" + ex.ToString());
            }
        }
        /// <summary>
        /// 上传商家一小时流水
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg UpLoadMerchantSalePayflow(W82ShopsSaleflow[] flows)
        {
            // Stores each uploaded flow in Shops_Saleflow inside one transaction and reports the
            // result through retmsg.
            W82RetMsg retmsg = new W82RetMsg();
            IDbTransaction tran = null;
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetConnection())
                {
                    conn.OpenConnection();
                    tran = conn.BeginTransaction();
                    W82ShopsSaleflow[] vsaleflow = flows;

                    #region 上传流水信息
                    for (int i = 0; i < vsaleflow.Length; i++)
                    {

                        W82ShopsSaleflow flow = vsaleflow[i];
                        // The first flow missing any of these five fields ends the call with State
                        // false before Commit, so this method does not commit rows it inserted
                        // earlier in the same call.
                        if (string.IsNullOrEmpty(flow.flow_no) || string.IsNullOrEmpty(flow.branch_no)
                            || string.IsNullOrEmpty(flow.sale_way) || string.IsNullOrEmpty(flow.oper_date)
                            || string.IsNullOrEmpty(flow.counter_no))
                        {
                            retmsg.Msg = "参数非法";
                            retmsg.State = false;
                            return retmsg;
                        }
                        // A flow whose branch, item, flow number, date and counter all match an
                        // existing row counts as already uploaded, so sending a batch twice
                        // inserts each flow once. Because the lookup runs on the same transaction,
                        // a repeat within one batch is also skipped.
                        object id = GlobalHelper._Global.ExecuteScalar(tran, "SELECT [id] FROM [U3001].[dbo].[Shops_Saleflow] where [branch_no]=@branch_no and [item_no]=@item_no and [flow_no]=@flow_no and [oper_date]=@oper_date and [counter_no]=@counter_no",
                        new SqlParameter("@branch_no", flow.branch_no.Trim()), new SqlParameter("@item_no", flow.item_no.Trim()), new SqlParameter("@flow_no", flow.flow_no.ToString())
                        , new SqlParameter("@oper_date", flow.oper_date), new SqlParameter("@counter_no", flow.counter_no.Trim()));
                        // A null scalar means no match, and an empty result is treated the same
                        // way.
                        if (id == null || string.IsNullOrEmpty(id.ToString()))
                        {
                            List<SqlParameter> vparam = new List<SqlParameter>();
                            // GetInsertSql completes the statement after the opening parenthesis
                            // from flow and fills vparam with the matching parameters.
                            string sql = @"INSERT INTO [U3001].[dbo].[Shops_Saleflow]
           (" + CreateSqlHelper.GetInsertSql(flow, ref vparam);
                            GlobalHelper._Global.ExecuteNonQuery(tran, sql, vparam.ToArray());
                        }

                    }

                    #endregion
                    GlobalHelper._Global.ExecuteNonQuery(tran, "", null);
                    // Commit is reached only after every flow passed validation and every insert
                    // succeeded. Any exception goes to the catch, which returns State false
                    // without committing.
                    tran.Commit();
                    retmsg.State = true;
                    retmsg.Msg = "上传完成";
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.LogApp("Error", "Error:" + ex.ToString());
                retmsg.State = false;
                retmsg.Msg = "调用服务器端上传商家一小时流水出错";
            }

            return retmsg;

        }

        /// <summary>
        /// 获取单号流水
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg GetSaleFlowOfFlowNo(out W82ItemSaleFlow[] saleflows, string FlowNo)
        {
            // Returns through saleflows every Shops_Saleflow line with the given flow number. No
            // match gives an empty array with State true.
            List<W82ItemSaleFlow> L = new List<W82ItemSaleFlow>();
            W82RetMsg retmsg = new W82RetMsg();
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetConnection())
                {
                    conn.OpenConnection();
                    IDataReader dr = GlobalHelper._Global.ExecuteReader(conn, @"select [flow_no],[item_no],[sale_price],[sale_qty],[sale_amount] from  [U3001].dbo.[Shops_Saleflow] where [flow_no]=@flow_no",
                        new SqlParameter("@flow_no", FlowNo));
                    while (dr.Read())
                    {
                        W82ItemSaleFlow ssf = new W82ItemSaleFlow();
                        // Values are read by ordinal in the order of the SELECT list, so changing
                        // that list means changing these indexes. A NULL in any of these columns
                        // throws, and the catch then returns saleflows as null.
                        ssf.FlowNo= dr.GetString(0);
                        ssf.SalePrice = dr.GetDecimal(2);
                        ssf.SaleQty = dr.GetDecimal(3);
                        ssf.SaleAmount = dr.GetDecimal(4);
                        ssf.ItemNo = dr.GetString(1);
                        L.Add(ssf);

                    }
                    dr.Close();
                }
          
                saleflows = L.ToArray();
                retmsg.State = true;
                return retmsg;

              
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.LogApp("Error", "Error--" + ex.ToString());
                saleflows = null;
                retmsg.State = false;
                retmsg.Msg = "调用服务器端获取单号流水出错!";
                return retmsg;
            }
        }

        /// <summary>
        /// 检查商品重量误差
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg CheckItemWeight(string itemNo, decimal weight, string[] parameters)
        {
            // Compares a measured weight with the item's stored reference weight. When it is
            // within tolerance, the method records the measurement and replaces the reference with
            // the average of the recorded weights.
            W82RetMsg retmsg = new W82RetMsg();
            IDbTransaction trans = null;
            IDbConnection transConn = null;
            try
            {
                trans = GlobalHelper._Global.BeginTransaction();
                transConn = trans.Connection;
                //当前设置的公差
                decimal currtolerance = decimal.Parse(GlobalHelper._Global.GetLicenseInfo("9003", "0"));
                decimal checkweight = weight;

               
                //获取当前应该参考的重量
                object ctrlweight = GlobalHelper._Global.ExecuteScalar(ControlConstant.ITEM_CHECKWEIGHT_SQL
                                                            , new SqlParameter("@item_no", itemNo), new SqlParameter("@method", "reference_weight"));
                // With no stored reference, the measured weight becomes its own reference, so the
                // deviation below is zero.
                if (ctrlweight != null)
                {
                    checkweight = decimal.Parse(ctrlweight.ToString());
                }
                //判断当误差值大于设置值 
                if ((Math.Abs(checkweight - weight) / checkweight * 100) >= currtolerance)
                {
                    retmsg.State = false;
                    retmsg.Msg = "商品重量误差太大,不能过账。";
                    return retmsg;
                }


                string sqlcmd = ControlConstant.ITEM_CHECKWEIGHT_UPDATE;
                  
                ////插入记录
               GlobalHelper._Global.ExecuteNonQuery(trans, sqlcmd
                                                           , new SqlParameter("@item_no", itemNo), new SqlParameter("@weight", weight));

                //计算平均值
                sqlcmd = ControlConstant.ITEM_CHECKWEIGHT_QUERY;
                // Running on the same transaction lets this query see what the statement above
                // just wrote.
                object objval = GlobalHelper._Global.ExecuteDataSet(trans, sqlcmd
                                                                , new SqlParameter("@item_no", itemNo));
                   
                decimal val = 0m;
                int cnt = 0;
                var itr = ((DataSet)objval).Tables[0].Rows.GetEnumerator();
                while (itr.MoveNext())
                {
                    DataRow dr = (DataRow)itr.Current;
                    val += decimal.Parse(dr["weight"].ToString());
                    cnt++;
                }

                // Stored weights 500 and 520 give a new reference of 1020 / 2 = 510. With no rows,
                // the measured weight is kept.
                checkweight = cnt == 0 ? weight : val / cnt;
                //更新参考值
                sqlcmd = ControlConstant.ITEM_CHECKWEIGHT_UPDREFW;
                GlobalHelper._Global.ExecuteNonQuery(trans, sqlcmd
              , new SqlParameter("@item_no", itemNo), new SqlParameter("@method", "reference_weight")
              , new SqlParameter("@value", checkweight.ToString()));
                

                trans.Commit();
                retmsg.State = true;
                retmsg.Msg = "操作完成。";
            }
            catch (Exception ex)
            {
                // The exception text goes back to the caller in Msg rather than to the application
                // log.
                retmsg.Msg = "更新出错" + ex.ToString();
            }
            finally
            {
                // Disposing the transaction without Commit leaves the writes above uncommitted,
                // and the connection taken from it is disposed too.
                if (trans != null)
                {
                    trans.Dispose();
                }
                if (transConn != null)
                {
                    transConn.Dispose();
                }
            }
            return retmsg;
        }

    }
 }
