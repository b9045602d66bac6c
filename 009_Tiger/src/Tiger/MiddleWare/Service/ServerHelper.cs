using System.Data.SqlClient;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// OMC 查询服务端信息
    /// </summary>
    public static class ServerHelper
    {
        /// <summary>
        /// 全局连接串所指的数据库服务器（只取服务器名，不含账号和密码）
        /// </summary>
        public static string GetDatabaseConnection(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                return "";
            }
            return new SqlConnectionStringBuilder(connectionString).DataSource;
        }
    }
}
