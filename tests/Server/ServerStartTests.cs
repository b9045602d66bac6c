using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.Server
{
    public class ServerStartTests
    {
        [Fact]
        public void ServerWithoutSettingsSaysSoAndKeepsWaiting()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tiger.MiddleWare.Server.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardInput = true;
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            using (Process server = Process.Start(info))
            {
                try
                {
                    string line = server.StandardOutput.ReadLine();
                    Assert.StartsWith("MiddleWare: 设置或数据库未就绪", line);
                    // 控制器在后台等待数据库（每 30 秒重试），进程不退出
                    Thread.Sleep(2000);
                    Assert.False(server.HasExited);
                }
                finally
                {
                    if (!server.HasExited)
                    {
                        server.Kill();
                    }
                }
            }
        }
    }
}
