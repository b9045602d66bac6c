using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI;
using Xunit;

namespace Tests.Console
{
    public partial class ConsoleTests
    {
        /// <summary>
        /// 本机的 SQL Server 登录应答：只应答预登录与登录，之后断开，于是连接测试通过，其后的查询失败
        /// </summary>
        static TcpListener LoginOnlySqlServer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            BinaryReader reader = new BinaryReader(stream);
                            // 预登录：不加密；登录：LOGINACK（TDS 7.4）与 DONE
                            foreach (byte[] body in new[]
                            {
                                new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 },
                                new byte[] { 0xAD, 10, 0, 1, 0x74, 0, 0, 4, 0, 11, 0, 0, 0, 0xFD, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
                            })
                            {
                                byte[] header = reader.ReadBytes(8);
                                reader.ReadBytes((header[2] << 8 | header[3]) - 8);
                                byte[] packet = new byte[body.Length + 8];
                                packet[0] = 4; packet[1] = 1; packet[3] = (byte)packet.Length; packet[6] = 1;
                                body.CopyTo(packet, 8);
                                stream.Write(packet, 0, packet.Length);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void Start_launches_the_server_which_the_timer_shows_running_and_stop_ends()
        {
            // 控制台从 <其目录>\Tiger.MiddleWare.Server\ 启动服务端：放上构建出的服务端
            string serverDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tiger.MiddleWare.Server");
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../bin/Tiger.MiddleWare.Server"));
            Directory.CreateDirectory(serverDir);
            foreach (string file in Directory.GetFiles(built))
            {
                File.Copy(file, Path.Combine(serverDir, Path.GetFileName(file)), true);
            }
            // 测试程序域的目录不以分隔符结尾，启动行拼出的 "...Debug\Tiger.MiddleWare.Server\..." 让 mono 在上一级目录找程序集；
            // 控制台自己运行时（bin/ 以分隔符结尾）不会如此，这里用 MONO_PATH 给出服务端目录
            string monoPath = Environment.GetEnvironmentVariable("MONO_PATH");
            Environment.SetEnvironmentVariable("MONO_PATH", serverDir);
            // Enlist=false：之前的 WCF 测试可能在本线程留下已完成的环境事务（见 README）
            TcpListener sql = LoginOnlySqlServer();
            MiddleWareArgs before = GlobalHelper._Global._MiddleWareArgs;
            string connection = GlobalHelper._Global.GetDBHelper().ConnectionString;
            GlobalHelper._Global._MiddleWareArgs = new MiddleWareArgs { Product = new Tiger.Utility.Product.ProductInfo() };
            GlobalHelper._Global.SetSqlConnection("Data Source=127.0.0.1," + ((IPEndPoint)sql.LocalEndpoint).Port + ";User ID=u;Password=p;Pooling=false;Enlist=false");
            FrmMain form = new FrmMain();
            Process server = null;
            try
            {
                ShowAndPump(form);
                Pump(3500);
                WithBoxes(() => Field<ToolStripButton>(form, "tsb_start").PerformClick());
                server = Field<Process>(form, "server");
                Assert.NotNull(server);
                Pump(3500);
                Assert.False(server.HasExited);
                Assert.True(Field<ToolStripButton>(form, "tsb_stop").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_start").Enabled);

                Field<ToolStripButton>(form, "tsb_stop").PerformClick();
                Assert.True(server.WaitForExit(5000));
                Pump(3500);
                Assert.True(Field<ToolStripButton>(form, "tsb_start").Enabled);
                Assert.False(Field<ToolStripButton>(form, "tsb_stop").Enabled);
            }
            finally
            {
                if (server != null && !server.HasExited) server.Kill();
                CloseForm(form);
                sql.Stop();
                GlobalHelper._Global._MiddleWareArgs = before;
                Tiger.MiddleWare.Business.Message msg = null;
                Tiger.MiddleWare.Business.DBAccessHelper.MSSQLHandler.SetSqlConnection(connection, ref msg);
                Environment.SetEnvironmentVariable("MONO_PATH", monoPath);
                Directory.Delete(serverDir, true);
            }
        }
    }
}
