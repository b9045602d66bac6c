/*
 * Reads, deletes and updates rows of the BrandInfo and HLSupInfo tables and reports each outcome
 * through a W82RetMsg whose State flag marks success and whose Msg carries text for the caller.
 * The two read methods open a connection, optionally keep only rows whose OSSTIME is at or before
 * a cut-off, and map each row to an entity. They then serialize the list with the data contract
 * serializer, optionally gzip it, and hand the bytes back through an out parameter. The update
 * methods build a SET clause from a list of property names checked by reflection against the
 * entity, then bind each value from the entity. The methods share no state, so each call stands
 * alone and they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;

namespace Tiger.MiddleWare.Service.BLL
{
    partial class ElementaryHelper
    {
        #region 品牌_获取全部品牌数据
        /// <summary>
        /// 获取全部品牌数据
        /// </summary>
        /// <param name="data">传出数据字节流</param>
        /// <param name="isCompress">是否压缩</param>
        /// <param name="endDate">截止时间</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYGetAllBrandInfo(out byte[] data, bool isCompress, object endDate)
        {
            W82RetMsg retMsg = new W82RetMsg();
            // The list is created before the query runs, so a table with no matching rows still
            // serializes as an empty list rather than leaving data null.
            List<W82TYBrandInfo> brandInfoLis = null;

            brandInfoLis = new List<W82TYBrandInfo>();

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.DataBaseConns())
                {
                    GlobalHelper._Global.DataBaseConnStateOpen(conn);
                    SqlParameter param = null;
                    // With no cut-off every row is read; with a cut-off this query is replaced,
                    // not extended.
                    string sql = "SELECT ID,OSTATUS,OSTYPE,OSCODE,OSSTIME FROM BrandInfo";
                    //添加时间
                    if (!LSH_Object.IsNullOrEmpty(endDate))
                    {
                        sql = "SELECT ID,OSTATUS,OSTYPE,OSCODE,OSSTIME FROM BrandInfo WHERE OSSTIME <= @OSSTIME";
                        // The parameter is named without the @ prefix but still binds to the
                        // @OSSTIME placeholder, because SqlClient adds the prefix itself.
                        param = new SqlParameter("OSSTIME", endDate);
                    }

                    IDataReader dr = null;
                    // The overload with a parameter is used only when the filtered query was
                    // chosen, so the placeholder is never left unbound.
                    if (param == null)
                        dr = GlobalHelper._Global.ExecuteReader(conn, sql);
                    else
                        dr = GlobalHelper._Global.ExecuteReader(conn, sql, param);

                    while (dr.Read())
                    {
                        W82TYBrandInfo brandInfo = new W82TYBrandInfo();
                        // A fresh entity is made for every row and the mapped object is cast back,
                        // so no entity is shared between list entries.
                        brandInfo = (W82TYBrandInfo)LSH_Object.DataReaderMapToEntity(brandInfo, dr);
                        brandInfoLis.Add(brandInfo);
                    }
                    // The reader is closed inside the using block, before the connection is
                    // disposed when the block ends.
                    dr.Close();
                    dr = null;
                }

                // Serialization runs after the connection is released. With isCompress false the
                // caller gets raw serialized bytes; with true it gets gzip output, so the caller
                // must know which flag it passed in order to decode the result.
                if (isCompress)
                {
                    data = StringHelper.GzipCompress(SerializerUtility.DataContractSeriallizerObjectToBytes(brandInfoLis), CompressionMode.Compress) as byte[];
                }
                else
                {
                    data = SerializerUtility.DataContractSeriallizerObjectToBytes(brandInfoLis) as byte[];
                }
                retMsg.State = true;
                return retMsg;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the query, the mapping or the serialization, leaves
                // data null and State false with the same fixed message, and the exception text is
                // dropped.
                data = null;
                retMsg.Msg = "没有找到符合条件的品牌数据";
                retMsg.State = false;
                return retMsg;
            }
        }
        #endregion

        #region 品牌_删除品牌
        /// <summary>
        /// 删除品牌
        /// </summary>
        /// <param name="brandNo">品牌编号</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYDeleteBrandInfo(object brandNo)
        {
            W82RetMsg retMsg = new W82RetMsg();

            // An empty brand number is rejected before any SQL is sent.
            if (LSH_Object.IsNullOrEmpty(brandNo))
            {
                retMsg.State = false;
                retMsg.Msg = "指定的品牌编号不存在";
                return retMsg;
            }
            try
            {
                StringBuilder strSql = null;
                strSql = new StringBuilder("DELETE FROM BrandInfo WHERE ID = @ID");
                // The affected-row count is discarded, so State true means the statement ran, not
                // that a row with this ID existed.
                GlobalHelper._Global.ExecuteNonQuery(strSql.ToString(), new SqlParameter[] { new SqlParameter("@ID", brandNo) });
                retMsg.State = true;
                retMsg.Msg = "删除品牌成功";
                return retMsg;
            }
            catch (Exception ex)
            {
                // Unlike the supplier delete, the failure message here carries the full exception
                // text.
                retMsg.Msg = "删除品牌失败：" + ex.ToString();
                retMsg.State = false;
                return retMsg;
            }
        }
        #endregion

        #region 品牌信息_修改品牌信息
        /// <summary>
        /// 修改品牌信息
        /// </summary>
        /// <param name="brandNo">品牌编号</param>
        /// <param name="editColumns">需要修改的列名编号</param>
        /// <param name="newBrandInfo">数据实体中被修改数据的值</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYUpdateBrandInfo(object brandNo, object editColumns, W82TYBrandInfo newBrandInfo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            StringBuilder strSql = null;
            // The runtime type of the entity defines which column names are accepted, because each
            // requested name must match one of its properties.
            Type type = newBrandInfo.GetType();
            List<SqlParameter> list = new List<SqlParameter>();
            if (LSH_Object.IsNullOrEmpty(brandNo))
            {
                retMsg.State = false;
                retMsg.Msg = "需要修改的品牌属性不存在";
                return retMsg;
            }

            if (editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0)
            {
                retMsg.State = false;
                retMsg.Msg = "需要修改的品牌属性不存在";
                return retMsg;
            }

            strSql = new StringBuilder("UPDATE BrandInfo SET ");
            // Every name must resolve to a property, and the first one that does not aborts the
            // call before any SQL runs. Brackets quote each name. For example,
            // {"OSTATUS","OSCODE"} builds "UPDATE BrandInfo SET [OSTATUS]= @OSTATUS,[OSCODE]=
            // @OSCODE,".
            foreach (string item in (string[])editColumns)
            {
                if (type.GetProperty(item) == null)
                {
                    retMsg.State = false;
                    retMsg.Msg = "需要修改的品牌属性不存在";
                    return retMsg;
                }
                strSql.Append(string.Concat("[", item, "]", "= @", item, ","));
            }
            // This drops the trailing comma. The count check above guarantees at least one column,
            // so a character is always there to remove.
            strSql = strSql.Remove(strSql.Length - 1, 1);
            // The example becomes "...[OSCODE]= @OSCODE WHERE ID = @ID".
            strSql.Append(" WHERE ID = @ID");

            // A second pass over the same array, in the same order, creates one parameter per
            // placeholder, named "@" plus the property name so the names match the SET clause.
            for (int i = 0; i < ((string[])editColumns).Length; i++)
            {
                string item = ((string[])editColumns)[i];
                PropertyInfo pr = type.GetProperty(item);
                object value = pr.GetValue(newBrandInfo, null);
                // Boolean properties are stored as 1 or 0. A true value prints as "True" and
                // becomes 1, and false becomes 0.
                if (pr.PropertyType == typeof(bool))
                {
                    list.Add(new SqlParameter("@" + item, value.ToString() == "True" ? 1 : 0));
                }
                else
                {
                    // A null value is sent as an empty string. Any other value is sent as its
                    // ToString text, so the database must convert it to the column's type.
                    list.Add(new SqlParameter("@" + item, value == null ? "" : value.ToString()));
                }
            }
            // @ID is added last and holds the brand number as passed in, without conversion.
            list.Add(new SqlParameter("@ID", brandNo));
            try
            {
                // Only the execution is inside the try block. Validation failures return earlier
                // with their own message, and both execution outcomes fall through to the single
                // return below.
                GlobalHelper._Global.ExecuteNonQuery(strSql.ToString(), list.ToArray());
                retMsg.State = true;
                retMsg.Msg = "修改品牌信息成功";
            }
            catch (Exception ex)
            {
                retMsg.State = false;
                retMsg.Msg = "修改品牌信息失败：" + ex.ToString();
            }
            return retMsg;
        }
        #endregion        

        #region 供应商_获取全部供应商信息
        /// <summary>
        /// 获取全部供应商信息
        /// </summary>
        /// <param name="data">传出数据字节流</param>
        /// <param name="isCompress">是否压缩</param>
        /// <param name="endDate">截止时间</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYGetAllSupInfo(out byte[] data, bool isCompress, object endDate)
        {
            // The same flow as the brand read, run against HLSupInfo with its fourteen listed
            // columns and mapped to W82HLSupInfo entities.
            W82RetMsg retMsg = new W82RetMsg();
            List<W82HLSupInfo> lstSupInfo = null;

            lstSupInfo = new List<W82HLSupInfo>();

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.DataBaseConns())
                {
                    GlobalHelper._Global.DataBaseConnStateOpen(conn);
                    SqlParameter param = null;
                    string sql = "SELECT ID,OSTATUS,OSTYPE,OSCODE,OSSTIME,OSNAME,OSADDRESS,OSINCODE,OSWAREHOUSE,OSCONTACTS,OSPHONENUMBER,OSLINK,OSWANGWANG,OSCODETAG FROM HLSupInfo ";
                    //添加时间
                    if (!LSH_Object.IsNullOrEmpty(endDate))
                    {
                        sql = "SELECT ID,OSTATUS,OSTYPE,OSCODE,OSSTIME,OSNAME,OSADDRESS,OSINCODE,OSWAREHOUSE,OSCONTACTS,OSPHONENUMBER,OSLINK,OSWANGWANG,OSCODETAG FROM HLSupInfo  WHERE OSSTIME <=@OSSTIME";
                        // As in the brand read, the cut-off parameter binds to @OSSTIME even
                        // without the prefix.
                        param = new SqlParameter("OSSTIME", endDate);
                    }

                    IDataReader dr = null;
                    if (param == null)
                        dr = GlobalHelper._Global.ExecuteReader(conn, sql);
                    else
                        dr = GlobalHelper._Global.ExecuteReader(conn, sql, param);

                    while (dr.Read())
                    {
                        W82HLSupInfo supInfo = new W82HLSupInfo();
                        supInfo = (W82HLSupInfo)LSH_Object.DataReaderMapToEntity(supInfo, dr);
                        lstSupInfo.Add(supInfo);
                    }
                    // The reader is closed before the using block disposes the connection.
                    dr.Close();
                    dr = null;
                }

                // The compression flag chooses between gzip output and raw serialized bytes,
                // exactly as in the brand read.
                if (isCompress)
                {
                    data = StringHelper.GzipCompress(SerializerUtility.DataContractSeriallizerObjectToBytes(lstSupInfo), CompressionMode.Compress) as byte[];
                }
                else
                {
                    data = SerializerUtility.DataContractSeriallizerObjectToBytes(lstSupInfo) as byte[];
                }
                retMsg.State = true;
                return retMsg;
            }
            catch (Exception ex)
            {
                // Any failure yields null data, State false and a fixed message, whatever the
                // cause.
                data = null;
                retMsg.Msg = "没有找到符合条件的品牌数据";
                retMsg.State = false;
                return retMsg;
            }
        }
        #endregion

        #region 供应商_删除供应商
        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="supNo">供应商编号</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYDeleteSupInfo(object supNo)
        {
            W82RetMsg retMsg = new W82RetMsg();

            // An empty supplier number stops the call before the database is touched.
            if (LSH_Object.IsNullOrEmpty(supNo))
            {
                retMsg.State = false;
                retMsg.Msg = "指定的供应商编号不存在";
                return retMsg;
            }

            try
            {
                StringBuilder strSql = null;
                strSql = new StringBuilder("DELETE FROM HLSupInfo WHERE ID = @ID");
                // The row count is ignored here too, so deleting an ID that does not exist still
                // reports success.
                GlobalHelper._Global.ExecuteNonQuery(strSql.ToString(), new SqlParameter[] { new SqlParameter("@ID", supNo) });
                retMsg.State = true;
                retMsg.Msg = "删除供应商成功";
                return retMsg;
            }
            catch (Exception ex)
            {
                // This failure message omits the exception details.
                retMsg.Msg = "删除供应商失败";
                retMsg.State = false;
                return retMsg;
            }
        }
        #endregion

        #region 供应商信息_修改供应商信息
        /// <summary>
        /// 修改供应商信息
        /// </summary>
        /// <param name="supNo">供应商编号</param>
        /// <param name="editColumns">需要修改的列名编号</param>
        /// <param name="newSupInfo">数据实体中被修改数据的值</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg TYUpdateSupInfo(object supNo, object editColumns, W82HLSupInfo newSupInfo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            StringBuilder strSql = null;
            // The supplier entity's runtime type supplies the set of valid column names for the
            // SET clause.
            Type type = newSupInfo.GetType();
            List<SqlParameter> list = new List<SqlParameter>();

            if (LSH_Object.IsNullOrEmpty(supNo))
            {
                retMsg.State = false;
                retMsg.Msg = "需要修改的供应商属性不存在";
                return retMsg;
            }

            // A null or empty column list is rejected, which also guarantees the comma removal
            // below has a character to strip.
            if (editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0)
            {
                retMsg.State = false;
                retMsg.Msg = "需要修改的供应商属性不存在";
                return retMsg;
            }

            strSql = new StringBuilder("UPDATE HLSupInfo SET ");
            // An unknown property name ends the call with State false before any statement is
            // built or run.
            foreach (string item in (string[])editColumns)
            {
                if (type.GetProperty(item) == null)
                {
                    retMsg.State = false;
                    retMsg.Msg = "需要修改的供应商属性不存在";
                    return retMsg;
                }
                strSql.Append(string.Concat("[", item, "]", "= @", item, ","));
            }
            // This removes the trailing comma left by the last column before the ID filter is
            // appended.
            strSql = strSql.Remove(strSql.Length - 1, 1);
            strSql.Append(" WHERE ID = @ID");

            for (int i = 0; i < ((string[])editColumns).Length; i++)
            {
                string item = ((string[])editColumns)[i];
                PropertyInfo pr = type.GetProperty(item);
                object value = pr.GetValue(newSupInfo, null);
                // Boolean fields become 1 or 0 by comparing their text with "True", matching the
                // brand update.
                if (pr.PropertyType == typeof(bool))
                {
                    list.Add(new SqlParameter("@" + item, value.ToString() == "True" ? 1 : 0));
                }
                else
                {
                    // Null values are sent as empty strings and others as their ToString text.
                    list.Add(new SqlParameter("@" + item, value == null ? "" : value.ToString()));
                }
            }
            // The supplier number binds to @ID as passed in.
            list.Add(new SqlParameter("@ID", supNo));
            try
            {
                // A database exception is caught, and its full text is returned in Msg with State
                // false.
                GlobalHelper._Global.ExecuteNonQuery(strSql.ToString(), list.ToArray());
                retMsg.State = true;
                retMsg.Msg = "修改供应商信息成功";
            }
            catch (Exception ex)
            {
                retMsg.State = false;
                retMsg.Msg = "修改供应商信息失败：" + ex.ToString();
            }
            return retMsg;
        }
        #endregion
    }
}
