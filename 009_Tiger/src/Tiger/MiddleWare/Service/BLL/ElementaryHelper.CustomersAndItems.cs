/*
 * Reads, deletes and updates rows of a customer table and an item table, returning a W82RetMsg
 * whose State and Msg report the outcome. Each read method opens a connection, selects every row
 * (or only those created up to a cutoff), maps each row to a model object with
 * Serialize.ReadByType, then serializes the list into bytes, optionally compressed. Delete methods
 * run one parameterized DELETE by key. Update methods build a SET clause from a list of property
 * names, reading each value from the model object by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;

using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.Data;
using Tiger.MiddleWare.Service.DBUtility;
using System.IO.Compression;

namespace Tiger.MiddleWare.Service.BLL
{
    partial class ElementaryHelper
    {
        #region 客戶檔

        #region 获取全部客户档记录
        /// <summary>
        /// 获取全部客户档记录(传给pda,带时间限制)
        /// </summary>
        public static W82RetMsg TYGetAllCustInfo(out byte[] data, bool isCompress, object endDate)
        {
            // Starts from the type's default; every path below fills State and Msg before
            // returning.
            W82RetMsg result = default(W82RetMsg);
            List<W82CustInfo> list;
            try
            {
                list = new List<W82CustInfo>();
                // The using block disposes the connection when the block exits, including when an
                // exception propagates to the catch.
                using (IDbConnection conn = DbHelperSQL.CreateConnection(GlobalHelper._Global))
                {
                    DbHelperSQL.EncryptConnectionString(conn);
                    string sql = "SELECT CustNo, SupNo, Name, Remark, DateTime1, Status, SalesNo, PriceLevel, CreateUserNo, CreateDate, SystemId FROM TyCustInfo";
                    SqlParameter prm1 = null;
                    // A null endDate means no filter, so every row is returned; otherwise the
                    // cutoff is inclusive, e.g. a row created exactly at endDate is kept.
                    if (endDate != null)
                    {
                        sql += " WHERE CreateDate<=@endDate";
                        prm1 = new SqlParameter("@endDate", endDate);
                    }
                    // The parameter array is passed as null when there is no cutoff, matching the
                    // SQL that then has no @endDate placeholder.
                    IDataReader rs = DbHelperSQL.ExecuteReader(GlobalHelper._Global, conn, sql, prm1 != null ? new SqlParameter[] { prm1 } : null);
                    while (rs.Read())
                    {
                        W82CustInfo customer = new W82CustInfo();
                        // The new instance only supplies the target type; ReadByType returns the
                        // object that replaces it.
                        customer = (W82CustInfo)Serialize.ReadByType(rs, customer.GetType());                        
                        list.Add(customer);
                    }
                    rs.Close();
                }

                // The caller has to know which form it asked for, because compressed and plain
                // bytes are returned through the same out parameter.
                if (isCompress)
                {
                    //使用Zip壓縮
                    data = Compressoin.Compress(Serialize.WriteByObj(list), CompressionMode.Compress); 
                }
                else
                {
                    data = Serialize.WriteByObj(list);                              
                }

                // State becomes true only after all rows were read and data was assigned.
                result.State = true;
            }
            catch (Exception)
            {
                // The out parameter must be assigned on every path, so a failure yields null plus
                // a generic message; the exception text is not included here.
                data = null;
                result.Msg = "操作数据读取错误，请与管理员联系";
                result.State = false;
            }
            return result;
        }
        #endregion

        #region 删除客户记录(客户编号)
        /// <summary>
        /// 删除客户记录(客户编号)
        /// </summary>
        public static W82RetMsg TYDeleteCustInfo(object custNo)
        {
            W82RetMsg result = default(W82RetMsg);
            // A null key is rejected before any database call.
            if (custNo == null)
            {
                result.Msg = "参数错误";
                result.State = false;
                return result;
            }
            else try
                {
                    // The result of ExecuteSql is not inspected, so a CustNo that matches no row
                    // still reports State true.
                    DbHelperSQL.ExecuteSql(GlobalHelper._Global, "DELETE FROM TyCustInfo WHERE (CustNo = @CustNo)",
                        new SqlParameter[] { new SqlParameter("@CustNo", custNo) });
                    {
                        result.State = true;
                        result.Msg = "";
                        return result;
                    }
                }
                catch (Exception)
                {
                    // The message ends with a colon but no exception detail is appended.
                    result.Msg = "操作数据读取错误，请与管理员联系:";
                    result.State = false;
                    return result;
                }

        }
        #endregion

        #region 更新客户档
        /// <summary>
        /// editColumns holds names of W82CustInfo properties that are also used verbatim as column
        /// and parameter names; only those columns are changed.
        /// </summary>
        public static W82RetMsg TYUpdateCustInfo(object custNo, object editColumns, W82CustInfo newSupInfo)
        {
            W82RetMsg result = default(W82RetMsg);
            String strSql = "UPDATE TyCustInfo SET ";
            // An empty column list is refused because the SET clause would otherwise be empty.
            if (custNo == null || editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0) { result.State = false; result.Msg = "参数错误"; return result; }

            
            var type = newSupInfo.GetType();

           
            List<SqlParameter> prms = new List<SqlParameter>();
            // The value must be a string array itself, not just any string sequence, for this
            // cast.
            string[] cols = (String[])editColumns;
            for (int i = 0; i < cols.Length; i++)
            {
                
                var colName = cols[i];
                // The property is looked up by the name exactly as given, while the SQL below uses
                // the trimmed name.
                var propInfo= type.GetProperty(colName);
                var colValue = propInfo.GetValue(newSupInfo,null);
                // For cols {"Name","Status"} the statement becomes "UPDATE TyCustInfo SET  Name =
                // @Name, Status = @Status WHERE CustNo=@CustNo;".
                strSql += (i > 0 ? "," : "") + " " + colName.Trim() + " = @" + colName.Trim();
                // Boolean properties are sent as the strings "1" or "0", going through ToString
                // and Convert.ToBoolean.
                if (propInfo.PropertyType == typeof(bool))
                {
                    prms.Add(new SqlParameter("@" + colName.Trim(), Convert.ToBoolean(colValue.ToString()) ? "1" : "0"));
                }
                else
                {
                    // All other values are sent as trimmed strings, with null turned into an empty
                    // string, leaving conversion to the column type to the database.
                    prms.Add(new SqlParameter("@" + colName.Trim(), colValue == null ? "" : colValue.ToString().Trim()));
                }
            }
            strSql += " WHERE CustNo=@CustNo;";
            // The key parameter is added after all column parameters; its name must not collide
            // with an edited column named CustNo.
            prms.Add(new SqlParameter("@CustNo", custNo));            
            try
            {
                DbHelperSQL.ExecuteSql(GlobalHelper._Global, strSql, prms.ToArray());
                result.State = true;
                result.Msg = "更新成功";
            }
            catch (Exception e)
            {
                result.State = false;
                // Unlike the read and customer delete methods, update failures append the full
                // exception text to the message.
                result.Msg = "操作数据读取错误，请与管理员联系" + e.ToString();
            }
            return result;
        }
        #endregion
        #endregion

        #region 商品檔

        #region 获取全部商品档记录
        /// <summary>
        /// 获取全部商品档记录(传给pda,带时间限制)
        /// </summary>
        public static W82RetMsg TYGetAllItemInfo(out byte[] data, bool isCompress, object endDate)
        {
            // Same flow as the customer read, over the item table with its longer column list.
            W82RetMsg result = default(W82RetMsg);
            List<W82ItemInfo> list;
            try
            {
                list = new List<W82ItemInfo>();
                using (IDbConnection conn = DbHelperSQL.CreateConnection(GlobalHelper._Global))
                {
                    DbHelperSQL.EncryptConnectionString(conn);
                    string sql = "SELECT ItemNo, ItemName, SalesNo, CreateDate, CreateUserNo, MaterialType, MaterialName, OtherCategory1, OtherCategory2, " +
                    "OtherCategory3, OtherCategory4, OtherCategory5, OtherCategory6, OtherCategory7, OtherCategory8, OtherCategory9, OtherCategory10, Salescategory, Salesprice, " +
                    "SIUnit, Status, Remark, ProdTypeNo, ProdSize, Brand, Model, OuterPackType, OuterPackQty, BarcodeQty, InnerPackType, PackQty, ExpList, WarningList, ProdSupNo, " +
                    "ProdSupName, UniqueItemNo, PackPlainQty, ShelfLife, SupItemCode, ProductManager, SupPrice, CNotes, Graded, StandardSize, StandardPlainQty, " +
                    "AutoInspectQty, MustInspectQty, DiscountRate, FinishGood, SectionNo, StockingPlace, SuggestedRetailPrice, SystemId FROM TyItemInfo";
                    SqlParameter prm1 = null;
                    if (endDate != null)
                    {
                        // This filtered form ends the statement with a semicolon; the unfiltered
                        // form has none.
                        sql += " WHERE CreateDate<=@endDate;";
                        prm1 = new SqlParameter("@endDate", endDate);
                    }
                    IDataReader rs = DbHelperSQL.ExecuteReader(GlobalHelper._Global, conn, sql, prm1 != null ? new SqlParameter[] { prm1 } : null);
                    while (rs.Read())
                    {
                        W82ItemInfo cust = new W82ItemInfo();
                        // Each row becomes a W82ItemInfo built by ReadByType from the current
                        // reader position.
                        cust = (W82ItemInfo)Serialize.ReadByType(rs, cust.GetType());
                        list.Add(cust);
                    }
                    rs.Close();
                }

                if (isCompress)
                {
                    //使用Zip壓縮
                    data = Compressoin.Compress(Serialize.WriteByObj(list), CompressionMode.Compress); 
                }
                else
                {
                    data = Serialize.WriteByObj(list);                              
                }

                result.State = true;
            }
            catch (Exception)
            {
                // On any failure data is null and the caller sees the generic message.
                data = null;
                result.Msg = "操作数据读取错误，请与管理员联系";
                result.State = false;
            }
            return result;
        }
        #endregion

        #region 删除商品记录(商品编号)
        /// <summary>
        /// 删除商品记录(商品编号)
        /// </summary>
        public static W82RetMsg TYDeleteItemInfo(object itemNo)
        {
            W82RetMsg result = default(W82RetMsg);
            if (itemNo == null)
            {
                result.Msg = "参数错误";
                result.State = false;
                return result;
            }
            else try
            {
                // As with customers, a missing ItemNo still counts as success since the affected
                // row count is ignored.
                DbHelperSQL.ExecuteSql(GlobalHelper._Global, "DELETE FROM TyItemInfo WHERE (ItemNo = @ItemNo)",
                    new SqlParameter[] { new SqlParameter("@ItemNo", itemNo) });
                {
                    result.State = true;
                    result.Msg = "";
                    return result;
                }
            }
            catch (Exception e)
            {
                // Here the exception text is appended, unlike the customer delete.
                result.Msg = "操作数据读取错误，请与管理员联系:" + e.ToString();
                result.State = false;
                return result;
            }

        }
        #endregion

        #region 更新商品档
        /// <summary>
        /// newItemInfo is typed as object, so properties are resolved against its runtime type
        /// rather than a fixed model class.
        /// </summary>
        public static W82RetMsg TYUpdateItemInfo(object itemNo, object editColumns, object newItemInfo)
        {
            W82RetMsg result = default(W82RetMsg);
            String strSql = "UPDATE TyItemInfo SET ";
            // Same argument checks as the customer update: key and a non-empty column list are
            // required.
            if (itemNo == null || editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0) { result.State = false; result.Msg = "参数错误"; return result; }


            var type = newItemInfo.GetType();


            List<SqlParameter> prms = new List<SqlParameter>();
            string[] cols = (String[])editColumns;
            for (int i = 0; i < cols.Length; i++)
            {

                var colName = cols[i];
                var propInfo = type.GetProperty(colName);
                var colValue = propInfo.GetValue(newItemInfo, null);
                // The SET clause is built exactly as for customers, one "col = @col" pair per
                // name.
                strSql += (i > 0 ? "," : "") + " " + colName.Trim() + " = @" + colName.Trim();
                if (propInfo.PropertyType == typeof(bool))
                {
                    // Boolean values become "1" or "0".
                    prms.Add(new SqlParameter("@" + colName.Trim(), Convert.ToBoolean(colValue.ToString()) ? "1" : "0"));
                }
                else
                {
                    prms.Add(new SqlParameter("@" + colName.Trim(), colValue == null ? "" : colValue.ToString().Trim()));
                }
            }
            strSql += " WHERE ItemNo=@ItemNo;";
            // The key is matched against ItemNo and appended last.
            prms.Add(new SqlParameter("@ItemNo", itemNo));
            try
            {

                DbHelperSQL.ExecuteSql(GlobalHelper._Global, strSql, prms.ToArray());
                result.State = true;
                result.Msg = "更新成功";
            }
            catch (Exception e)
            {
                result.State = false;
                // The exception text is appended so the caller receives the database error.
                result.Msg = "操作数据读取错误，请与管理员联系" + e.ToString();
            }
            return result;
        }
        #endregion

        #endregion
    }
}
