using System;
using System.IO;
using System.Text;

namespace Tiger.App.Service.Tool
{
    /// <summary>
    /// 日志：写入程序目录 log\yyyyMMdd.log
    /// </summary>
    public static class Logs
    {
        private static readonly object sync = new object();

        public static void Debug(string tag, string msg)
        {
            Write("DEBUG", tag, msg);
        }

        public static void Error(string tag, string msg)
        {
            Write("ERROR", tag, msg);
        }

        private static void Write(string level, string tag, string msg)
        {
            try
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "\\log";
                lock (sync)
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.AppendAllText(dir + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".log",
                        string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}{4}", DateTime.Now, level, tag, msg, Environment.NewLine), Encoding.UTF8);
                }
            }
            catch
            {
            }
        }
    }
}
