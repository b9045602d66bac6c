/*
 * Appends a timestamped line to Log\Log.txt beside the entry executable, creating both when
 * absent; each call opens and closes the file itself.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;



namespace Tiger.MiddleWare.WinService
{
    public   class LogHelper
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteLog(string str)
        {
                // CodeBase is a file URI, so its directory keeps a file: prefix that the
                // replacements strip.
                string path = (Path.GetDirectoryName((Assembly.GetEntryAssembly().GetName().CodeBase)) + "\\Log").Replace("file:\\", "").Replace("file:", "");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string fileFullPath = path + "\\Log.txt";
                if (!File.Exists(fileFullPath))
                {
                    // Closing the stream from Create releases its handle before AppendText reopens
                    // the file.
                    File.Create(fileFullPath).Close();
                }
                StreamWriter sw = File.AppendText(fileFullPath);
                try
                {
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + str);
                    sw.Flush();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }  
        }
    }
}
