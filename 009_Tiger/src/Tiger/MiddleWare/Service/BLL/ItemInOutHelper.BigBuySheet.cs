/*
 * Loads item pictures and lookup lists from SQL Server, and saves a purchase sheet (one master row
 * plus its detail rows) under a newly generated sheet number. Each method opens its own connection
 * from SqlDbHelper.Global, and the methods share no state. GetItemImage reports problems in its
 * returned message object, while GetParameterInfo returns null on error. InsertCoBigBuySheet
 * advances the sheet counter and inserts every row inside one transaction, and commits only after
 * the last detail row is written. Exceptions in the last two methods are written to the event log
 * through GlobalHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Tiger.MiddleWare.DA;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        /// <summary>
        /// Returns the images of one item from SP_W82_Get_ItemImage. Only the first row returned is
        /// used. When there is no row, the result carries only a not-found message. When an
        /// exception occurs, State is false and the message holds the exception text.
        /// </summary>
        public static W82RetItemImageMsg GetItemImage(string itemNo)
        {
            W82RetItemImageMsg result = null;
            W82RetItemImageMsg item = null;
            try
            {
                using (IDbConnection conn = SqlDbHelper.Global.GetConnection())
                {
                    conn.Open();
                    using (IDataReader read = SqlDbHelper.Global.ExecuteReader(conn, "SP_W82_Get_ItemImage", new IDbDataParameter[] { new SqlParameter("@ItemNo", itemNo) }))
                    {
                        // The return inside the loop means any rows after the first are never
                        // read.
                        while (read.Read())
                        {
                            item = new W82RetItemImageMsg();

                            // Each of the four image columns is checked separately. ExistsImage
                            // becomes true if at least one of them is not NULL, and a NULL column
                            // leaves its image property unset.
                            if (!(read["Image1Value"] is DBNull))
                            {
                                item.Image1Value = read["Image1Value"] as byte[];
                                item.ExistsImage = true;
                            }

                            if (!(read["Image2Value"] is DBNull))
                            {
                                item.Image2Value = read["Image2Value"] as byte[];
                                item.ExistsImage = true;
                            }

                            if (!(read["Image3Value"] is DBNull))
                            {
                                item.Image3Value = read["Image3Value"] as byte[];
                                item.ExistsImage = true;
                            }

                            if (!(read["Image4Value"] is DBNull))
                            {
                                item.Image4Value = read["Image4Value"] as byte[];
                                item.ExistsImage = true;
                            }

                            // Convert.ToString turns a DBNull UpdateTime into an empty string.
                            item.UpdateTime = Convert.ToString(read["UpdateTime"]);

                            item.State = true;
                            item.Message = "";
                            result = item;
                            return result;
                        }
                    }

                }
                // This is reached only when the reader had no rows. State is not assigned here.
                item = new W82RetItemImageMsg
                {
                    Message = "无图片!"
                };
            }
            catch (Exception ex)
            {
                item = new W82RetItemImageMsg
                {
                    State = false,
                    Message = $"获取图片失败:{ex.Message}"
                };
            }

            result = item;
            return result;
        }

        /// <summary>
        /// Returns a code/name list for the given parameter type. Only type 3 (colours) has a
        /// query. Types 1, 2 and any other value skip the reader and return an empty array. An
        /// exception is logged and yields null, so callers must handle both empty and null.
        /// </summary>
        public static W82ParameterInfo[] GetParameterInfo(int type)
        {
            IDataReader read = null;
            W82ParameterInfo info = null;
            try
            {
                List<W82ParameterInfo> list = new List<W82ParameterInfo>();
                using (IDbConnection conn = SqlDbHelper.Global.GetConnection())
                {
                    conn.Open();
                    string queryText = "";
                    switch (type)
                    {
                        // Types 1 and 2 have an empty query, so the IsNullOrEmpty check below
                        // skips them.
                        case 1:
                            queryText = "";
                            break;
                        case 2:
                            queryText = "";
                            break;
                        // DISTINCT on the code and name pair keeps one entry per pair. A code that
                        // appears with two different names still gives two entries.
                        case 3: //颜色
                            queryText = "SELECT DISTINCT ColorCode ParameterNo,ColorName ParameterName FROM TS11COLOR";

                            break;
                        default:
                            queryText = null;
                            break;
                    }
                    if (!string.IsNullOrEmpty(queryText))
                    {
                        read = SqlDbHelper.Global.ExecuteReader(conn, queryText, new IDbDataParameter[0]);
                        while (read.Read())
                        {
                            info = new W82ParameterInfo();
                            // A NULL column leaves the matching property at its default instead of
                            // throwing.
                            if (!read.IsDBNull(0))
                            {
                                info.ParameterNo = Convert.ToString(read[0]);
                            }
                            if (!read.IsDBNull(1))
                            {
                                info.ParameterName = Convert.ToString(read[1]);
                            }
                            list.Add(info);
                        }
                    }
                    return list.ToArray();
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteEventLog("GetParameterInfo", "获取参数信息出错:" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Numbers and stores a purchase sheet. The numbering mode comes from
        /// SP_Get_Parameter_Value: "1" uses a single running counter, and any other value uses a
        /// counter kept per calendar day. The counter is read, incremented and written back in the
        /// same transaction as the inserts.
        /// </summary>
        public static W82RetMsg InsertCoBigBuySheet(W82CoBigBuySheet sheet)
        {
            W82RetMsg result = new W82RetMsg();
            IDbTransaction trans = null;
            List<SqlParameter> parameter = new List<SqlParameter>();
            try
            {
                using (IDbConnection conn = SqlDbHelper.Global.GetConnection())
                {
                    conn.Open();
                    int index = -1;
                    object parameterValue = null;
                    object sheetValue = null;
                    string sheetCode = null;
                    string sheetNo = null;
                    string sql = null;

                    trans = conn.BeginTransaction();

                    // A null scalar means the mode setting is missing, so the transaction is
                    // rolled back before anything is written.
                    parameterValue = SqlDbHelper.Global.ExecuteScalar(conn, trans, "SP_Get_Parameter_Value", null);
                    if (parameterValue == null)
                    {
                        result.State = false;
                        result.Msg = "参数值为空!";
                        trans.Rollback();
                        return result;
                    }

                    if (parameterValue.ToString() == "1")
                    {
                        sheetValue = SqlDbHelper.Global.ExecuteScalar(conn, trans, "SP_Get_Sheet_No", null);
                    }
                    else
                    {
                        // The day key is built into the command text as yyyyMMdd, so each day has
                        // its own counter.
                        sheetValue = SqlDbHelper.Global.ExecuteScalar(conn, trans, "SP_Get_Sheet_No_ByDate '" + DateTime.Now.ToString("yyyyMMdd") + "'", null);
                    }

                    // If the counter query returns nothing, index stays at -1, which marks the
                    // counter as missing.
                    if (sheetValue != null)
                    {
                        index = Convert.ToInt32(sheetValue.ToString());
                    }

                    // In single-counter mode a missing counter is an error. In daily mode a
                    // missing counter means the first sheet of the day, so a counter row is
                    // created first.
                    if (index == -1)
                    {
                        if (parameterValue.ToString() == "1")
                        {
                            result.State = false;
                            result.Msg = "单号不存在!";
                            trans.Rollback();
                            return result;
                        }
                        SqlDbHelper.Global.ExecuteNonQuery(conn, trans, "SP_Insert_Sheet_No", null);
                    }

                    // After the increment, a missing daily counter starts at 0 and an existing
                    // value n becomes n+1. That new value is stored back before the number is
                    // used.
                    index++;
                    if (parameterValue.ToString() == "1")
                    {
                        SqlDbHelper.Global.ExecuteNonQuery(conn, trans, "sp_Update_Sheet_No", new IDbDataParameter[] { new SqlParameter("@sheetno", index) });
                    }
                    else
                    {
                        SqlDbHelper.Global.ExecuteNonQuery(conn, trans, "sp_Update_Sheet_No_ByDate", new IDbDataParameter[] { new SqlParameter("@sheetno", index), new SqlParameter("@date", DateTime.Now.ToString("yyyyMMdd")) });
                    }

                    sheetValue = SqlDbHelper.Global.ExecuteScalar(conn, trans, "SP_Get_Sheet_Code", null);
                    if (sheetValue == null || string.IsNullOrEmpty(sheetValue.ToString()))
                    {
                        result.State = false;
                        result.Msg = "单号前缀为空!";
                        trans.Rollback();
                        return result;
                    }
                    sheetCode = Convert.ToString(sheetValue.ToString());
                    // The number is "21", then the prefix, then the two-digit year and month, then
                    // the index left-padded to four digits. For example, prefix "AB" with index 7
                    // gives "21AB" + yyMM + "0007". PadLeft does not truncate, so an index of
                    // 10000 or more produces five or more digits.
                    sheetNo = $"21{sheetCode}{DateTime.Now.ToString("yyMM")}{index.ToString().PadLeft(4, '0')}";

                    //insert master
                    W82CoBigBuySheetMaster master = sheet.SheetMaster;
                    // CheckSheetMaster writes its failure text directly into result.Msg through
                    // the ref argument.
                    result.State = CheckSheetMaster(master, ref result.Msg);
                    if (!result.State)
                    {
                        return result;
                    }
                    master.sheet_no = Convert.ToString(sheetNo);
                    // An empty salesman number is stored as a single space and an empty other3 as
                    // an empty string. New sheets always start unapproved.
                    master.saleman_no = string.IsNullOrEmpty(master.saleman_no) ? " " : Convert.ToString(master.saleman_no);
                    master.other3 = string.IsNullOrEmpty(master.other3) ? "" : Convert.ToString(master.other3);
                    master.approve_flag = false;
                    // GetInsertSql builds the INSERT text and fills the shared parameter list
                    // through ref.
                    sql = CreateSqlHelper.GetInsertSql(master, ref parameter);
                    SqlDbHelper.Global.ExecuteNonQuery(conn, trans, sql, parameter.ToArray());
                    // Clearing the list keeps the master's parameters from being sent again with
                    // the first detail insert.
                    parameter.Clear();

                    //insert detail
                    for (int i = 0; i < sheet.SheetDetails.Count(); i++)
                    {
                        // Details are validated one at a time, so details before a failing one
                        // have already been inserted in the open transaction.
                        result.State = CheckSheetDetail(sheet.SheetDetails[i], ref result.Msg);
                        if (!result.State)
                        {
                            return result;
                        }
                        // Every detail is stamped with the generated number so that it links to
                        // the master row.
                        sheet.SheetDetails[i].sheet_no = Convert.ToString(sheetNo);
                        sql = CreateSqlHelper.GetInsertSql(sheet.SheetDetails[i], ref parameter);
                        SqlDbHelper.Global.ExecuteNonQuery(conn, trans, sql, parameter.ToArray());
                        parameter.Clear();
                    }

                    result.State = true;
                    result.Msg = "提交成功!";
                    // The counter update, the master row and all detail rows become visible
                    // together at this commit.
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteEventLog("InsertCoBigBuySheet", "提交小类进货单出错:" + ex.ToString());

                result.State = false;
                result.Msg = "同步进货单数据时出错:" + ex.ToString();
                // trans is still null if the failure happened before BeginTransaction, for example
                // while opening the connection.
                if (trans != null)
                {
                    trans.Rollback();
                }
            }
            return result;
        }
    }
}
