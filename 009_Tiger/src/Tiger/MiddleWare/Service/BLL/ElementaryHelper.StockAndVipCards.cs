/*
 * Reads item prices, branch stock and VIP card records from the application database and hands
 * them back with a W82RetMsg status. Bulk reads return the rows as a UTF-8 JSON byte array,
 * optionally passed through EncodingHelper.To_Zip, while the single-card lookup returns a
 * populated model. Each method opens its own connection from the global database factory, maps
 * every row with ReflectPopulate and closes the reader before the connection is disposed. Database
 * errors are caught and reported through State and Msg. The VIP card methods pick TY_VIPCards or
 * Flw_VIPCards by parsing the configured FloatingApp into a product type, and an optional endDate
 * narrows full reads to rows after a cutoff.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;
using Tiger.Utility;
using Tiger.Utility.Data;
using TigerData.Client.Model;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.IO.Compression;

namespace Tiger.MiddleWare.Service.BLL
{
    partial class ElementaryHelper
    {
        /// <summary>
        /// TY获取商品价格
        /// </summary>
        /// <param name="isCompress"></param>
        /// <returns></returns>
        public static W82RetMsg TYGetAllItemSpecInfo(out byte[] data, bool isCompress, object endDate)
        {
            // State is only set to true once the payload has been built, so any earlier exception
            // leaves the result marked as failed.
            W82RetMsg json = new W82RetMsg();
            List<W82TYSpecPriceInfo> listSpec = new List<W82TYSpecPriceInfo>();
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.AppDataBaseFactory.CreateConnection())
                {
                    conn.Open();
                    // The unfiltered query is the default and is replaced below only when a cutoff
                    // date is supplied.
                    string sql = FW82ErpSQLHelper.GetTYAllSpecInfoSql;
                    SqlParameter param = null;
                    IDataReader reader = null;

                    if (!endDate.IsEmpty())
                    {
                        // The date-filtered template is filled with GetYuMingByCenCodeSql and the
                        // literal "0001", while the cutoff itself goes in as the @lastUpDate
                        // parameter rather than into the SQL text.
                        sql = string.Format(FW82ErpSQLHelper.GetTYAllSpecInfoByDateSql, FW82ErpSQLHelper.GetYuMingByCenCodeSql, "0001");
                        param = new SqlParameter("@lastUpDate", endDate);
                    }

                    // The parameter array is passed only when the date filter was chosen,
                    // otherwise null is passed.
                    if (param != null)
                        reader = GlobalHelper._Global.AppDataBaseFactory.ExecuteDataReader(
                            conn, sql, new IDbDataParameter[] { param });
                    else
                        reader = GlobalHelper._Global.AppDataBaseFactory.ExecuteDataReader(
                            conn, sql, null);

                    // Each row gets a fresh model, which ReflectPopulate fills from the reader and
                    // which is cast back and appended.
                    while (reader.Read())
                    {
                        W82TYSpecPriceInfo model = new W82TYSpecPriceInfo();
                        model = (W82TYSpecPriceInfo)reader.ReflectPopulate(model);
                        listSpec.Add(model);
                    }
                    // The reader is closed explicitly here because it is not in a using block, and
                    // this must happen before the connection is disposed.
                    reader.Close();
                }

                // JSON serialization and compression run after the using block, so the connection
                // is already released while the payload is built.
                if (isCompress)
                    data = (byte[])EncodingHelper.To_Zip(Encoding.GetEncoding("UTF-8").GetBytes(listSpec.ToJsonString()), CompressionMode.Compress);
                else
                    data = Encoding.GetEncoding("UTF-8").GetBytes(listSpec.ToJsonString());
                json.State = true;
            }
            catch (Exception)
            {
                // On failure data is null and the exception is swallowed without logging, so
                // callers must check State before reading data.
                data = null;
                json.Msg = "获取数据失败";
                json.State = false;
            }
            return json;
        }

        /// <summary>
        /// TY获取商品库存
        /// </summary>
        /// <returns></returns>
        public static W82RetMsg TYGetAllItemStockInfo(out byte[] data, bool isCompress, object endDate)
        {
            W82RetMsg json = new W82RetMsg();
            List<W82BranchStock> listStockInfo = new List<W82BranchStock>();
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.AppDataBaseFactory.CreateConnection())
                {
                    conn.Open();
                    string sql = FW82ErpSQLHelper.GetTYAllStockInfoSql;
                    // Unlike the price method, the cutoff is formatted into the SQL text with
                    // SqlFormat, and an empty endDate becomes "1900-01-01". For example, a null
                    // endDate still runs the same template with 1900-01-01 as the date, so there
                    // is only one query shape.
                    IDataReader reader = GlobalHelper._Global.AppDataBaseFactory.ExecuteDataReader(
                        conn, sql.SqlFormat(endDate.IsEmpty() ? "1900-01-01" : endDate), null);

                    while (reader.Read())
                    {
                        W82BranchStock model = new W82BranchStock();
                        model = (W82BranchStock)reader.ReflectPopulate(model);
                        listStockInfo.Add(model);
                    }
                    reader.Close();
                }

                if (isCompress)
                    data = (byte[])EncodingHelper.To_Zip(Encoding.GetEncoding("UTF-8").GetBytes(listStockInfo.ToJsonString()), CompressionMode.Compress);
                else
                    data = Encoding.GetEncoding("UTF-8").GetBytes(listStockInfo.ToJsonString());
                json.State = true;
            }
            catch (Exception)
            {
                data = null;
                json.Msg = "获取数据失败";
                json.State = false;
            }
            return json;
        }

        /// <summary>
        /// Looks up one card by serial number, and vipInfo is assigned on every return path, as the
        /// out parameter requires.
        /// </summary>
        public static W82RetMsg TYGetOneVipCardInfo(out W82PublicVipInfo vipInfo, object cardID)
        {
            W82RetMsg json = new W82RetMsg();
            string str = "";
            W82PublicVipInfo model1 = new W82PublicVipInfo();
            // An empty card ID returns before any database access, with vipInfo left at its
            // default value.
            if (cardID.IsEmpty())
            {
                vipInfo = default(W82PublicVipInfo);
                json.Msg = "会员卡号不能为空";
                json.State = false;
                return json;
            }
            // The configured product type decides which of the two card tables is queried, and
            // both return the same four columns.
            switch (GlobalHelper._Global._MiddleWareArgs.FloatingApp.StringToEnum<Tiger.Utility.Product.ProductType>())
            {
                case Tiger.Utility.Product.ProductType.TYErpPos:
                case Tiger.Utility.Product.ProductType.TYErpPosCompany:
                case Tiger.Utility.Product.ProductType.TYERP:
                case Tiger.Utility.Product.ProductType.Profitplus:
                case Tiger.Utility.Product.ProductType.TYOnePosRetail:
                case Tiger.Utility.Product.ProductType.TYRetailPos:
                case Tiger.Utility.Product.ProductType.TYJXC:
                case Tiger.Utility.Product.ProductType.TYOnePosCompany:
                case Tiger.Utility.Product.ProductType.TigerOne:
                    str = "SELECT SendSource,SerialNumber,CardName,Mobile FROM TY_VIPCards";
                    break;
                case Tiger.Utility.Product.ProductType.TY3:
                case Tiger.Utility.Product.ProductType.Tianying:
                case Tiger.Utility.Product.ProductType.TYCOM:
                case Tiger.Utility.Product.ProductType.TYCloud:
                case Tiger.Utility.Product.ProductType.TYPOS:
                    str = "SELECT SendSource,SerialNumber,CardName,Mobile FROM Flw_VIPCards";
                    break;
                default:
                    json.State = false;
                    json.Msg = "不支持的产品类型";
                    break;
            }
            // The filter is appended after the switch, and the card ID is sent as a string
            // parameter.
            str += " where SerialNumber = @SerialNumber";
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.AppDataBaseFactory.CreateConnection())
                {
                    conn.Open();
                    IDataReader reader = GlobalHelper._Global.AppDataBaseFactory.ExecuteDataReader(
                        conn, str, new IDbDataParameter[] { new SqlParameter("@SerialNumber", cardID.ToString()) });

                    // Only the first matching row is read, so any further rows with the same
                    // serial number are ignored.
                    if (reader.Read())
                    {
                        model1 = (W82PublicVipInfo)reader.ReflectPopulate(model1);
                        json.State = true;
                    }
                    else
                    {
                        // When no card is found, vipInfo still receives the blank model created at
                        // the start rather than default, so State is the only signal of a miss.
                        json.Msg = "未找到会员卡信息";
                        json.State = false;
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are written through ExceptionInsertLockFile with a
                // "TYGetVipCardInfo()" prefix, and the message returned to the caller is generic.
                ExceptionHelper.ExceptionInsertLockFile(GlobalHelper._Global, "Exception", "TYGetVipCardInfo()" + ex.ToString());
                vipInfo = default(W82PublicVipInfo);
                json.Msg = "日志错误";
                json.State = false;
                return json;
            }
            // Reached after either a found or a not-found read, and model1 is either populated or
            // still blank.
            vipInfo = model1;
            return json;
        }

        /// <summary>
        /// 获取所有会员
        /// </summary>
        /// <returns></returns>
        public static W82RetMsg TYGetVipCardInfo(out byte[] data, object where, bool isCompress, object endDate)
        {
            W82RetMsg json = new W82RetMsg();
            string sql = "";
            // Table selection matches TYGetOneVipCardInfo, and both methods read the same column
            // list.
            switch (GlobalHelper._Global._MiddleWareArgs.FloatingApp.StringToEnum<Tiger.Utility.Product.ProductType>())
            {
                case Tiger.Utility.Product.ProductType.TYErpPos:
                case Tiger.Utility.Product.ProductType.TYErpPosCompany:
                case Tiger.Utility.Product.ProductType.TYERP:
                case Tiger.Utility.Product.ProductType.Profitplus:
                case Tiger.Utility.Product.ProductType.TYOnePosRetail:
                case Tiger.Utility.Product.ProductType.TYRetailPos:
                case Tiger.Utility.Product.ProductType.TYJXC:
                case Tiger.Utility.Product.ProductType.TYOnePosCompany:
                case Tiger.Utility.Product.ProductType.TigerOne:
                    sql = "SELECT SendSource,SerialNumber,CardName,Mobile FROM TY_VIPCards";
                    break;
                case Tiger.Utility.Product.ProductType.TY3:
                case Tiger.Utility.Product.ProductType.Tianying:
                case Tiger.Utility.Product.ProductType.TYCOM:
                case Tiger.Utility.Product.ProductType.TYCloud:
                case Tiger.Utility.Product.ProductType.TYPOS:
                    sql = "SELECT SendSource,SerialNumber,CardName,Mobile FROM Flw_VIPCards";
                    break;
                default:
                    json.State = false;
                    json.Msg = "不支持的产品类型";
                    break;
            }
            List<IDbDataParameter> sqlParams = new List<IDbDataParameter>();
            // An optional SendSource filter opens the WHERE clause and is passed as a parameter.
            if (!where.IsEmpty())
            {
                sql += " Where SendSource = @SendSource";
                sqlParams.Add(new SqlParameter("@SendSource", where.ToString()));
            }
            if (!endDate.IsEmpty())
            {
                // The keyword depends on whether the SendSource filter was added. For example,
                // with where = "A" and a date the SQL ends "Where SendSource = @SendSource And
                // LastUpdateCenterDate > @LastUpdateCenterDate", and with only a date it starts
                // with " Where". The comparison is strict, so rows stamped exactly at endDate are
                // excluded.
                sql += (where.IsEmpty() ? " Where" : " And") + " LastUpdateCenterDate > @LastUpdateCenterDate";
                sqlParams.Add(new SqlParameter("@LastUpdateCenterDate", endDate));
            }
            List<W82PublicVipInfo> list = new List<W82PublicVipInfo> { };
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.AppDataBaseFactory.CreateConnection())
                {
                    conn.Open();
                    // With no filters, null is passed instead of an empty array, matching the
                    // other ExecuteDataReader calls in this class.
                    IDataReader reader = GlobalHelper._Global.AppDataBaseFactory.ExecuteDataReader(
                        conn, sql, sqlParams.Count > 0 ? sqlParams.ToArray() : null);

                    while (reader.Read())
                    {
                        W82PublicVipInfo model = new W82PublicVipInfo();
                        model = (W82PublicVipInfo)reader.ReflectPopulate(model);
                        list.Add(model);
                    }
                    reader.Close();
                }

                // As in the stock and price methods, the payload is built only after the reader is
                // closed and the connection disposed.
                if (isCompress)
                    data = (byte[])EncodingHelper.To_Zip(Encoding.GetEncoding("UTF-8").GetBytes(list.ToJsonString()), CompressionMode.Compress);
                else
                    data = Encoding.GetEncoding("UTF-8").GetBytes(list.ToJsonString());
                json.State = true;
            }
            catch (Exception ex)
            {
                // Failures are logged under the same prefix as the single-card lookup, data is set
                // to null and a generic message is returned.
                ExceptionHelper.ExceptionInsertLockFile(GlobalHelper._Global, "Exception", "TYGetVipCardInfo()" + ex.ToString());
                data = null;
                json.Msg = "日志错误";
                json.State = false;
            }
            return json;
        }
    }
}
