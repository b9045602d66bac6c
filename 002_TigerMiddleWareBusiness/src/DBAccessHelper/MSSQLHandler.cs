using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Tiger.Utility.DbAccess;

namespace Tiger.MiddleWare.Business.DBAccessHelper
{
    /// <summary>
    /// 中间件的数据库执行器：连接字符串为静态，由 SetSqlConnection 设置，GetDBHelper 每次新建的实例共用
    /// </summary>
    public class MSSQLHandler : MSSqlDbExecutor
    {
        static string _connectionString;
        static bool _connected;

        public override string ConnectionString { get { return _connectionString; } }

        /// <summary>
        /// 最近一次 SetSqlConnection 是否连接成功
        /// </summary>
        public static bool IsConnected { get { return _connected; } }

        /// <summary>
        /// 设置连接字符串并打开一次测试连接；失败时返回 false，msg 为“数据库连接失败：…”
        /// </summary>
        public static bool SetSqlConnection(string cnstr, ref Message msg)
        {
            _connected = false;
            _connectionString = cnstr;
            try
            {
                using (SqlConnection conn = new SqlConnection(cnstr))
                {
                    conn.Open();
                }
                _connected = true;
                return true;
            }
            catch (Exception ex)
            {
                if (msg == null) msg = new Message();
                msg.Append("数据库连接失败：" + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// 锁定数据库选项：保持一个打开的连接（其程序名即中间件版本），使其它中间件实例的检查看到本实例
    /// </summary>
    public class ConnectionHolder
    {
        public string cnstr;

        /// <summary>
        /// 打开连接并一直保持；连接断开后每 30 秒重连
        /// </summary>
        public void an()
        {
            // 不阻止进程退出
            Thread.CurrentThread.IsBackground = true;
            while (true)
            {
                try
                {
                    using (SqlConnection conn = new SqlConnection(cnstr))
                    {
                        conn.Open();
                        while (conn.State == ConnectionState.Open)
                        {
                            Thread.Sleep(30000);
                            using (SqlCommand cmd = new SqlCommand("select 1", conn))
                                cmd.ExecuteScalar();
                        }
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(30000);
                }
            }
        }
    }
}
