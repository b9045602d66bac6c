/*
 * Inserts a VIP card row and reads sale sheets with their detail lines, using SQL text that
 * CreateSqlHelper builds from model objects and runs through the shared
 * GlobalHelper._Global.SqlHelper. The insert sends one batch: it declares a card id, runs the
 * generated insert, captures scope_identity(), and for the listed product types renames the
 * password parameter and appends an update that derives emb_card_no. The two readers run the same
 * master and detail queries on one open connection, optionally limited to a sheet_date range. They
 * group detail rows under each master by sheet_no and serialize the list: one returns UTF-8 bytes,
 * optionally compressed, and the other returns the serialized string. Exceptions are logged and
 * returned as a W82RetMsg whose State is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using Tiger.MiddleWare.Models;
using Tiger.Global;
using Tiger.Utility;
using Product = Tiger.Utility.Product;
using Tiger.MobileReport.ClientModels;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// Elementary服务帮助类
    /// </summary>
    internal partial class ElementaryHelper
    {

        #region 客户会员卡信息操作

        /// <summary>
        /// 新增VIP信息
        /// </summary>
        /// <param name="vipInfo">VIP信息</param>
        /// <returns>业务处理信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg TYInsertIntoVipCardInfo(W82PublicVipInfo vipInfo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            List<SqlParameter> objSqlParameters = new List<SqlParameter>();
            // The batch declares @_card_id and then assigns it from scope_identity() right after
            // the generated insert, so later statements in the same batch can use the new row's
            // identity. GetInsertSql fills objSqlParameters through ref with the parameters that
            // its insert text uses.
            string sqlStr = " declare @_card_id int " +
                            CreateSqlHelper.GetInsertSql(vipInfo, ref objSqlParameters) +
                            " select @_card_id=scope_identity()";
            try
            {
                // The product type comes from the configured ProductName, and the switch below
                // decides which rewrites are applied to the batch.
                Product.ProductType productType = GetProductType(GlobalHelper._Global._MiddleWareArgs.ProductName);
                switch (productType)
                {
                    case Product.ProductType.c2bpos:
                    case Product.ProductType.landpos:
                    case Product.ProductType.tigerpos:
                    case Product.ProductType.tigermsg:
                    case Product.ProductType.tigermobil:
                    case Product.ProductType.hotspring:
                    case Product.ProductType.tigercloud:
                    case Product.ProductType.tigermall:
                        // The prefix goes in front of the whole batch, including the declare, so
                        // row-count messages from both the insert and the later update are
                        // suppressed.
                        sqlStr = " set nocount on" + sqlStr;
                        // The rename is plain text replacement in the SQL. The matching
                        // SqlParameter is renamed below so that the parameter name still matches
                        // the text.
                        sqlStr = sqlStr.Replace("@psd", "@emb_psd");
                        // Where is lazy and is only evaluated by Count(). First then renames just
                        // the first parameter named @psd.
                        var objParms = objSqlParameters.Where(delegate(SqlParameter um) { return um.ParameterName == "@psd"; });
                        if (objParms != null && objParms.Count() > 0)
                        {
                            objSqlParameters.First(delegate(SqlParameter um) { return um.ParameterName == "@psd"; }).ParameterName = "@emb_psd";
                        }
                        // Appended after the identity capture: fn_GetCardId combines the caller's
                        // card_id with the new identity, and the result is written to emb_card_no
                        // on the row whose card_id equals that identity.
                        sqlStr += " update tm.t_Emember set emb_card_no=dbo.fn_GetCardId(@_vip_card_id, @_card_id) where card_id=@_card_id";
                        // A null card_id is sent as DBNull.Value, because a SqlParameter whose
                        // Value is null counts as not supplied. The cast to object lets ?? mix the
                        // two types.
                        objSqlParameters.Add(new SqlParameter("@_vip_card_id", (object)vipInfo.card_id ?? DBNull.Value));
                        break;
                    default:
                        retMsg.State = false;
                        retMsg.Msg = "不支持该产品类型";
                        break;
                }
                // The whole batch goes in one ExecuteNonQuery call, so scope_identity() refers to
                // the insert in the same scope.
                GlobalHelper._Global.SqlHelper.ExecuteNonQuery(sqlStr, objSqlParameters.ToArray());
                retMsg.State = true;
                retMsg.Msg = "新增VIP信息成功";
            }
            catch (Exception x)
            {
                // The full exception text is both logged and returned in Msg.
                GlobalHelper._Global.WriteExceptionLog("ElementaryHelper", "Exception:" + x.ToString());
                retMsg.State = false;
                retMsg.Msg = "Exception:" + x.ToString();
            }
            return retMsg;
        }
        #endregion

        #region 客户购物信息操作

        /// <summary>
        /// 获取客户购物信息（基于销售单主表）
        /// </summary>
        /// <param name="data">客户购物信息集</param>
        /// <param name="isCompress">是否压缩</param>
        /// <param name="startDate">起始时间</param>
        /// <param name="endDate">截止时间</param>
        /// <returns>业务处理信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg GetBaseSaleSheetByOne(out byte[] data, bool isCompress, object startDate, object endDate)
        {
            W82RetMsg retMsg = new W82RetMsg();
            List<W82CoSaleSheet> retList = new List<W82CoSaleSheet>();
            List<SqlParameter> objSqlParameters;
            try
            {
                objSqlParameters = new List<SqlParameter>();
                // GetAttributeSql builds a select from W82CoSaleSheetMaster's attributes. An empty
                // result means the mode is unsupported and returns code 1003 with a null data. The
                // parameter list is reused for the detail select but is not passed to either
                // query.
                string masterSql = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetMaster(), SqlType.Select, ref objSqlParameters);
                if (string.IsNullOrEmpty(masterSql))
                {
                    data = null;
                    retMsg.State = false;
                    retMsg.Msg = "1003^不支持该模式";
                    return retMsg;
                }
                string condition = "";
                SqlParameter[] masterParameters = null;
                SqlParameter[] detailParameters = null;
                // The date filter is used only when both bounds convert to non-empty strings.
                // Convert.ToString(null) returns an empty string, so passing only startDate leaves
                // both queries unfiltered.
                if (!string.IsNullOrEmpty(Convert.ToString(startDate)) && !string.IsNullOrEmpty(Convert.ToString(endDate)))
                {
                    condition = " and sm.sheet_date between @startDate and @endDate";
                    // Master and detail get separate arrays because one SqlParameter cannot belong
                    // to two SqlParameterCollections at the same time.
                    masterParameters = new SqlParameter[] { new SqlParameter("@startDate", startDate), new SqlParameter("@endDate", endDate) };
                    detailParameters = new SqlParameter[] { new SqlParameter("@startDate", startDate), new SqlParameter("@endDate", endDate) };
                }
                // The condition starts with "and" and uses the alias sm, so it depends on the
                // generated master select already having a where clause over that alias.
                masterSql += condition;
                string detailSql = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetDetail(), SqlType.Select, ref objSqlParameters);
                // The same condition is placed inside the derived table t, so detail lines follow
                // the master date range. The query keeps lines with gift_flag N or p and in_out
                // out whose sheet has count_flag 1 and a non-empty vip_no. It keeps only the
                // master row with the latest sheet_date per sheet_no. Ordering by inv_no and
                // outdid sets the order in which Select returns each sheet's lines.
                detailSql += string.Format(@" inner join (select sheet_no,sheet_date from W82Co.SaleSheetMaster sm where sm.count_flag = 1 and sm.vip_no <> '' {0} ) t on sd.sheet_no = t.sheet_no
                                            where sd.count_flag = 1 and sd.vip_no <> '' and (a.gift_flag = 'N' or a.gift_flag='p') and a.in_out = 'out' and t.sheet_date = (select max(sheet_date) from W82Co.SaleSheetMaster d with(nolock) where d.sheet_no = t.sheet_no) order by a.inv_no,a.outdid", condition);
                // Both queries share this one connection, and the using block disposes it on every
                // path, including return and exception.
                using (IDbConnection conn = GlobalHelper._Global.SqlHelper.CreateConnection())
                {
                    conn.Open();
                    DataSet masterDs = GlobalHelper._Global.SqlHelper.ExecuteDataset(conn, masterSql, masterParameters);
                    DataSet detailDs = GlobalHelper._Global.SqlHelper.ExecuteDataset(conn, detailSql, detailParameters);
                    // If either result set is empty, retList stays empty, and the empty list is
                    // still serialized below.
                    if (masterDs != null && masterDs.Tables.Count > 0 && masterDs.Tables[0].Rows.Count > 0)
                    {
                        if (detailDs != null && detailDs.Tables.Count > 0 && detailDs.Tables[0].Rows.Count > 0)
                        {
                            W82CoSaleSheet item = new W82CoSaleSheet();
                            foreach (DataRow dr in masterDs.Tables[0].Rows)
                            {
                                item = new W82CoSaleSheet();
                                W82CoSaleSheetMaster objMaster = new W82CoSaleSheetMaster();
                                objMaster = (W82CoSaleSheetMaster)FillDataReader(objMaster, dr);
                                // A master row with an empty sheet_no ends the loop. Items already
                                // added to retList are kept.
                                if (string.IsNullOrEmpty(objMaster.sheet_no))
                                {
                                    retMsg.State = false;
                                    retMsg.Msg = "1003^SaleSheetMaster.sheet_no is null";
                                    break;
                                }
                                item.Master = objMaster;
                                List<W82CoSaleSheetDetail> Details = new List<W82CoSaleSheetDetail>();
                                // DataTable.Select picks this master's lines from the detail set.
                                // For example, with masters A and B and detail rows A, A, C, A
                                // gets two details, B gets an empty array, and C is never
                                // attached.
                                DataRow[] detailDrs = detailDs.Tables[0].Select("sheet_no='" + objMaster.sheet_no + "'");
                                W82CoSaleSheetDetail objDetail;
                                for (int i = 0; i < detailDrs.Length; i++)
                                {
                                    DataRow drDetail = detailDrs[i];
                                    objDetail = new W82CoSaleSheetDetail();
                                    objDetail = (W82CoSaleSheetDetail)FillDataReader(objDetail, drDetail);
                                    // A detail with an empty sheet_no sets the message but is
                                    // still added to the list.
                                    if (string.IsNullOrEmpty(objDetail.sheet_no))
                                    {
                                        retMsg.State = false;
                                        retMsg.Msg = "1003^SaleSheetMaster.sheet_no is null";
                                    }
                                    Details.Add(objDetail);
                                }
                                item.Details = Details.ToArray();
                                retList.Add(item);
                            }
                        }
                    }
                    if (isCompress)
                    {
                        // Serializer output is encoded as UTF-8 before compression, so callers
                        // must decompress first and then decode UTF-8 before deserializing.
                        data = Compress(Encoding.UTF8.GetBytes(Serializer(retList)), System.IO.Compression.CompressionMode.Compress);
                    }
                    else
                    {
                        data = Encoding.UTF8.GetBytes(Serializer(retList));
                    }
                    retMsg.State = true;
                    return retMsg;
                }
            }
            catch (Exception x)
            {
                GlobalHelper._Global.WriteExceptionLog("ElementaryHelper", "Exception:" + x.ToString());
                data = null;
                retMsg.Msg = "1003^Exception,请联系技术人员";
                retMsg.State = false;
                return retMsg;
            }
        }

        /// <summary>
        /// 获取客户购物信息（基于销售明细表）
        /// </summary>
        /// <param name="data">客户购物信息集</param>
        /// <param name="startDate">起始时间</param>
        /// <param name="endDate">截止时间</param>
        /// <returns>业务处理信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg GetBaseSaleSheetByTwo(out string data, object startDate, object endDate)
        {
            // Runs the same queries and grouping as GetBaseSaleSheetByOne but returns the
            // serialized text itself, with no encoding or compression step.
            W82RetMsg retMsg = new W82RetMsg();
            List<W82CoSaleSheet> retList = new List<W82CoSaleSheet>();
            List<SqlParameter> objSqlParameters;
            try
            {
                objSqlParameters = new List<SqlParameter>();
                string masterSql = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetMaster(), SqlType.Select, ref objSqlParameters);
                if (string.IsNullOrEmpty(masterSql))
                {
                    data = null;
                    retMsg.State = false;
                    retMsg.Msg = "1003^不支持该模式";
                    return retMsg;
                }
                string condition = "";
                SqlParameter[] masterParameters = null;
                SqlParameter[] detailParameters = null;
                // The filter applies only when both bounds are non-empty after Convert.ToString.
                // Otherwise both parameter arrays stay null and both queries read every qualifying
                // sheet.
                if (!string.IsNullOrEmpty(Convert.ToString(startDate)) && !string.IsNullOrEmpty(Convert.ToString(endDate)))
                {
                    condition = " and sm.sheet_date between @startDate and @endDate";
                    masterParameters = new SqlParameter[] { new SqlParameter("@startDate", startDate), new SqlParameter("@endDate", endDate) };
                    detailParameters = new SqlParameter[] { new SqlParameter("@startDate", startDate), new SqlParameter("@endDate", endDate) };
                }
                masterSql += condition;
                string detailSql = CreateSqlHelper.GetAttributeSql(new W82CoSaleSheetDetail(), SqlType.Select, ref objSqlParameters);
                // This is the same detail join as in GetBaseSaleSheetByOne. The derived table t
                // repeats the date condition, and the max(sheet_date) subquery keeps only the
                // latest master row per sheet_no.
                detailSql += string.Format(@" inner join (select sheet_no,sheet_date from W82Co.SaleSheetMaster sm where  sm.count_flag = 1 and sm.vip_no <> '' {0} ) t on sd.sheet_no = t.sheet_no
                                            where sd.count_flag = 1 and sd.vip_no <> '' and (a.gift_flag = 'N' or a.gift_flag='p') and a.in_out = 'out' and t.sheet_date = (select max(sheet_date) from W82Co.SaleSheetMaster d with(nolock) where d.sheet_no = t.sheet_no) order by a.inv_no,a.outdid", condition);
                using (IDbConnection conn = GlobalHelper._Global.SqlHelper.CreateConnection())
                {
                    conn.Open();
                    // The master query runs first, but both results are held in memory before any
                    // grouping starts.
                    DataSet masterDs = GlobalHelper._Global.SqlHelper.ExecuteDataset(conn, masterSql, masterParameters);
                    DataSet detailDs = GlobalHelper._Global.SqlHelper.ExecuteDataset(conn, detailSql, detailParameters);
                    if (masterDs != null && masterDs.Tables.Count > 0 && masterDs.Tables[0].Rows.Count > 0)
                    {
                        if (detailDs != null && detailDs.Tables.Count > 0 && detailDs.Tables[0].Rows.Count > 0)
                        {
                            W82CoSaleSheet item = new W82CoSaleSheet();
                            foreach (DataRow dr in masterDs.Tables[0].Rows)
                            {
                                item = new W82CoSaleSheet();
                                W82CoSaleSheetMaster objMaster = new W82CoSaleSheetMaster();
                                objMaster = (W82CoSaleSheetMaster)FillDataReader(objMaster, dr);
                                if (string.IsNullOrEmpty(objMaster.sheet_no))
                                {
                                    retMsg.State = false;
                                    retMsg.Msg = "1003^SaleSheetMaster.sheet_no is null";
                                    break;
                                }
                                item.Master = objMaster;
                                List<W82CoSaleSheetDetail> Details = new List<W82CoSaleSheetDetail>();
                                // Each master's lines are chosen by matching sheet_no, so masters
                                // without lines get an empty Details array.
                                DataRow[] detailDrs = detailDs.Tables[0].Select("sheet_no='" + objMaster.sheet_no + "'");
                                W82CoSaleSheetDetail objDetail;
                                for (int i = 0; i < detailDrs.Length; i++)
                                {
                                    DataRow drDetail = detailDrs[i];
                                    objDetail = new W82CoSaleSheetDetail();
                                    objDetail = (W82CoSaleSheetDetail)FillDataReader(objDetail, drDetail);
                                    if (string.IsNullOrEmpty(objDetail.sheet_no))
                                    {
                                        retMsg.State = false;
                                        retMsg.Msg = "1003^SaleSheetMaster.sheet_no is null";
                                    }
                                    Details.Add(objDetail);
                                }
                                item.Details = Details.ToArray();
                                retList.Add(item);
                            }
                        }
                    }
                    // An empty retList still yields serialized output rather than null, and State
                    // is set to true.
                    data = Serializer(retList);
                    retMsg.State = true;
                    return retMsg;
                }
            }
            catch (Exception x)
            {
                // On any exception, data is null and the caller receives only the generic 1003
                // message. The details go to the log.
                GlobalHelper._Global.WriteExceptionLog("ElementaryHelper", "Exception:" + x.ToString());
                data = null;
                retMsg.Msg = "1003^Exception,请联系技术人员";
                retMsg.State = false;
                return retMsg;
            }
        }

        #endregion
    }
}
