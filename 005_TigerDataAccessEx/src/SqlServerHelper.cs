using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using Tiger.DataAccessEx.Tools;

namespace Tiger.DataAccessEx
{
    /// <summary>
    /// SQL Server 实现（System.Data.SqlClient）。无事务时每条命令使用连接池中的独立连接，
    /// 事务期间所有命令共用事务的连接。命令文本不含空白时按存储过程执行。
    /// </summary>
    internal class SqlServerHelper : DbHelper, IDisposable
    {
        #region ==变量==
        private string m_ConnStr;
        private SqlTransaction m_Trans;
        #endregion

        public SqlServerHelper(string connStr)
        {
            this.m_ConnStr = connStr;
        }

        #region ==方法==
        /// <summary>
        /// 建立命令：连接、事务、命令类型与参数
        /// </summary>
        internal SqlCommand CreateCommand(string sqlText, IDbDataParameter[] sqlParams)
        {
            SqlConnection conn = this.m_Trans != null ? this.m_Trans.Connection : new SqlConnection(this.m_ConnStr);
            SqlCommand cmd = new SqlCommand(sqlText, conn, this.m_Trans);
            // 不含空白的命令文本是存储过程名
            cmd.CommandType = sqlText.Any(char.IsWhiteSpace) ? CommandType.Text : CommandType.StoredProcedure;
            AttachParameters(cmd, sqlParams);
            LogUtils.Debug(this.GetType(), cmd.CommandType + " \"" + sqlText + "\". {" + string.Join(",", sqlParams.SqlParamsToListstr().ToArray()));
            return cmd;
        }

        /// <summary>
        /// 打开命令的连接执行，无事务时执行后关闭连接
        /// </summary>
        private T Run<T>(SqlCommand cmd, Func<SqlCommand, T> exec)
        {
            if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
            try
            {
                return exec(cmd);
            }
            finally
            {
                if (this.m_Trans == null) cmd.Connection.Close();
            }
        }

        /// <summary>
        /// 存储过程的参数值：SqlParameter 直接加入，其余按位置赋给存储过程的参数
        /// </summary>
        private SqlCommand CreateProcedureCommand(string storedProcedureName, object[] parameterValues)
        {
            SqlCommand cmd = CreateCommand(storedProcedureName, null);
            if (parameterValues == null || parameterValues.Length == 0) return cmd;
            if (parameterValues.All(v => v is SqlParameter))
            {
                AttachParameters(cmd, parameterValues.Cast<IDbDataParameter>().ToArray());
                return cmd;
            }
            if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
            SqlCommandBuilder.DeriveParameters(cmd);
            int i = 0;
            foreach (SqlParameter p in cmd.Parameters)
            {
                if (p.Direction == ParameterDirection.ReturnValue) continue;
                if (i >= parameterValues.Length) break;
                object v = parameterValues[i++];
                p.Value = (v is SqlParameter) ? ((SqlParameter)v).Value : (v ?? DBNull.Value);
            }
            return cmd;
        }

        public override void Dispose()
        {
            if (this.m_Trans != null)
            {
                SqlConnection conn = this.m_Trans.Connection;
                this.m_Trans.Dispose();
                this.m_Trans = null;
                if (conn != null) conn.Close();
            }
        }

        public override void BeginTransaction()
        {
            if (this.m_Trans != null) return;
            SqlConnection conn = new SqlConnection(this.m_ConnStr);
            conn.Open();
            this.m_Trans = conn.BeginTransaction();
        }

        public override void CommitTransaction()
        {
            if (this.m_Trans == null) return;
            SqlConnection conn = this.m_Trans.Connection;
            this.m_Trans.Commit();
            this.m_Trans = null;
            conn.Close();
        }

        public override void RollbackTransaction()
        {
            if (this.m_Trans == null) return;
            SqlConnection conn = this.m_Trans.Connection;
            this.m_Trans.Rollback();
            this.m_Trans = null;
            conn.Close();
        }

        #region ==Execute==
        public override DataTable ExecuteDataTable(string sqlText)
        {
            return ExecuteDataTable(sqlText, null);
        }

        public override DataTable ExecuteDataTable(string sqlText, params IDbDataParameter[] sqlParams)
        {
            return ExecuteReader(sqlText, sqlParams).ReaderToTable("");
        }

        public override DataSet ExecuteDataSet(string sqlText, params IDbDataParameter[] sqlParams)
        {
            return Run(CreateCommand(sqlText, sqlParams), Fill);
        }

        public override int ExecuteNonQuery(string sqlText)
        {
            return ExecuteNonQuery(sqlText, null);
        }

        public override int ExecuteNonQuery(string sqlText, params IDbDataParameter[] sqlParams)
        {
            return Run(CreateCommand(sqlText, sqlParams), c => c.ExecuteNonQuery());
        }

        public override int ExecuteProcedureNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            return Run(CreateProcedureCommand(storedProcedureName, parameterValues), c => c.ExecuteNonQuery());
        }

        public override DbDataReader ExecuteReader(string sqlText)
        {
            return ExecuteReader(sqlText, null);
        }

        public override DbDataReader ExecuteReader(string sqlText, params IDbDataParameter[] sqlParams)
        {
            return OpenReader(CreateCommand(sqlText, sqlParams));
        }

        public override DbDataReader ExecuteReader(string storedProcedureName, ref IDbDataParameter[] sqlParams)
        {
            return OpenReader(CreateCommand(storedProcedureName, sqlParams));
        }

        /// <summary>
        /// 无事务时关闭读取器即关闭连接
        /// </summary>
        private DbDataReader OpenReader(SqlCommand cmd)
        {
            if (cmd.Connection.State != ConnectionState.Open) cmd.Connection.Open();
            return cmd.ExecuteReader(this.m_Trans == null ? CommandBehavior.CloseConnection : CommandBehavior.Default);
        }

        public override object ExecuteScalar(string sqlText)
        {
            return ExecuteScalar(sqlText, null);
        }

        public override object ExecuteScalar(string sqlText, params IDbDataParameter[] sqlParams)
        {
            return Run(CreateCommand(sqlText, sqlParams), c => c.ExecuteScalar());
        }

        public override DataSet ExecuteStoredProcedure(string storedProcedureName, params object[] parameterValues)
        {
            return Run(CreateProcedureCommand(storedProcedureName, parameterValues), Fill);
        }

        private static DataSet Fill(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }
        #endregion

        public override void UpdateTable(DataTable dt, string tableName)
        {
            List<string> columns = new List<string>();
            foreach (DataColumn column in dt.Columns)
                columns.Add(column.ColumnName);
            // 查询语句只用于让 SqlCommandBuilder 读取表结构
            SqlCommand cmd = CreateCommand("select " + string.Join(",", columns.ToArray()) + " from " + tableName, null);
            Run(cmd, c =>
            {
                SqlDataAdapter da = new SqlDataAdapter(c);
                SqlCommandBuilder builder = new SqlCommandBuilder(da);
                da.UpdateCommand = builder.GetUpdateCommand();
                da.InsertCommand = builder.GetInsertCommand();
                da.DeleteCommand = builder.GetDeleteCommand();
                return da.Update(dt);
            });
        }

        public override DbConnection GetConnection()
        {
            // 事务期间返回事务的连接，否则返回一个新的（未打开的）连接
            return this.m_Trans != null ? this.m_Trans.Connection : new SqlConnection(this.m_ConnStr);
        }
        #endregion
    }
}
