using System;
using System.Diagnostics;
using System.IO;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 启动中间件目录下的附属控制台程序（ServiceConsole、ScanCodeBuyConsole、MobileConsole、GlobalConsole）。
    /// 这些程序不在本方案内：找不到时不启动；已从本目录运行的不重复启动。
    /// MiddleWareController.Close 按进程名结束它们。
    /// </summary>
    public static class GlobalConsoleHandler
    {
        public static void StartZenraVexServiceConsole()
        {
            StartConsole("ServiceConsole", "");
        }

        public static void StartScanCodeBuyConsole(string name, string serialNo, string args)
        {
            StartConsole(name + "Console", serialNo + " \"" + args + "\"");
        }

        public static void StartMobileConsole(string args, string name, string serialNo)
        {
            StartConsole(name + "Console", serialNo + " \"" + args + "\"");
        }

        public static void StartGlobalConsole(string serialNo)
        {
            StartConsole("GlobalConsole", serialNo);
        }

        public static void UpgradeMonitoer()
        {
            StartConsole("UpgradeMonitoer", "");
        }

        private static void StartConsole(string processName, string arguments)
        {
            try
            {
                string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, processName + ".exe");
                if (!File.Exists(exePath))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.GlobalConsoleHandler.StartConsole_010", "未找到" + exePath);
                    return;
                }
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        if (process.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                        {
                            return;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                ProcessStartInfo info = new ProcessStartInfo(exePath, arguments);
                info.UseShellExecute = false;
                info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(info);
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.GlobalConsoleHandler.StartConsole_020", processName + ex.ToString());
            }
        }
    }
}
