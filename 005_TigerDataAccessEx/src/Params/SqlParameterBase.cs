using System;
using System.Data;
using System.Data.SqlClient;

namespace Tiger.MobileReport.ClientModels
{
    /// <summary>
    /// 可序列化的 SqlParameter，随 Agent 请求/应答传送
    /// </summary>
    public class SqlParameterBase
    {
        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }

        public static SqlParameterBase FromSqlParameter(SqlParameter p)
        {
            return new SqlParameterBase()
            {
                ParameterName = p.ParameterName,
                SqlDbType = p.SqlDbType,
                Direction = p.Direction,
                Size = p.Size,
                Value = p.Value == DBNull.Value ? null : p.Value
            };
        }

        public SqlParameter ToSqlParameter()
        {
            return ToSqlParameter(this);
        }

        public static SqlParameter ToSqlParameter(SqlParameterBase p)
        {
            return new SqlParameter(p.ParameterName, p.SqlDbType, p.Size)
            {
                Direction = p.Direction,
                Value = p.Value ?? DBNull.Value
            };
        }
    }
}
