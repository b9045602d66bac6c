using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Tiger.App.Service;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;

namespace Tests.AppService
{
    /// <summary>
    /// A database that records every command text and answers with empty results (or a table
    /// given for a text fragment), so the handlers run without SQL Server.
    /// </summary>
    public class RecordingDbHelper : DbHelper
    {
        public readonly List<string> Commands = new List<string>();
        public readonly List<IDbDataParameter> Parameters = new List<IDbDataParameter>();
        public readonly Dictionary<string, DataTable> Tables = new Dictionary<string, DataTable>();

        private DataTable Answer(string sql, IDbDataParameter[] ps)
        {
            Commands.Add(sql);
            if (ps != null) Parameters.AddRange(ps);
            foreach (var pair in Tables)
                if (sql != null && sql.Contains(pair.Key)) return pair.Value.Copy();
            return new DataTable();
        }

        public override void BeginTransaction() { }
        public override void CommitTransaction() { }
        public override void RollbackTransaction() { }
        public override void Dispose() { }
        public override DataTable ExecuteDataTable(string sqlText) { return Answer(sqlText, null); }
        public override DataTable ExecuteDataTable(string sqlText, params IDbDataParameter[] sqlParams) { return Answer(sqlText, sqlParams); }
        public override DataSet ExecuteDataSet(string sqlText, params IDbDataParameter[] sqlParams) { var ds = new DataSet(); ds.Tables.Add(Answer(sqlText, sqlParams)); return ds; }
        public override int ExecuteNonQuery(string sqlText) { Answer(sqlText, null); return 1; }
        public override int ExecuteNonQuery(string sqlText, params IDbDataParameter[] sqlParams) { Answer(sqlText, sqlParams); return 1; }
        public override int ExecuteProcedureNonQuery(string storedProcedureName, params object[] parameterValues) { Answer(storedProcedureName, null); return 1; }
        public override DbDataReader ExecuteReader(string sqlText) { return Answer(sqlText, null).CreateDataReader(); }
        public override DbDataReader ExecuteReader(string sqlText, params IDbDataParameter[] sqlParams) { return Answer(sqlText, sqlParams).CreateDataReader(); }
        public override DbDataReader ExecuteReader(string storedProcedureName, ref IDbDataParameter[] sqlParams) { return Answer(storedProcedureName, sqlParams).CreateDataReader(); }
        public override object ExecuteScalar(string sqlText) { return ExecuteScalar(sqlText, null); }
        public override object ExecuteScalar(string sqlText, params IDbDataParameter[] sqlParams) { var t = Answer(sqlText, sqlParams); return t.Rows.Count > 0 ? t.Rows[0][0] : null; }
        public override DataSet ExecuteStoredProcedure(string storedProcedureName, params object[] parameterValues) { var ds = new DataSet(); ds.Tables.Add(Answer(storedProcedureName, null)); return ds; }
        public override DbConnection GetConnection() { return null; }
        public override void UpdateTable(DataTable dt, string tableName) { }

        public string All { get { return string.Join("\n", Commands); } }

        public object Param(string name)
        {
            var p = Parameters.FindLast(x => x.ParameterName.TrimStart('@') == name.TrimStart('@'));
            return p == null ? null : p.Value;
        }
    }

    /// <summary>
    /// The app service in middleware mode (every serial uses the main database) with the
    /// recording database as that main database.
    /// </summary>
    public static class AppServiceFixture
    {
        public static ClientService Service(out RecordingDbHelper db)
        {
            var service = new ClientService();
            ConnectionSetting.IsMiddleWare = true;
            db = new RecordingDbHelper();
            typeof(ConnectionSetting).GetField("mainDbHelper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, db);
            return service;
        }

        /// <summary>A device that has logged in.</summary>
        public static string LoggedIn()
        {
            string uuid = Guid.NewGuid().ToString("N");
            SessionManager.Instance.AddOrUpdateSession(uuid, true);
            return uuid;
        }
    }
}
