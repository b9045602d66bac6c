using System.Data;
using Tiger.Utility.DbAccess;

namespace Tiger.MiddleWare.Business.DBAccessHelper
{
    /// <summary>
    /// 执行器的其它调用形式（各调用方沿用的方法名），连接与执行同 MSSQLHandler
    /// </summary>
    public class DbAccessAdapter : MSSQLHandler
    {
        /// <summary>
        /// 输入参数，名称不带 @ 时补上
        /// </summary>
        public IDbDataParameter MakeInParam(string name, object value)
        {
            return CreateParameter(name.StartsWith("@") ? name : "@" + name, value);
        }

        public IDbConnection CreateConnection() { return GetConnection(); }
        public IDbConnection CreateOpenConnection() { return GetConnection(); }
        public IDbConnection Conn() { return GetConnection(); }
        public IDbTransaction BeginTransaction() { return GetTransaction(); }
        public IDataReader ExecuteDataReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return ExecuteReader(conn, sql, parameters); }
        public IDataReader CreateDataReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return ExecuteReader(conn, sql, parameters); }
        public DataSet ExecuteDataset(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return ExecuteDataSet(conn, sql, parameters); }
        public int ExecSql(IDbTransaction tran, string sql, params IDbDataParameter[] parameters) { return ExecuteNonQuery(tran, sql, parameters); }
    }
}
