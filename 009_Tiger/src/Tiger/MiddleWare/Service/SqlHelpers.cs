using System.Data;
using System.Data.SqlClient;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 按连接串直接执行的 SQL Server 执行器；不含空白的命令文本按存储过程执行
    /// </summary>
    public static class SqlHelpers
    {
        public static object ExecuteScalar(string connectionString, string commandText, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(commandText, conn))
            {
                cmd.CommandType = commandText.Trim().IndexOfAny(new char[] { ' ', '\t', '\r', '\n' }) < 0 ? CommandType.StoredProcedure : CommandType.Text;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
