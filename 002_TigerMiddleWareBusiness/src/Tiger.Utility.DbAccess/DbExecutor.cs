using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Tiger.Utility.DbAccess
{
    /// <summary>
    /// 数据库执行器。
    /// 不带连接/事务的调用各自打开一个连接并在结束时关闭（ExecuteReader 在读取器关闭时关闭连接）；
    /// 带连接或事务的调用使用调用方的连接。
    /// 命令文本不含空白时按存储过程执行。
    /// </summary>
    public abstract class DbExecutor
    {
        /// <summary>
        /// 新建（未打开的）连接
        /// </summary>
        protected abstract IDbConnection CreateDbConnection();

        protected abstract IDbDataAdapter CreateDataAdapter(IDbCommand command);

        public abstract IDbDataParameter CreateParameter(string name, object value);

        /// <summary>
        /// 命令类型：不含空白的命令文本为存储过程名
        /// </summary>
        public static CommandType GetCommandType(string commandText)
        {
            return !string.IsNullOrEmpty(commandText) && !commandText.Any(char.IsWhiteSpace) ? CommandType.StoredProcedure : CommandType.Text;
        }

        /// <summary>
        /// 打开的连接，由调用方关闭
        /// </summary>
        public IDbConnection GetConnection()
        {
            IDbConnection conn = CreateDbConnection();
            try
            {
                conn.Open();
            }
            catch
            {
                conn.Dispose();
                throw;
            }
            return conn;
        }

        /// <summary>
        /// 在新打开的连接上开始事务；提交或回滚后由调用方关闭 tran.Connection
        /// </summary>
        public IDbTransaction GetTransaction()
        {
            return GetConnection().BeginTransaction();
        }

        /// <summary>
        /// 能否打开连接
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                using (GetConnection())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected IDbCommand BuildCommand(IDbConnection conn, IDbTransaction tran, string commandText, IDbDataParameter[] parameters)
        {
            IDbCommand cmd = conn.CreateCommand();
            cmd.Transaction = tran;
            cmd.CommandText = commandText;
            cmd.CommandType = GetCommandType(commandText);
            cmd.CommandTimeout = conn.ConnectionTimeout > 0 ? Math.Max(conn.ConnectionTimeout, 30) : 30;
            if (parameters != null)
            {
                foreach (IDbDataParameter p in parameters)
                {
                    if (p == null) continue;
                    if (p.Value == null) p.Value = DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        #region ExecuteNonQuery
        public int ExecuteNonQuery(string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbConnection conn = GetConnection())
            {
                return ExecuteNonQuery(conn, commandText, parameters);
            }
        }

        public int ExecuteNonQuery(IDbConnection conn, string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbCommand cmd = BuildCommand(conn, null, commandText, parameters))
            {
                try { return cmd.ExecuteNonQuery(); }
                finally { cmd.Parameters.Clear(); }
            }
        }

        public int ExecuteNonQuery(IDbTransaction tran, string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbCommand cmd = BuildCommand(tran.Connection, tran, commandText, parameters))
            {
                try { return cmd.ExecuteNonQuery(); }
                finally { cmd.Parameters.Clear(); }
            }
        }
        #endregion

        #region ExecuteScalar
        public object ExecuteScalar(string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbConnection conn = GetConnection())
            {
                return ExecuteScalar(conn, commandText, parameters);
            }
        }

        public object ExecuteScalar(IDbConnection conn, string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbCommand cmd = BuildCommand(conn, null, commandText, parameters))
            {
                try { return cmd.ExecuteScalar(); }
                finally { cmd.Parameters.Clear(); }
            }
        }

        public object ExecuteScalar(IDbTransaction tran, string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbCommand cmd = BuildCommand(tran.Connection, tran, commandText, parameters))
            {
                try { return cmd.ExecuteScalar(); }
                finally { cmd.Parameters.Clear(); }
            }
        }
        #endregion

        #region ExecuteDataSet
        public DataSet ExecuteDataSet(string commandText, params IDbDataParameter[] parameters)
        {
            using (IDbConnection conn = GetConnection())
            {
                return ExecuteDataSet(conn, commandText, parameters);
            }
        }

        public DataSet ExecuteDataSet(IDbConnection conn, string commandText, params IDbDataParameter[] parameters)
        {
            return Fill(BuildCommand(conn, null, commandText, parameters));
        }

        public DataSet ExecuteDataSet(IDbTransaction tran, string commandText, params IDbDataParameter[] parameters)
        {
            return Fill(BuildCommand(tran.Connection, tran, commandText, parameters));
        }

        public DataSet GetDataSet(string commandText, params IDbDataParameter[] parameters)
        {
            return ExecuteDataSet(commandText, parameters);
        }

        DataSet Fill(IDbCommand cmd)
        {
            using (cmd)
            {
                try
                {
                    DataSet ds = new DataSet();
                    CreateDataAdapter(cmd).Fill(ds);
                    return ds;
                }
                finally { cmd.Parameters.Clear(); }
            }
        }
        #endregion

        #region ExecuteReader
        /// <summary>
        /// 读取器关闭时连接随之关闭
        /// </summary>
        public IDataReader ExecuteReader(string commandText, params IDbDataParameter[] parameters)
        {
            IDbConnection conn = GetConnection();
            try
            {
                IDbCommand cmd = BuildCommand(conn, null, commandText, parameters);
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }

        public IDataReader ExecuteReader(IDbConnection conn, string commandText, params IDbDataParameter[] parameters)
        {
            return BuildCommand(conn, null, commandText, parameters).ExecuteReader();
        }

        public IDataReader ExecuteReader(IDbTransaction tran, string commandText, params IDbDataParameter[] parameters)
        {
            return BuildCommand(tran.Connection, tran, commandText, parameters).ExecuteReader();
        }
        #endregion
    }

    /// <summary>
    /// SQL Server 执行器（System.Data.SqlClient）
    /// </summary>
    public abstract class MSSqlDbExecutor : DbExecutor
    {
        /// <summary>
        /// 连接字符串
        /// </summary>
        public abstract string ConnectionString { get; }

        protected override IDbConnection CreateDbConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        protected override IDbDataAdapter CreateDataAdapter(IDbCommand command)
        {
            return new SqlDataAdapter((SqlCommand)command);
        }

        public override IDbDataParameter CreateParameter(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }
    }
}
