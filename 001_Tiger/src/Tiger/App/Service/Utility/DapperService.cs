/*
 * Builds a new, unopened SqlConnection from the given connection string, and the caller must open
 * and dispose it.
 */
using System.Data.SqlClient;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// Dapper帮助类
    /// </summary>
    public class DapperService
    {
        /// <summary>
        /// 获取连接对象
        /// </summary>
        public static SqlConnection CreateChannel(string connectionString)
        {
            // Each call creates a separate connection object, so callers never share one.
            SqlConnection connection = new SqlConnection(connectionString);
            return connection;
        }
    }
}
