/*
 * Writes log entries as plain text files, with one folder per level and one file per day. Debug,
 * Error and Info pass a level name, the caller's type name and the message to WriteLog. WriteLog
 * resolves the log root once, creates folders as needed and appends a timestamped entry,
 * swallowing any failure.
 */
using System;
using System.Reflection;
using System.Web;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tiger.DataAccessEx.Tools
{
    public class LogUtils
    {
        /// <summary>
        /// Cached log root; WriteLog computes it on first use while empty, and a non-empty value
        /// assigned beforehand is used as is.
        /// </summary>
        public static string path = "";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(Type type, string msg)
        {
            WriteLog("Debug", type.ToString(), msg);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(Type type, string msg, Exception ex)
        {
            // ex.ToString() runs outside WriteLog's try block, so a null ex throws here; message
            // and exception text are joined with no separator.
            WriteLog("Error", type.ToString(), msg + ex.ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(Type type, string msg)
        {
            // Empty messages are dropped for Error and Info, though Debug still writes them.
            if (msg == "") return;
            WriteLog("Error", type.ToString(), msg);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(Type type, string msg)
        {
            if (msg == "") return;
            WriteLog("Info", type.ToString(), msg);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static MethodInfo GetMethod(string name, out object logger)
        {
            try
            {
                Type[] types = new Type[] { typeof(string) };
                logger = Assembly.Load("Tiger.Kernel.Log").GetType("Tiger.Kernel.Log.TigerLogger").
                    GetMethod("GetLogger", types).Invoke(null, new object[] { Assembly.GetCallingAssembly().FullName });
                Type[] writeLogTypes = new Type[] { typeof(string) };
                return logger.GetType().GetMethod(name, writeLogTypes);
            }
            catch
            {
                logger = null;
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteLog(object type, object className, object content)
        {
            try
            {
                if (path == "")
                {
                    // Outside a web request the root becomes a LogFile folder beside the executing
                    // assembly, since GetDirectoryName strips the file name from Location.
                    string currentDir = Assembly.GetExecutingAssembly().Location;
                    if (HttpContext.Current != null)
                    {
                        currentDir = HttpContext.Current.Server.MapPath("~/LogFile/");
                    }
                    path = Path.GetDirectoryName(currentDir) + "/LogFile/";
                }
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (!Directory.Exists(path + "/" + type))
                {
                    Directory.CreateDirectory(path + "/" + type);
                }

                DateTime dt;
                string now;
                dt = DateTime.Now;
                now = dt.ToString("yyyy-MM-dd");
                string strPath;
                strPath = path + "/" + type + "/" + now + ".txt";
                StreamWriter sw = File.AppendText(strPath);
                // Each entry is the timestamp, a tab and the class name, then CRLF and the
                // content; WriteLine ends it with one more line break.
                string str = dt.ToString("yyyy-MM-dd HH:mm:ss\t") + className + "\r\n" + content;
                sw.WriteLine(str);
                sw.Close();
            }
            catch
            {
            }
        }
    }
}
