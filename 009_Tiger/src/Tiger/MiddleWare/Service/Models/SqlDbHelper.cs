using System.Data;

namespace Tiger.MiddleWare.DA
{
    /// <summary>服务端数据库访问入口：Global 为全局对象的数据库执行器</summary>
    public static class SqlDbHelper
    {
        public static SqlDbAccess Global
        {
            get { return new SqlDbAccess(Tiger.MiddleWare.Service.GlobalHelper._Global.GetDBHelper()); }
        }
    }

    /// <summary>在给定连接(及事务)上执行命令；无空白的命令文本按存储过程执行</summary>
    public class SqlDbAccess
    {
        private readonly Tiger.Utility.DbAccess.DbExecutor db;

        public SqlDbAccess(Tiger.Utility.DbAccess.DbExecutor executor)
        {
            db = executor;
        }

        public IDbConnection GetConnection()
        {
            return db.GetConnection();
        }

        public IDataReader ExecuteReader(IDbConnection conn, string sql, IDbDataParameter[] parameters)
        {
            if (conn.State != ConnectionState.Open) conn.Open();
            return db.ExecuteReader(conn, sql, parameters ?? new IDbDataParameter[0]);
        }

        public object ExecuteScalar(IDbConnection conn, IDbTransaction trans, string sql, IDbDataParameter[] parameters)
        {
            if (trans != null) return db.ExecuteScalar(trans, sql, parameters ?? new IDbDataParameter[0]);
            if (conn.State != ConnectionState.Open) conn.Open();
            return db.ExecuteScalar(conn, sql, parameters ?? new IDbDataParameter[0]);
        }

        public int ExecuteNonQuery(IDbConnection conn, IDbTransaction trans, string sql, IDbDataParameter[] parameters)
        {
            if (trans != null) return db.ExecuteNonQuery(trans, sql, parameters ?? new IDbDataParameter[0]);
            if (conn.State != ConnectionState.Open) conn.Open();
            return db.ExecuteNonQuery(conn, sql, parameters ?? new IDbDataParameter[0]);
        }
    }
}
