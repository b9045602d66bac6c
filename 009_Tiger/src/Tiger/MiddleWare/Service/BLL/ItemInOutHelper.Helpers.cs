using System;
using System.Data;
using System.Text;
using Newtonsoft.Json;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// ItemInOutHelper 各部分调用、但没有任何部分写出的成员：导出会员文件的后台任务与列表序列化。
    /// </summary>
    public partial class ItemInOutHelper
    {
        /// <summary>后台导出任务：带着调用时的日期执行 ExportDataIntoDBF</summary>
        private class bu
        {
            public string operDate;

            public void Create()
            {
                ExportDataIntoDBF(operDate);
            }
        }

        /// <summary>列表序列化为 UTF-8 JSON 字节</summary>
        private static byte[] ByteArraySearilize(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>文本转字节(UTF-8)</summary>
    internal static class DataService
    {
        public static object ByteArraySearilize(string text)
        {
            return Encoding.UTF8.GetBytes(text ?? "");
        }
    }

    /// <summary>按行的同名列复制出实体</summary>
    internal static class ItemClone
    {
        public static object CloneValue(object model, DataRow row)
        {
            return DataMapper.Fill(model, row);
        }
    }

    /// <summary>通过全局对象的数据库执行器访问 SQL Server</summary>
    internal class SSMSProvider
    {
        private static readonly SSMSProvider instance = new SSMSProvider();

        public static SSMSProvider GetInstance()
        {
            return instance;
        }

        public IDbConnection CreateConnection(Tiger.MiddleWare.Business.GlobalHelper global)
        {
            return global.GetDBHelper().GetConnection();
        }

        public void OpenConnection(IDbConnection connection)
        {
            if (connection.State != ConnectionState.Open) connection.Open();
        }

        public DataSet ExecuteDataSet(Tiger.MiddleWare.Business.GlobalHelper global, string sql, IDbDataParameter[] parameters)
        {
            return global.GetDBHelper().ExecuteDataSet(sql, parameters ?? new IDbDataParameter[0]);
        }

        public DataSet ExecuteDataSet(Tiger.MiddleWare.Business.GlobalHelper global, IDbConnection connection, string sql, IDbDataParameter[] parameters)
        {
            OpenConnection(connection);
            return global.GetDBHelper().ExecuteDataSet(connection, sql, parameters ?? new IDbDataParameter[0]);
        }

        public IDataReader ExecuteReader(Tiger.MiddleWare.Business.GlobalHelper global, IDbConnection connection, string sql, IDbDataParameter[] parameters)
        {
            OpenConnection(connection);
            return global.GetDBHelper().ExecuteReader(connection, sql, parameters ?? new IDbDataParameter[0]);
        }
    }
}
