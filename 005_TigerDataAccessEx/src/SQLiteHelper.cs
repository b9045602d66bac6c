using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;

using Tiger.DataAccessEx.Tools;

namespace Tiger.DataAccessEx
{
    /// <summary>
    /// Wraps one SQLite connection and at most one pending transaction. Most execute methods open
    /// the connection on first use and leave it open until Dispose. They also enlist each new
    /// command in the pending transaction when there is one.
    /// </summary>
    internal class SQLiteHelper : DbHelper, IDisposable
    {
        #region ==变量==
        /// <summary>
        /// Holds the SQLiteConnection built in the constructor. It is stored as object and cast
        /// back at every use.
        /// </summary>
        private object m_Conn;//SQLiteConnection
        /// <summary>
        /// Stays null while no transaction is pending. BeginTransaction sets it, and a successful
        /// commit or rollback clears it.
        /// </summary>
        private object m_Trans;//SQLiteTransaction
        #endregion

        public SQLiteHelper(string connStr)
        {
            // The connection is only constructed here, not opened. Opening happens lazily in the
            // execute methods.
            this.m_Conn = new SQLiteConnection(connStr);
        }

        #region ==方法==
        public override void Dispose()
        {
            // Closing is skipped when the connection is already closed, so a second Dispose call
            // does nothing.
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Closed)
                ((SQLiteConnection)this.m_Conn).Close();
        }

        public override void BeginTransaction()
        {
            // This method does not open the connection, so it must already be open. A call while a
            // transaction is pending is ignored, so transactions do not nest.
            if (this.m_Trans == null)
                this.m_Trans = ((SQLiteConnection)this.m_Conn).BeginTransaction();
        }

        public override void CommitTransaction()
        {
            if (this.m_Trans != null)
            {
                ((SQLiteTransaction)this.m_Trans).Commit();
                // Clearing the field lets the next BeginTransaction start a new transaction. If
                // Commit throws, this line is not reached and the field stays set.
                this.m_Trans = null;
            }
        }

        #region ==Execute==
        public override DataTable ExecuteDataTable(string sqlText)
        {
            // Passes a null array, which the two-argument overload hands on unchanged to
            // ExecuteReader.
            return ExecuteDataTable(sqlText, null);
        }

        public override DataTable ExecuteDataTable(string sqlText, params IDbDataParameter[] sqlParams)
        {
            // The query goes through ExecuteReader, so it is logged and runs inside any pending
            // transaction. ReaderToTable then turns the rows into a table named with an empty
            // string.
            return ExecuteReader(sqlText, sqlParams).ReaderToTable("");
        }

