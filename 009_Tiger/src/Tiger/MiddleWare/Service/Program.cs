using System;
using System.IO;
using System.Threading;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// Tiger.MiddleWare.Server.exe：打开中间件服务，退出时关闭。
    /// 控制台以 "-C:&lt;配置文件&gt;" 传入配置文件的路径。
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("-C:", StringComparison.OrdinalIgnoreCase) && File.Exists(arg.Substring(3)))
                {
                    AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", Path.GetFullPath(arg.Substring(3)));
                }
            }
            ManualResetEvent exit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; exit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => exit.Set();
            MiddleWareController.Instance.Open();
            if (!GlobalHelper._GlobalState)
            {
                // 设置或数据库未就绪：控制器在后台每 30 秒重试
                Console.WriteLine("MiddleWare: " + GlobalHelper._GlobalMsg.ToString());
            }
            exit.WaitOne();
            // 主机未打开时（数据库未就绪）没有可关闭的
            if (MiddleWareController.Instance.State == System.ServiceModel.CommunicationState.Opened)
            {
                MiddleWareController.Instance.Close();
            }
            // 结束等待数据库的后台线程
            Environment.Exit(0);
        }
    }
}
