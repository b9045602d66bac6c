/*
 * Drains the shared pay_logs list to a per-day text file under the application's pay_log folder in
 * an endless loop. Each pass snapshots the list under locker, appends every snapshot entry, then
 * removes those entries by guid. Failures go to WriterErrorLogToDataBase and the loop still sleeps
 * before retrying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tiger.MiddleWare.Business
{
    public partial class GlobalHelper
    {
        /// <summary>
        /// 写支付日志
        /// </summary>
        private void ExportPayLogs()
        {
            while (true)
            {
                try
                {
                    List<PayLog> ls_pay_logs;
                    // The copy lets entries added after this point survive removal and wait for
                    // the next pass.
                    lock (locker) ls_pay_logs = pay_logs.FindAll(a => true).ToList();
                    if (ls_pay_logs.Count > 0)
                    {
                        string new_path = AppDomain.CurrentDomain.BaseDirectory + "\\pay_log";
                        if (!Directory.Exists(new_path))
                        {
                            Directory.CreateDirectory(new_path);
                        }
                        
                        // The date-based name starts a new file each day.
                        string filepath = new_path + "\\" + DateTime.Today.ToString("yyyyMMdd") + "_log.txt";
                        if (!File.Exists(filepath))
                        {
                            File.Create(filepath).Close();
                        }
                        lock (locker)
                        {
                            using (StreamWriter writer = File.AppendText(filepath))
                            {
                                foreach (PayLog lg in ls_pay_logs)
                                {
                                    writer.WriteLine(lg.date.ToString() + " >> " + lg.title + " >> " + lg.content);
                                }
                                writer.Flush();
                            }
                        }
                        // Matching by guid removes only written entries; if writing throws, this
                        // is skipped and entries are retried.
                        lock (locker) pay_logs.RemoveAll(a => ls_pay_logs.Exists(o => o.guid == a.guid));
                    }
                }
                catch (Exception ex)
                {
                    WriterErrorLogToDataBase("GlobalHelper-->WritePayLog", ex.Message);
                }
                finally
                {
                    // 0.2 minutes is 12 seconds.
                    Thread.Sleep(TimeSpan.FromMinutes(0.2));
                }
            }
        }
    }
}
