/*
 * Reads and rewrites, line by line, the file whose path comes from message 290; both methods clear
 * its ReadOnly attribute first, leaving the file writable afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Tiger.Global
{
    /// <summary>
    /// 加速网络
    /// </summary>
    public class HostsHelper
    {
        /// <summary>
        /// 获取Hosts域名列表
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static List<string> GetHosts()
        {
            List<string> result;
            try
            {
                // Both methods resolve id 290, so they act on the same path.
                string path = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(290);
                if (!File.Exists(path))
                {
                    // A missing file gives an empty list rather than an error.
                    result = new List<string>();
                }
                else
                {
                    File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                    result = File.ReadAllLines(path).ToList<string>();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// 更新Hosts域名列表
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool UpdateHosts(List<string> domains)
        {
            try
            {
                string path = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(290);
                if (!File.Exists(path))
                {
                    // The handle from File.Create is disposed so that WriteAllLines can open the
                    // file.
                    File.Create(path).Dispose();
                    Thread.Sleep(500);
                }
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                // The list replaces the whole file content, so an empty list leaves an empty file.
                File.WriteAllLines(path, domains.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
