using System;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.DBUtility
{
    /// <summary>通过全局对象的数据库执行器执行 SQL(连接取自全局对象的设置)</summary>
    public static class DbHelperSQL
    {
        public static IDbConnection CreateConnection(Tiger.MiddleWare.Business.GlobalHelper global)
        {
            return global.GetDBHelper().GetConnection();
        }

        /// <summary>连接串由全局对象按设置生成；这里只需把连接打开，供随后的读取使用</summary>
        public static void EncryptConnectionString(IDbConnection conn)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
        }

        public static IDataReader ExecuteReader(Tiger.MiddleWare.Business.GlobalHelper global, IDbConnection conn, string sql, SqlParameter[] parameters)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            return global.GetDBHelper().ExecuteReader(conn, sql, parameters ?? new SqlParameter[0]);
        }

        public static int ExecuteSql(Tiger.MiddleWare.Business.GlobalHelper global, string sql, params SqlParameter[] parameters)
        {
            return global.GetDBHelper().ExecuteNonQuery(sql, parameters ?? new SqlParameter[0]);
        }
    }
}

namespace Tiger.MiddleWare.Service.Data
{
    /// <summary>记录与实体、实体与字节(UTF-8 JSON)之间的转换</summary>
    public static class Serialize
    {
        public static object ReadByType(IDataRecord record, Type type)
        {
            return DataMapper.Fill(Activator.CreateInstance(type), record);
        }

        public static byte[] WriteByObj(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>GZip 压缩/解压</summary>
    public static class Compressoin
    {
        public static byte[] Compress(byte[] data, CompressionMode mode)
        {
            return DataMapper.GZip(data, mode);
        }
    }
}

namespace Tiger.Utility.Data
{
    /// <summary>GZip 压缩/解压</summary>
    public static class EncodingHelper
    {
        public static object To_Zip(byte[] data, CompressionMode mode)
        {
            return DataMapper.GZip(data, mode);
        }
    }

    /// <summary>
    /// 通用(TY)版特价、库存等查询的 SQL 文本。文本不在源码中，取值为 null：这些查询在执行时失败并按失败返回。
    /// </summary>
    public static class FW82ErpSQLHelper
    {
        public static readonly string GetTYAllSpecInfoSql = null;
        public static readonly string GetTYAllSpecInfoByDateSql = null;
        public static readonly string GetYuMingByCenCodeSql = null;
        public static readonly string GetTYAllStockInfoSql = null;
    }
}

namespace Tiger.MiddleWare.Sql
{
    /// <summary>
    /// 会员卡(积分)查询、登录、流水的 SQL 文本。文本不在源码中，取值为 null：这些操作在执行时失败并按失败返回。
    /// </summary>
    public static class VipCardSql
    {
        public static readonly string GetVipCardInfo = null;
        public static readonly string GetVipAccountInfo = null;
        public static readonly string LoginVipCard = null;
        public static readonly string LoginVipAccount = null;
        public static readonly string GetVipCardFlow = null;
        public static readonly string GetVipCardFlow12 = null;
        public static readonly string GetVipCardFlow13 = null;
        public static readonly string GetVipCardImage = null;
        public static readonly string CheckIntegral = null;
    }

    /// <summary>上述 SQL 的参数名。参数名与 SQL 一样不在源码中(null)。</summary>
    public static class DALSql
    {
        public static readonly string CardID = null;
    }
}