        public override DataSet ExecuteDataSet(string sqlText, params IDbDataParameter[] sqlParams)
        {
            // Unlike its siblings, this method neither logs nor opens the connection. The
            // adapter's Fill opens a closed connection itself and closes it again afterwards.
            SQLiteCommand cmd = new SQLiteCommand(sqlText, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            AttachParameters(cmd, sqlParams);


            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill adds one DataTable to the set for each result set the statement returns.
            da.Fill(ds);
            return ds;
        }

        public override int ExecuteNonQuery(string sqlText)
        {
            return ExecuteNonQuery(sqlText, null);
        }

        public override int ExecuteNonQuery(string sqlText, params IDbDataParameter[] sqlParams)
        {
            // The log line is written before the connection is opened, so the statement appears
            // even when opening fails.
            LogUtils.Debug(this.GetType(), "nonquery \"" + sqlText + "\". {" + string.Join(",", sqlParams.SqlParamsToListstr().ToArray()));
            // Once opened, the connection stays open for later calls; only Dispose closes it.
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd = new SQLiteCommand(sqlText, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            AttachParameters(cmd, sqlParams);

            // Returns the number of rows the statement changed.
            return cmd.ExecuteNonQuery();
        }

        public override int ExecuteProcedureNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd = new SQLiteCommand(storedProcedureName, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            cmd.CommandType = CommandType.StoredProcedure;

            string paramStr = "";
            // For a null or empty array, no parameters are bound and the log shows an empty
            // parameter list.
            if (parameterValues != null && parameterValues.Length != 0)
            {
                string[] strs = new string[parameterValues.Length];
                for (int i = 0; i < parameterValues.Length; i++)
                {
                    // Each value is stringified for the log and bound to the command in order.
                    // A null element throws here, before the procedure runs.
                    strs[i] = parameterValues[i].ToString();
                    // Parameters are added without names, so they bind by position in array order.
                    cmd.Parameters.AddWithValue(null, parameterValues[i]);
                }
                // For example, the values 5 and "a" are logged as "5,a".
                paramStr = string.Join(",", strs);
            }
            LogUtils.Debug(this.GetType(), "nonquery-proc \"" + storedProcedureName + "\". {" + paramStr);
            return cmd.ExecuteNonQuery();
        }

        public override DbDataReader ExecuteReader(string sqlText)
        {
            return ExecuteReader(sqlText, null);
        }

        public override DbDataReader ExecuteReader(string sqlText, params IDbDataParameter[] sqlParams)
        {
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd;
            if (this.m_Trans != null)
            {
                cmd = new SQLiteCommand(sqlText, (SQLiteConnection)this.m_Conn);
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            }
            else
            {
                cmd = new SQLiteCommand(sqlText, (SQLiteConnection)this.m_Conn);
            }
            AttachParameters(cmd, sqlParams);

            LogUtils.Debug(this.GetType(), "query \"" + sqlText + "\". {" + string.Join(",", sqlParams.SqlParamsToListstr().ToArray()));
            // The reader is returned open, and the caller must dispose it. The connection itself
            // stays open after the reader closes.
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// The parameter array is taken by ref but is never reassigned here.
        /// </summary>
        public override DbDataReader ExecuteReader(string storedProcedureName, ref IDbDataParameter[] sqlParams)
        {
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd = new SQLiteCommand(storedProcedureName, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            cmd.CommandType = CommandType.StoredProcedure;
            AttachParameters(cmd, sqlParams);

            // The log is written after the parameters are attached, just before the procedure
            // runs.
            LogUtils.Debug(this.GetType(), "query-proc \"" + storedProcedureName + "\". {" + string.Join(",", sqlParams.SqlParamsToListstr().ToArray()));
            return cmd.ExecuteReader();
        }

        public override object ExecuteScalar(string sqlText)
        {
            return ExecuteScalar(sqlText, null);
        }

        public override object ExecuteScalar(string sqlText, params IDbDataParameter[] sqlParams)
        {
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd = new SQLiteCommand(sqlText, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;
            AttachParameters(cmd, sqlParams);

            LogUtils.Debug(this.GetType(), "scalar \"" + sqlText + "\". {" + string.Join(",", sqlParams.SqlParamsToListstr().ToArray()));
            // Returns the first column of the first row, or null when the query yields no rows.
            return cmd.ExecuteScalar();
        }

        public override DataSet ExecuteStoredProcedure(string storedProcedureName, params object[] parameterValues)
        {
            SQLiteCommand cmd;
            // Here the connection is opened explicitly. Because it is already open, the later Fill
            // leaves it open instead of closing it.
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            cmd = new SQLiteCommand(storedProcedureName, (SQLiteConnection)this.m_Conn);
            cmd.CommandType = CommandType.StoredProcedure;
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;

            string paramStr = "";
            if (parameterValues != null && parameterValues.Length != 0)
            {
                string[] strs = new string[parameterValues.Length];
                for (int i = 0; i < parameterValues.Length; i++)
                {
                    // A null element throws at this point, before the command runs.
                    strs[i] = parameterValues[i].ToString();
                    cmd.Parameters.AddWithValue(null, parameterValues[i]);
                }
                paramStr = string.Join(",", strs);
            }
            LogUtils.Debug(this.GetType(), "ds-proc \"" + storedProcedureName + "\". {" + paramStr);

            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill produces one table for each result set of the procedure.
            da.Fill(ds);
            return ds;
        }

        #endregion

        public override void RollbackTransaction()
        {
            // Rolling back only happens when a transaction is pending. Afterwards the field is
            // cleared so a new one can begin.
            if (this.m_Trans != null)
            {
                ((SQLiteTransaction)this.m_Trans).Rollback();
                this.m_Trans = null;
            }
        }

        public override void UpdateTable(DataTable dt, string tableName)
        {
            List<string> columns = new List<string>();
            foreach (DataColumn column in dt.Columns)
                columns.Add(column.ColumnName);
            // Builds a select over exactly the table's columns. For example, columns Id and Name
            // with table T give "select Id,Name from T". Names are joined unquoted.
            string sql = "select " + string.Join(",", columns.ToArray()) + " from " + tableName;
            LogUtils.Debug(this.GetType(), "update \"" + sql + "\". {");
            if (((SQLiteConnection)this.m_Conn).State != ConnectionState.Open) ((SQLiteConnection)this.m_Conn).Open();
            SQLiteCommand cmd = new SQLiteCommand(sql, (SQLiteConnection)this.m_Conn);
            if (this.m_Trans != null)
                cmd.Transaction = (SQLiteTransaction)this.m_Trans;

            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            // The builder derives its commands from the select's schema. The select must return a
            // primary-key or unique column for the update and delete commands to be generated.
            SQLiteCommandBuilder builder = new SQLiteCommandBuilder(da);
            da.UpdateCommand = builder.GetUpdateCommand();//为DA自动生成Update命令
            da.InsertCommand = builder.GetInsertCommand();//为DA自动生成Insert命令
            da.DeleteCommand = builder.GetDeleteCommand();//为DA自动生成Delete命令
            // Each row is applied according to its RowState: added rows are inserted, modified
            // rows updated and deleted rows deleted. Rows that succeed then have their changes
            // accepted.
            da.Update(dt);//进行数据集更新

            return;
        }

        public override DbConnection GetConnection()
        {
            // Returns the helper's own connection instance, so closing it from outside also
            // affects this helper.
            return (DbConnection)this.m_Conn;
        }
        #endregion
    }
}
