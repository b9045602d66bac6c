/*
 * On start, the service kills any running MiddleWare processes, launches a fresh MiddleWare.exe
 * from its base directory and keeps that handle. On stop, it kills processes under several names
 * and, on Unix, the kept handle. Static helpers read string values from subkeys under
 * HKEY_LOCAL_MACHINE and create a subkey when it is missing. Exceptions in construction, start and
 * stop are written through LogHelper instead of being thrown, and a start failure stops the
 * service.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.ServiceProcess;

namespace Tiger.MiddleWare.WinService
{
    public class Service1 : ServiceBase
    {
        /// <summary>
        /// Default application name used by the one-argument GetRegisterValue; the static
        /// constructor sets it to LocalSys.
        /// </summary>
        public static string AppName;
        bool isRun = false;
        /// <summary>
        /// The launched MiddleWare.exe; under Mono it runs as a "mono" process, which the kill by
        /// name in OnStop does not find.
        /// </summary>
        Process middleWare;
        /// <summary>
        /// Composite-format template whose {0} receives an application name, so LocalSys yields the
        /// template path ending in LocalSys, opened under LocalMachine.
        /// </summary>
        static string _RegisterKey_AppFolder;
        static string _AppName;
        private System.ComponentModel.IContainer components;

        public Service1()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.ToString());
            }
        }

        static Service1()
        {
            AppName = "LocalSys";
            _RegisterKey_AppFolder = @"SOFTWARE\Tiger\MiddleWare\{0}";
            _AppName = string.Empty;
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // Existing MiddleWare processes are killed so the newly launched one does not run
                // alongside them.
                Process[] ProcTigerClient = Process.GetProcessesByName("MiddleWare");
                if (ProcTigerClient.Length > 0)
                {
                    foreach (var p in ProcTigerClient)
                    {
                        p.Kill();
                    }
                }
                var proc = new Process();
                // BaseDirectory ends with a path separator on Windows but not under mono-service.
                proc.StartInfo.FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MiddleWare.exe");
                // Mono cannot shell-execute an exe; started directly it runs the assembly under mono.
                proc.StartInfo.UseShellExecute = Environment.OSVersion.Platform != PlatformID.Unix;
                proc.Start();
                // Kept for OnStop, which kills it only on Unix, where the name-based search does
                // not find it.
                middleWare = proc;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.ToString());
                // Asks for the service to stop on any failure, such as a missing MiddleWare.exe,
                // so it does not stay running without its child process.
                this.Stop();
            }
        }
        /// <summary>
        /// Opens the application's subkey writable; when it is absent, creates it and reopens it
        /// read-only. On any exception, such as lacking rights to HKLM, logs and returns null.
        /// </summary>
        private static Microsoft.Win32.RegistryKey GetRegistryKey(object appName)
        {

            Microsoft.Win32.RegistryKey res=null;
            try
            {
                string key = string.Format(_RegisterKey_AppFolder, appName);
                res = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey(key, true);
                if (res == null)
                {
                    Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key);
                    res = Microsoft.Win32.Registry.LocalMachine
                   .OpenSubKey(key);
                }
                return res;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(@"GetRegistryKey报错：" + ex.ToString());
                res = null;
            }
            return res;
        }
        public static string GetRegisterValue(string key)
        {
            return GetRegisterValue(AppName, key);
        }
        /// <summary>
        /// Same lookup as the two-argument GetRegisterValue, with path used as the application name
        /// in the key template.
        /// </summary>
        public static string GetSoftwareRegisterValue(string path, string key)
        {
            Microsoft.Win32.RegistryKey reg = GetRegistryKey(path);
            if (reg == null)
            {
                return string.Empty;
            }
            // A missing value returns the empty-string default instead of null.
            var res = reg.GetValue(key, string.Empty).ToString();
            reg.Close();
            return res;
        }
        public static string GetRegisterValue(string appName, string key)
        {
            Microsoft.Win32.RegistryKey reg = GetRegistryKey(appName);
            if (reg == null)
            {
                return string.Empty;
            }
            var res = reg.GetValue(key, string.Empty).ToString();
            reg.Close();
            return res;
        }
        /// <summary>
        /// Kills every process found under MiddleWare and the three related names, one group after
        /// another. An exception from any Kill skips the remaining steps and is logged.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                Process[] ProcTigerClient = Process.GetProcessesByName("MiddleWare");
                if (ProcTigerClient.Length > 0)
                {
                    foreach (var p in ProcTigerClient)
                    {
                        p.Kill();
                    }
                }

                Process[] ProcWindServerMonitor = Process.GetProcessesByName("middleWare_client.1");
                if (ProcWindServerMonitor.Length > 0)
                {
                    foreach (var p in ProcWindServerMonitor)
                    {
                        p.Kill();
                    }
                }

                ProcWindServerMonitor = Process.GetProcessesByName("middleWare_client.2");
                if (ProcWindServerMonitor.Length > 0)
                {
                    foreach (var p in ProcWindServerMonitor)
                    {
                        p.Kill();
                    }
                }

                ProcWindServerMonitor = Process.GetProcessesByName("middleWare_process");
                if (ProcWindServerMonitor.Length > 0)
                {
                    foreach (var p in ProcWindServerMonitor)
                    {
                        p.Kill();
                    }
                }

                // Killed only on Unix and only while still running, since calling Kill on an
                // exited process throws.
                if (middleWare != null && Environment.OSVersion.Platform == PlatformID.Unix && !middleWare.HasExited) middleWare.Kill();

                GC.Collect();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "TigerServiceForAdvanceMiddleWare";
        }

        #endregion
    }
}
