using System;
using System.IO;

namespace Tiger.Utility
{
    /// <summary>
    /// 服务端的文本日志：按日写入程序目录下 Log 文件夹（系统日志与错误日志各一个文件）。
    /// 写日志失败时不影响调用方。
    /// </summary>
    public static class LogUtility
    {
        private static readonly object locker = new object();

        public static void WriteSysLog(string msg)
        {
            Write("Sys", msg);
        }

        public static void WriteErrorLog(string msg)
        {
            Write("Error", msg);
        }

        private static void Write(string kind, string msg)
        {
            try
            {
                string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (locker)
                {
                    Directory.CreateDirectory(logPath);
                    File.AppendAllText(Path.Combine(logPath, kind + DateTime.Today.ToString("yyyyMMdd") + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
