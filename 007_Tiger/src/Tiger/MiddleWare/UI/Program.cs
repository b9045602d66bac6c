using System;
using System.IO;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    static class Program
    {
        /// <summary>
        /// 注册表应用名，与服务端 MiddleWareController.AppName 相同，两边读同一套配置
        /// </summary>
        public static string AppName = "MiddleWareService";

        /// <summary>
        /// 没有 Windows 服务管理器时，由本程序以子进程方式运行服务端
        /// </summary>
        public static bool IsDoubleRun = Environment.OSVersion.Platform != PlatformID.Win32NT;

        /// <summary>
        /// 应用程序的主入口点，同一时间只运行一个实例
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (FileStream single = new FileStream(Path.Combine(Path.GetTempPath(), AppName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    single.Lock(0, 1);
                }
                catch (IOException)
                {
                    MessageBox.Show("程序已经在运行中！");
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FrmMain());
            }
        }
    }
}
