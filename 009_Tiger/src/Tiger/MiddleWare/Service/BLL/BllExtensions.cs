using System;
using System.Data;
using System.IO.Compression;
using Newtonsoft.Json;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// BLL 帮助类里以扩展方法形式调用的小工具(连接打开、实体填充、压缩、文本转换)。
    /// </summary>
    internal static class BllExtensions
    {
        /// <summary>按记录类型写日志(写入数据库日志，类型作标题)</summary>
        public static string WriteLog(this Tiger.MiddleWare.Business.GlobalHelper global, MWLogType type, string content)
        {
            return global.WriterErrorLogToDataBase(type.ToString(), content);
        }

        /// <summary>GZip 压缩或解压</summary>
        public static byte[] Compress(this byte[] data, CompressionMode mode)
        {
            return DataMapper.GZip(data, mode);
        }

        /// <summary>连接未打开时打开</summary>
        public static void TryOpen(this IDbConnection connection)
        {
            if (connection.State != ConnectionState.Open) connection.Open();
        }

        /// <summary>连接未打开时打开</summary>
        public static void OpenConnection(this IDbConnection connection)
        {
            if (connection.State != ConnectionState.Open) connection.Open();
        }

        /// <summary>去掉首尾空白；null 为空串</summary>
        public static string TrimStr(this object value)
        {
            return value == null || value is DBNull ? "" : Convert.ToString(value).Trim();
        }

        /// <summary>按名称(不区分大小写)转成枚举值；名称不认识时为默认值</summary>
        public static T StringToEnum<T>(this string value) where T : struct
        {
            T result;
            Enum.TryParse((value ?? "").Trim(), true, out result);
            return result;
        }

        public static int ToInt(this string value)
        {
            int i;
            return int.TryParse((value ?? "").Trim(), out i) ? i : 0;
        }

        public static bool IsEmpty(this object value)
        {
            return EmptyHelper.isEmpty(value);
        }

        /// <summary>把参数填入 SQL 文本；文本参数里的单引号成对写出</summary>
        public static string SqlFormat(this string sql, params object[] args)
        {
            object[] safe = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                safe[i] = args[i] is string ? ((string)args[i]).Replace("'", "''") : args[i];
            }
            return string.Format(sql, safe);
        }

        public static string ToJsonString(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>用当前记录填充实体；实体为 null 时新建</summary>
        public static T FillModel<T>(this T model, IDataRecord record) where T : class, new()
        {
            return (T)DataMapper.Fill(model ?? new T(), record);
        }

        public static object ReflectPopulate(this IDataRecord record, object model)
        {
            return DataMapper.Fill(model, record);
        }

        public static T DrToClass<T>(this DataRow row) where T : new()
        {
            return (T)DataMapper.Fill(new T(), row);
        }

        public static T ToNewObject<T>(this DataRow row) where T : new()
        {
            return (T)DataMapper.Fill(new T(), row);
        }
    }
}
