using System;
using System.Data;
using System.Data.Common;

namespace Tiger.DataAccessEx
{
    /// <summary>
    /// 数据库访问基类：SQL Server、SQLite 与 Agent 三种实现共用的成员与工厂方法
    /// </summary>
    public abstract class DbHelper : IDisposable
    {
        /// <summary>
        /// 是否动态生成模型（报表 SQLite 库置为 false）
        /// </summary>
        public bool CreateModelDynamic { get; set; } = true;

        public abstract void Dispose();
        public abstract void BeginTransaction();
        public abstract void CommitTransaction();
        public abstract void RollbackTransaction();
        public abstract DataTable ExecuteDataTable(string sqlText);
        public abstract DataTable ExecuteDataTable(string sqlText, params IDbDataParameter[] sqlParams);
        public abstract DataSet ExecuteDataSet(string sqlText, params IDbDataParameter[] sqlParams);
        public abstract int ExecuteNonQuery(string sqlText);
        public abstract int ExecuteNonQuery(string sqlText, params IDbDataParameter[] sqlParams);
        public abstract int ExecuteProcedureNonQuery(string storedProcedureName, params object[] parameterValues);
        public abstract DbDataReader ExecuteReader(string sqlText);
        public abstract DbDataReader ExecuteReader(string sqlText, params IDbDataParameter[] sqlParams);
        public abstract DbDataReader ExecuteReader(string storedProcedureName, ref IDbDataParameter[] sqlParams);
        public abstract object ExecuteScalar(string sqlText);
        public abstract object ExecuteScalar(string sqlText, params IDbDataParameter[] sqlParams);
        public abstract DataSet ExecuteStoredProcedure(string storedProcedureName, params object[] parameterValues);
        public abstract void UpdateTable(DataTable dt, string tableName);
        public abstract DbConnection GetConnection();

        /// <summary>
        /// 把参数加入命令（参数为 null 时不加）
        /// </summary>
        protected void AttachParameters(DbCommand cmd, IDbDataParameter[] sqlParams)
        {
            if (sqlParams == null) return;
            foreach (IDbDataParameter p in sqlParams)
            {
                if (p != null) cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// SQL Server 连接
        /// </summary>
        public static DbHelper GetHelper(string connStr)
        {
            return new SqlServerHelper(connStr);
        }

        /// <summary>
        /// 经 Agent(TigerWeb) 访问的连接
        /// </summary>
        public static DbHelper GetAgentHelper(string webaddress, string user, string serialNo)
        {
            return new AgentSqlHelper() { Domain = webaddress, UserId = user, SerialNo = serialNo };
        }

        /// <summary>
        /// 本地 SQLite 连接
        /// </summary>
        public static DbHelper GetSqliteHelper(string connStr)
        {
            return new SQLiteHelper(connStr);
        }
    }
}
