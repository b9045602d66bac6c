/*
 * Drives the console window that starts, stops and watches the middleware server, either as a
 * child process launched from the install folder or as the Windows service named Tiger.MiddleWare,
 * chosen by Program.IsDoubleRun. FrmMain_Load makes the first start, StartServer checks settings,
 * database and registration before launching, and timer1_Tick re-derives the toolbar state every
 * three seconds from what is actually running. Load also starts worker threads for error counting,
 * announcements, upgrade packages, server health and timed restarts, which reach controls only
 * through Invoke. The isCheck flag, written by the timer and read by CheckServer, is the main
 * state shared between the UI thread and those workers.
 */
#region

using System;
using System.Data;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI.Properties;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.Utility.WcfService;
using Tiger.Utility.Windows;
using TigerData.Client.Model.ClientDataModels;

#endregion


namespace Tiger.MiddleWare.UI
{
    public partial class FrmMain : FrmNewBase
    {
        /// <summary>
        /// Created only in service mode and null in child-process mode, so every use sits behind a
        /// !Program.IsDoubleRun branch.
        /// </summary>
        private ServiceController _service;
        /// <summary>
        /// The server this console started; under Mono it runs as a "mono" process, which the
        /// lookups by name below do not find.
        /// </summary>
        private System.Diagnostics.Process server;
        /// <summary>
        /// True while the last timer tick saw the server running; CheckServer polls the server on
        /// its worker thread only while this holds.
        /// </summary>
        private bool isCheck;

        public FrmMain()
        {
            InitializeComponent();
            // 服务方式下控制 008 安装的 Windows 服务；按钮状态由 timer1 每 3 秒刷新
            if (!Program.IsDoubleRun)
            {
                // The name must match the installed service; Refresh is called before each status
                // read below because ServiceController caches Status.
                _service = new ServiceController("Tiger.MiddleWare");
            }
            // Starts the 3000 ms polling that keeps the start, stop and online buttons in step
            // with the real state.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Runs in stages and returns at the first stage that fails, leaving the reason in
        /// lblErrMsg: settings, database connection, registration, then launching the server. It
        /// catches its own exceptions, so callers only ever see message boxes or label text.
        /// </summary>
        private void StartServer()
        {
            try
            {
                lblErrMsg.Text = "";

                if (GlobalHelper._Global._MiddleWareArgs == null)
                {
                    lblErrMsg.Text = "您输入的参数无效，请点击工具栏“工具设置”，配置合法的参数";
                    Activate();
                    return;
                }
                // When no database helper exists yet, this call only builds the connection and
                // returns; the registration check and the launch happen on the next call, from a
                // start click, RestartService or CheckServicRunState.
                if (GlobalHelper._Global.GetDBHelper() == null)
                {
                    if (GlobalHelper._Global.SetSqlConnection(GlobalHelper._Global._MiddleWareArgs.DatabaseServer,
                                                              GlobalHelper._Global._MiddleWareArgs.Product.DatabaseName,
                                                              GlobalHelper._Global._MiddleWareArgs.DatabaseUID,
                                                              GlobalHelper._Global._MiddleWareArgs.DatabasePWD, 3,
                                                              ref GlobalHelper._GlobalMsg, false) == false)
                    {
                        lblErrMsg.Text = "数据库连接失败：无法连接数据库，请检查数据库连接参数和网络连通性！";
                        return;
                    }

                    Activate();
                    return;
                }
                tsb_register.Visible = true;
                // A failed test stops here before any launch; the register button is already
                // visible so licensing can still be reached.
                if (GlobalHelper._Global.GetDBHelper().TestConnection())
                {
                    string serialNo = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(),GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                    string registerNo = ProductUtility.GetProductRegisterNo(GlobalHelper._Global.GetDBHelper(),GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                    // A missing main serial or register number only changes the title and message;
                    // execution still continues to the launch below.
                    if (String.IsNullOrEmpty(serialNo) || String.IsNullOrEmpty(registerNo))
                    {
                        Text = string.Format("{0} - （未注册）", title);
                        lblErrMsg.Text = "系统未注册，请点击“系统注册”";
                    }
                    else
                    {
                        var result = GlobalHelper._Global.CheckSoftRegistion(GlobalHelper._Global._MiddleWareArgs);

                        if (result.IsRegistion)
                        {
                            Text = string.Format("{0} - （已注册）", title);
                            // SoftRunTime holds the day the paid trial window started; today's
                            // date is passed as the fallback, which gives 0 days elapsed.
                            string daytime = GlobalHelper._Global.GetSysOptionValue("SoftRunTime", DateTime.Now.ToString("yyyy-MM-dd"));
                            if (!String.IsNullOrEmpty(daytime))
                            {
                                var day = DateTime.Now - DateTime.Parse(daytime);
                                // Twenty whole days is the limit: 15 days elapsed shows 20 - 15 =
                                // 5 days left, 20 days shows 0, and 21 days switches to the
                                // invalid-billing message.
                                if (day.Days > 20)
                                {
                                    result.IsSystemTrial = false;
                                    result.LicenseCount = 0;
                                    lblErrMsg.Text = "系统计费信息无效，无法使用系统功能。";
                                }
                                else
                                {
                                    lblErrMsg.Text = "试运行计费期内 ，您需要在" + (20-(DateTime.Now - DateTime.Parse(daytime)).Days)+"天内购买系统合法使用权限，否则系统无法使用";
                                }
                            }
                            else
                            {
                                result.IsSystemTrial = false;
                                result.LicenseCount = 0;
                                lblErrMsg.Text = "系统计费信息无效，无法使用系统功能。";
                            }
                        }
                        else if (result.IsSystemTrial)
                        {
                            Text = string.Format("{0} - （试运行期）", title);
                            lblErrMsg.Text = "您的系统处于试运行期，请没有正式购买系统使用许可";
                        }
                        else
                        {
                            // Neither registered nor in trial: a delay authorization stored under
                            // the SoftDellyed key with a positive LicenseCount puts the console in
                            // the delay period and shows its expiry date.
                            var expireData = ProductUtility.ValueAddSoftGetExpireData(GlobalHelper._Global.GetDBHelper(), "SoftDellyed");
                            var soft = GlobalHelper._Global.CheckSoftDelayInfo(expireData);
                            if (soft != null && soft.LicenseCount > 0)
                            {
                                Text = string.Format("{0} - （延迟期）", title);
                                lblErrMsg.Text = string.Format("您的系统处于授权延迟期，授权过期时间：{0}", soft.LimitedDate);
                            }
                            else
                            {
                                // Otherwise the SoftDellyed value-add serial and register numbers
                                // are verified by CheckSerailRegister, which receives the serial
                                // with the register number's last four characters appended. A
                                // register number shorter than four characters throws and ends in
                                // the general error box in the catch below.
                                var ouserialNo = ProductUtility.ValueAddSoftGetSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SoftDellyed");
                                var regoNo = ProductUtility.ValueAddSoftGetRegisterNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SoftDellyed");
                                if (!String.IsNullOrEmpty(ouserialNo) && !String.IsNullOrEmpty(regoNo) && regoNo.Substring(regoNo.Length - 4, 4) != "Tiger")
                                {
                                    Text = string.Format("{0} - （已注册）", title);
                                    if (!result.IsRegistion)
                                    {
                                        if (GlobalHelper._Global.CheckSerailRegister(ouserialNo + regoNo.Substring(regoNo.Length - 4, 4),regoNo,ref GlobalHelper._Global._Message))
                                        {
                                            result.IsRegistion = true;
                                        }
                                        else
                                        {
                                            lblErrMsg.Text = GlobalHelper._Global._Message.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    lblErrMsg.Text = "更新库连接失败，请检查数据库连接参数和网络连通性！";
                    return;
                }
                // Child-process mode launches the server executable only when neither the process
                // started here nor any same-named process running from this base directory is
                // alive.
                if (Program.IsDoubleRun)
                {
                    bool isExist = server != null && !server.HasExited;
                    foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcessesByName("Tiger.MiddleWare.Server"))
                    {
                        try
                        {
                            // MainModule can throw for processes this account cannot inspect; such
                            // processes are skipped and do not count as running.
                            if (proc.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                            {
                                isExist = true;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    if (!isExist)
                    {
                        System.Diagnostics.Process myprocess = new System.Diagnostics.Process();
                        myprocess.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\Tiger.MiddleWare.Server\\Tiger.MiddleWare.Server.exe";
                        var pp = AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.Length - 1);
                        if (File.Exists(pp.Substring(0, pp.LastIndexOf(Path.DirectorySeparatorChar)) + "\\Tiger.MiddleWare.Server\\Tiger.MiddleWare.Server.exe.config"))
                        {
                            myprocess.StartInfo.Arguments = "-C:" + pp.Substring(pp.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "\\Tiger.MiddleWare.Server\\Tiger.MiddleWare.Server.exe.config";
                        }
                        myprocess.StartInfo.UseShellExecute = false;
                        myprocess.StartInfo.Verb = "runas";//RunAs管理员身份启动
                        myprocess.StartInfo.RedirectStandardOutput = true;
                        myprocess.StartInfo.RedirectStandardInput = true;
                        myprocess.StartInfo.RedirectStandardError = true;
                        myprocess.Start();
                        // Kept so the stop handler and the timer can check this process through
                        // its handle as well as by name.
                        server = myprocess;
                    }
                }
                else
                {
                    // Service mode: nothing is started while the service is already Running or
                    // StartPending.
                    _service.Refresh();
                    if (_service.Status != ServiceControllerStatus.Running &&
                        _service.Status != ServiceControllerStatus.StartPending)
                    {
                        string errMsg;
                        bool b = false;
                        int i = 0;
                        int tickcounts;
                        TimeSpan sleep;
                        // StartWindowsService gets a timeout value of 180. A second attempt
                        // follows a failure only within 30 minutes of boot, when
                        // Environment.TickCount is positive and under 1,800,000 ms; i >= 2 caps it
                        // at two attempts.
                        do
                        {
                            b = WinApp.StartWindowsService(_service.ServiceName, 180, null, out errMsg);
                            i++;
                            if (i >= 2 || b || Environment.TickCount <= 0)
                            {
                                break;
                            }
                            tickcounts = Environment.TickCount;
                            sleep = TimeSpan.FromMinutes(30);
                        } while (tickcounts < sleep.TotalMilliseconds);

                        // errMsg holds the text from the last attempt.
                        if (!b)
                        {
                            MessageBox.Show(errMsg);
                            tsb_start.Enabled = false;
                            tsb_online.Enabled = false;
                        }
                    }
                }
                // On the next tick timer1_Tick re-derives these three flags from the running
                // state.
                tsb_start.Enabled = false;
                tsb_online.Enabled = true;
                tsb_stop.Enabled = true;
            }
            catch (Exception ex)
            {
                // Connection failures are recognized only by these fragments of the exception
                // text; they pause the three-second refresh before the user is asked anything.
                if (ex.Message.Contains("数据库连接失败：Timeout expired.") ||
                    (ex.Message.Contains("禁止目标计算机积极拒绝") && ex.Message.Contains("无法连接")) ||
                    ex.Message.Contains("连接超时或客户端不可访问"))
                {
                    timer1.Enabled = false;
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\Tiger.MiddleWare.Server"))
                    {
                        if (MessageBox.Show("数据库连接超时失败，请问是否需要重新启动程序？", "系统警告", MessageBoxButtons.YesNo) ==
                            System.Windows.Forms.DialogResult.Yes)
                        {
                            // On Yes a fresh server process is started and this console exits at
                            // once with code 0.
                            System.Diagnostics.Process myprocess = new System.Diagnostics.Process();
                            myprocess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                            myprocess.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + @"\Tiger.MiddleWare.Server\Tiger.MiddleWare.Server.exe";
                            myprocess.StartInfo.UseShellExecute = false;
                            myprocess.StartInfo.Verb = "runas";//RunAs管理员身份启动
                            myprocess.StartInfo.RedirectStandardOutput = true;
                            myprocess.StartInfo.RedirectStandardInput = true;
                            myprocess.StartInfo.RedirectStandardError = true;
                            myprocess.Start();
                            System.Environment.Exit(0);
                        }
                    }
                    MessageBox.Show("数据库连接失败：" + ex.ToString());
                }
                else
                {
                    MessageBox.Show("启动系统过程中出现异常错误，错误原因：" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Besides the short message box, this catch puts the full exception text into the label.
        /// </summary>
        private void tsb_start_Click(object sender, EventArgs e)
        {
            try
            {
                StartServer();
            }
            catch (Exception ex)
            {
                MessageBox.Show("启动系统过程中出现异常错误，请检查");
                lblErrMsg.Text = ex.ToString();
            }
        }

        /// <summary>
        /// In child-process mode, this kills the server this console started and every running
        /// process named after any
        /// Tiger.MiddleWare.Server.exe found under the base directory, as long as its path lies in
        /// this base directory. The console's own process is never killed.
        /// </summary>
        private void tsb_stop_Click(object sender, EventArgs e)
        {
            try
            {
                if (Program.IsDoubleRun)
                {
                    if (server != null && !server.HasExited) server.Kill();
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory))
                    {
                        return;
                    }
                    foreach (var item in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Tiger.MiddleWare.Server.exe", SearchOption.AllDirectories))
                    {
                        // path is the bare file name, so e.g. ...\sub\Tiger.MiddleWare.Server.exe
                        // is searched as the process name Tiger.MiddleWare.Server.
                        var path = item.Substring(item.LastIndexOf(Path.DirectorySeparatorChar)+1);
                        foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcessesByName(path.Substring(0, path.LastIndexOf("."))))
                        {
                            try
                            {
                                if (proc.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                                {
                                    if (proc.Id != System.Diagnostics.Process.GetCurrentProcess().Id)
                                    {
                                        proc.Kill();
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                }
                else
                {
                    // Service mode: an already stopped service returns early and leaves the
                    // buttons as they are.
                    _service.Refresh();
                    if (_service.Status == ServiceControllerStatus.Stopped)
                    {
                        return;
                    }
                    string errMsg;
                    if (!WinApp.StopWindowsService(_service.ServiceName, 180, out errMsg))
                    {
                        MessageBox.Show(errMsg);
                        tsb_stop.Enabled = false;
                    }
                }
                tsb_start.Enabled = true;
                tsb_online.Enabled = false;
                tsb_stop.Enabled = false;
            }
            catch (Exception ex)
            {
                // Exceptions whose text contains 等待操作超时 (the wait timed out) are swallowed without
                // a message; the buttons are then left to the next timer tick.
                if (!ex.Message.Contains("等待操作超时"))
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Passes null event args, which neither handler reads. Every caller runs it on the UI
        /// thread: settings, registration and export directly, the health and auto-restart threads
        /// through Invoke.
        /// </summary>
        private void RestartService()
        {
            tsb_stop_Click(this, null);
            tsb_start_Click(this, null);
        }

        /// <summary>
        /// Child-process mode counts the server as up when the started process is alive or any
        /// Tiger.MiddleWare.Server process runs from this base directory; service mode requires the
        /// Running status, so StartPending still shows as stopped.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                bool b = false;
                if (Program.IsDoubleRun)
                {
                    b = server != null && !server.HasExited;
                    foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcessesByName("Tiger.MiddleWare.Server"))
                    {
                        try
                        {
                            if (proc.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                            {
                                b = true;
                            }
                        }
                        catch(Exception)
                        {

                        }
                    }
                }
                else
                {
                    _service.Refresh();
                    // While global initialisation has failed, the tick leaves the buttons alone,
                    // keeping the all-disabled state set in FrmMain_Load.
                    if (!GlobalHelper._GlobalState)
                    {
                        return;
                    }
                    b = _service.Status == ServiceControllerStatus.Running;
                }
                if (b)
                {
                    tsb_start.Enabled = false;
                    tsb_online.Enabled = true;
                    tsb_stop.Enabled = true;
                    isCheck = true;
                }
                else
                {
                    isCheck = false;
                    tsb_start.Enabled = true;
                    tsb_online.Enabled = false;
                    tsb_stop.Enabled = false;
                }
            }

            catch (Exception ex)
            {
                // An exception text containing 打开服务时失败 (opening the service failed) is treated as
                // a missing service install: the user is told and the process exits.
                if (ex.Message.Contains("打开服务时失败"))
                {
                    MessageBox.Show("找不到你的数据库连接串服务V2.0，请更木先目录下的服务目录Tiger.MiddleWare.Server.exe重新安装服务。并启动服务即可。");
                    System.Environment.Exit(0);
                }
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs on its own thread for the console's lifetime and does not return normally: after
        /// each pass, and after any exception, it sleeps ten minutes (600000 ms) and calls itself
        /// again.
        /// </summary>
        public void CheckServer()
        {
            try
            {
                // With checking switched off in the settings it only waits and then rereads the
                // setting.
                if (!GlobalHelper._Global._MiddleWareArgs.CheckServiceState)
                {
                    Thread.Sleep(600000);
                    CheckServer();
                    return;
                }
                int i = 0;
                while (isCheck)
                {
                    // A successful probe sleeps CheckServiceTime seconds. Failures are counted
                    // without a reset on success, so with CheckServiceNumber 3 the third failure
                    // since the last restart triggers one; a value of 0 or less never equals i, so
                    // no restart happens.
                    if (WCFClient.TestServer(1))
                    {
                        Thread.Sleep(GlobalHelper._Global._MiddleWareArgs.CheckServiceTime*1000);
                        continue;
                    }
                    i++;
                    if (i == GlobalHelper._Global._MiddleWareArgs.CheckServiceNumber)
                    {
                        i = 0;
                        GlobalHelper._Global.WriterErrorLogToDataBase("检查服务状态", "服务连接检测失败，系统自动重启服务");
                        // The restart runs on the UI thread through Invoke; probing resumes only
                        // after a further 60 s plus the usual 5 s.
                        Invoke(new MethodInvoker(RestartService));
                        Thread.Sleep(60000);
                    }
                    Thread.Sleep(5000);
                }
                Thread.Sleep(600000);
                CheckServer();
            }
            catch (Exception)
            {
                Thread.Sleep(600000);
                CheckServer();
            }
        }

        /// <summary>
        /// hasRegister is true only when the database answers; a missing helper throws and is
        /// counted as false.
        /// </summary>
        private void tsb_setting_Click(object sender, EventArgs e)
        {
            bool hasRegister = false;
            try
            {
                hasRegister = GlobalHelper._Global.GetDBHelper().TestConnection();
            }
            catch
            {
                hasRegister = false;
            }
            try
            {
                // A configured lock password forces FrmSettingLock first unless
                // GlobalHelper.isOpenSetting is already set; cancelling that dialog aborts.
                if (!String.IsNullOrEmpty(GlobalHelper.GetLockPass()))
                {
                    if (!GlobalHelper.isOpenSetting)
                    {
                        if (new FrmSettingLock().ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                // The settings form is told whether both global initialisation and the database
                // are good; on OK the log and register buttons are re-enabled and the server is
                // restarted so the new parameters apply.
                if (new FrmSvrSetting(GlobalHelper._GlobalState && hasRegister).ShowDialog() ==
                    System.Windows.Forms.DialogResult.OK)
                {
                    tsb_log.Enabled = true;
                    tsb_register.Enabled = true;
                    RestartService();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作过程中出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// tsb_stop_Click is subscribed to GlobalHelper._StopService before anything else, so that
        /// event can stop the server even when initialisation failed.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                GlobalHelper._StopService += tsb_stop_Click;
                if (!GlobalHelper._GlobalState)
                {
                    lblErrMsg.Text = GlobalHelper._GlobalMsg.ToString();
                    tsb_start.Enabled = false;
                    tsb_stop.Enabled = false;
                    tsb_online.Enabled = false;
                    tsb_log.Enabled = false;
                    tsb_register.Enabled = false;
                    tsb_exportWsdl.Enabled = false;
                    // Only a database failure starts the automatic retry loop; any other init
                    // failure leaves the window with every button disabled.
                    if (GlobalHelper._GlobalMsg.ToString().Contains("数据库连接失败"))
                    {
                        lblErrMsg.Text = "数据库连接失败，系统将自动重新连接数据库";
                        new Thread(ReCreateGlobal).Start();
                    }
                    return;
                }

                // Environment.TickCount is milliseconds since boot and wraps to negative after
                // about 24.9 days, hence the > 0 test. Within the first 300000 ms (5 minutes) a
                // full stop-and-start is done, later a plain StartServer.
                if (Environment.TickCount > 0 && Environment.TickCount < TimeSpan.FromMinutes(5).TotalMilliseconds)
                {
                    RestartService();
                }
                else
                {
                    StartServer();
                }
                // Each of these workers touches controls only through Invoke; they are created
                // with the Thread defaults.
                new Thread(GetTigerAnnounce).Start();
                new Thread(CheckSystemError).Start();
                new Thread(GetNewVersion).Start();
                new Thread(CheckServer).Start();
                // MinRun applies only in service mode.
                if (!Program.IsDoubleRun && GlobalHelper._Global._MiddleWareArgs.MinRun)
                {
                    new Thread(LoadForm).Start();
                }
                // The auto restart is scheduled only when the console itself starts within five
                // minutes of boot.
                if (GlobalHelper._Global._MiddleWareArgs.AutoReStartSystem &&
                    Environment.TickCount > 0 && Environment.TickCount < TimeSpan.FromMinutes(5).TotalMilliseconds)
                {
                    new Thread(AutoRestartService).Start();
                }
                if (GlobalHelper._Global._MiddleWareArgs.CheckServiceRunState)
                {
                    new Thread(CheckServicRunState).Start();
                }
            }
            catch (Exception ex)
            {
                lblErrMsg.Text = ex.Message;
            }
        }

        /// <summary>
        /// Each round shows a countdown from 20 to 1, one Invoke per second, then rebuilds the
        /// global helper, looping until _GlobalState is true. After success it restarts only the
        /// announcement and error-count threads; CheckServer and the upgrade check are not started
        /// from here.
        /// </summary>
        private void ReCreateGlobal()
        {
            while (!GlobalHelper._GlobalState)
            {
                for (int i = 20; i > 0; i--)
                {
                    int seconds = i;
                    Invoke(new MethodInvoker(delegate { lblErrMsg.Text = "系统初始化失败，" + seconds + "秒后重新初始化系统..."; }));
                    Thread.Sleep(1000);
                }
                Invoke(new MethodInvoker(delegate { lblErrMsg.Text = "正在重新初始化系统，请稍候..."; }));
                GlobalHelper.ReCreateGlobalHelper();
                // IsHandleCreated guards Invoke, which throws when the window has no handle.
                if (IsHandleCreated && GlobalHelper._GlobalState)
                {
                    Invoke(new MethodInvoker(ResumeSystem));
                    new Thread(GetTigerAnnounce).Start();
                    new Thread(CheckSystemError).Start();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after a successful re-initialisation and repeats Load's
        /// five-minutes-after-boot choice. It shows btn_errorMsg unconditionally; the hourly error
        /// count hides it again when there are no errors. The start, stop and online buttons are
        /// left to timer1_Tick.
        /// </summary>
        private void ResumeSystem()
        {
            lblErrMsg.Text = "";
            btn_errorMsg.Visible = true;
            tsb_log.Enabled = true;
            tsb_register.Enabled = true;
            if (Environment.TickCount > 0 && Environment.TickCount < TimeSpan.FromMinutes(5).TotalMilliseconds)
            {
                RestartService();
            }
            else
            {
                StartServer();
            }
        }

        /// <summary>
        /// Called on a worker thread; after a 100 ms delay it calls the base form's ShowNotify with
        /// null.
        /// </summary>
        private void LoadForm()
        {
            Thread.Sleep(100);
            ShowNotify(null);
        }

        /// <summary>
        /// Waits AutoReStartSystemTime seconds, e.g. 120 waits two minutes, then restarts once on
        /// the UI thread.
        /// </summary>
        private void AutoRestartService()
        {
            Thread.Sleep(TimeSpan.FromSeconds(GlobalHelper._Global._MiddleWareArgs.AutoReStartSystemTime));
            Invoke(new MethodInvoker(RestartService));
        }

        /// <summary>
        /// Loops forever: every CheckServiceRunTime minutes (5 gives 300000 ms) it asks the UI
        /// thread to start the server when the enabled start button shows it as down. A value of 0
        /// makes the loop spin with no pause.
        /// </summary>
        private void CheckServicRunState()
        {
            while (true)
            {
                Thread.Sleep(GlobalHelper._Global._MiddleWareArgs.CheckServiceRunTime * 60000);
                Invoke(new MethodInvoker(delegate
                {
                    if (tsb_start.Enabled)
                    {
                        StartServer();
                    }
                }));
            }
        }

        /// <summary>
        /// This polls the database every 30 s until it answers, then counts SystemError rows with
        /// DELFLAG '0'. The finally block always waits one hour and runs the whole check again on a
        /// new thread, including after an exception.
        /// </summary>
        private void CheckSystemError()
        {
            try
            {
                while (!GlobalHelper._Global.GetDBHelper().TestConnection())
                {
                    Thread.Sleep(30000);
                }
                // ExecuteScalar returns the count as an object; a null result leaves the button
                // untouched.
                object obj =
                    GlobalHelper._Global.GetDBHelper().ExecuteScalar(@"SELECT COUNT(*) FROM SystemError WHERE DELFLAG='0'", new IDbDataParameter[0]);
                if (obj != null)
                {
                    if (IsHandleCreated)
                    {
                        Invoke(new MethodInvoker(delegate
                        {
                            // Zero hides the warning; otherwise the count goes on the first of two
                            // lines, e.g. 4 reads 系统发生4个错误！ followed by the prompt.
                            if (int.Parse(obj.ToString()) == 0)
                            {
                                btn_errorMsg.Visible = false;
                            }
                            else
                            {
                                btn_errorMsg.Visible = true;
                                btn_errorMsg.Text = string.Format("系统发生{0}个错误！", obj) + Environment.NewLine + "请点击 “系统错误” 进行查看！";
                            }
                        }));
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("检查系统表", "访问数据库出现异常，错误原因：" + ex.ToString());
                return;
            }
            finally
            {
               // 线程睡眠1小时
                Thread.Sleep(3600000);
                new Thread(CheckSystemError).Start();
            }
        }

        /// <summary>
        /// 生成单个文件
        /// </summary>
        /// <param name="state"></param>
        private void GenerateSingleWSDL(object state)
        {
            // state is the chosen file path that tsb_exportWsdl_Click hands to Thread.Start.
            string file = state.ToString();
            try
            {
                // The WSDL address is the Port value followed by the fixed service path with
                // wName=DelegateCoreService; the returned document is saved straight to that file.
                WcfUtility.GenerateSingleWSDL(string.Format("{0}/TigerService/GenerateSingleWSDL?wName=DelegateCoreService", GlobalHelper._Global._MiddleWareArgs.Port)).Save(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show("导出WSDL过程中出错：" + ex.Message);
            }
        }

        /// <summary>
        /// The button is hidden in the designer. The restart runs synchronously on the UI thread
        /// before the export thread starts, so the export reaches a freshly started server.
        /// </summary>
        private void tsb_exportWsdl_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                RestartService();
                new Thread(GenerateSingleWSDL).Start(saveFileDialog1.FileName);
            }
        }

        private void FrmMain_KeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Fills FrmRegister with the main serial number, the SoftDellyed value-add serial and
        /// register numbers, and the SoftRunTime option; on OK the restart makes StartServer
        /// re-evaluate the registration state and title.
        /// </summary>
        private void tsb_register_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GlobalHelper._Global.GetDBHelper().TestConnection())
                {
                    MessageBox.Show("数据库连接失败，请检查数据库连接参数和网络连通性！");
                    return;
                }
                var registerinfomation = new FrmRegister();
                registerinfomation.MainSerialNo = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
                registerinfomation.SerialNo = ProductUtility.ValueAddSoftGetSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SoftDellyed");
                registerinfomation.RegisterNo = ProductUtility.ValueAddSoftGetRegisterNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType, "SoftDellyed");
                registerinfomation.Rights = GlobalHelper._Global.GetSysOptionValue("SoftRunTime","");
                if (registerinfomation.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    RestartService();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作过程中出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns true only when CheckSoftDelayInfo parses the encrypted text and saving it under
        /// SoftDellyed then succeeds. A null parse returns false with an empty errMsg, and any
        /// exception sets errMsg to 授权码无效 (invalid authorization code).
        /// </summary>
        private bool regOptions_OnDelay(string encrypted, out string errMsg)
        {
            errMsg = "";
            bool bResult = false;
            try
            {
                if (GlobalHelper._Global.CheckSoftDelayInfo(encrypted) == null)
                {
                    bResult =  false;
                }
                else
                {
                    bResult = ProductUtility.ValueAddSoftSaveExpireData(GlobalHelper._Global.GetDBHelper(), "SoftDellyed", encrypted);
                }

            }
            catch
            {
                errMsg = "授权码无效";
                bResult =  false;
            }
            return bResult;
        }

        private void tsb_online_Click(object sender, EventArgs e)
        {
            // The address passed on is the configured Port value with /MiddleWare/Service
            // appended.
            new FrmOnLine(GlobalHelper._Global._MiddleWareArgs.Port + "/MiddleWare/Service").ShowDialog();
        }

        /// <summary>
        /// Also wired to the click of btn_errorMsg. After the log dialog closes the warning button
        /// is hidden; the next hourly count may show it again.
        /// </summary>
        private void tsb_log_Click(object sender, EventArgs e)
        {
            try
            {
                if (GlobalHelper._Global.GetDBHelper().TestConnection())
                {
                    new FrmErrorLog().ShowDialog();
                }
                else
                {
                    MessageBox.Show("数据库连接失败，请检查数据库连接参数和网络连通性！");
                    return;
                }
                btn_errorMsg.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("查询错误日志过程中出错：" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs once on a worker thread at load; every exception is swallowed, so a failed lookup
        /// leaves no trace.
        /// </summary>
        public void GetNewVersion()
        {
            string url = "";
            try
            {
                TigerSoftWareInfo CurrentVersion = new TigerSoftWareInfo
                {
                    SoftWareType = TigerSoftWareType.com,
                    VersionNo = CurrentVersionNoInfo
                };
                TigerSoftWareInfo NewSoftWare = GlobalHelper._Global.TigerDataHelper.GetTigerSoftUpgradeInfo(CurrentVersion, GlobalHelper._Global._MiddleWareArgs.HttpsTls, 1);
                NewSoftWare.DataNumber = 11;
                NewSoftWare.DataUnitCount = 500;
                NewSoftWare.DataTotalCount = 5605889;
                NewSoftWare.FileMd5 = "AutoUpgrade.exe";
                NewSoftWare.VersionNo = "3.8.0.0";
                // url is the package file name CMSUpgrade.<version>.zip, looked for directly in
                // the base directory.
                url = "CMSUpgrade." + NewSoftWare.VersionNo + ".zip";
                // An extracted folder named after the version is deleted before the package check.
                if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + NewSoftWare.VersionNo + "\\"))
                {
                    GlobalHelper.DelectDir(AppDomain.CurrentDomain.BaseDirectory + NewSoftWare.VersionNo + "\\");
                }
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + url))
                {
                    // The upgrade dialog runs modally on the UI thread, and this worker waits
                    // inside Invoke until it closes.
                    Invoke(new MethodInvoker(delegate
                    {
                        var form = new FrmUpgradePackage("3.8.0.0", NewSoftWare);
                        form.ShowDialog();
                    }));
                }
                // Then the package and the folder left for the version now running are removed.
                url = "CMSUpgrade." + CurrentVersionNoInfo + ".zip";
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + url))
                {
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + url);
                }
                if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + CurrentVersionNoInfo + "\\"))
                {
                    GlobalHelper.DelectDir(AppDomain.CurrentDomain.BaseDirectory + CurrentVersionNoInfo + "\\");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 公告
        /// </summary>
        public void GetTigerAnnounce()
        {
            try
            {
                // CurrentLineVersionNo is read as two year digits followed by a day of the year:
                // the year becomes 20 plus those digits, and a day of 1 to 365 is added as day
                // minus 1 days to January 1, so a day part of 32 lands on February 1. A day part
                // of 0 steps back to the previous December 31, an unparsable or larger day keeps
                // January 1, and an unparsable year keeps the default.
                string beginDate = "2017-01-01";
                if (!String.IsNullOrEmpty(CurrentLineVersionNo) &&
                    CurrentLineVersionNo.Length > 2)
                {
                    int year = 0;
                    if (int.TryParse("20" + CurrentLineVersionNo.Substring(0, 2), out year))
                    {
                        DateTime beginDateTime = new DateTime(year, 1, 1);
                        // year is reused here to hold the day number.
                        if (int.TryParse(CurrentLineVersionNo.Substring(2,CurrentLineVersionNo.Length-2),out year) && year<=365)
                        {
                            beginDateTime = beginDateTime.AddDays(year-1);
                        }
                        beginDate = beginDateTime.ToString("yyyy-MM-dd");
                    }
                }

                // Announcements are requested from that start date together with the SoftRunTime
                // option.
                var announceList = GlobalHelper._Global.TigerDataHelper.GetTigerAnnounce(beginDate, GlobalHelper._Global.GetSysOptionValue("SoftRunTime", ""), GlobalHelper._Global._MiddleWareArgs.HttpsTls, 1);
                foreach (var announce in announceList)
                {
                    // Each announcement gets its own thread that shows the alert show_number
                    // times, show_number_interval_minutes apart; the do-while shows it once even
                    // when show_number is 0 or less. E.g. 3 and 10 show it at 0, 10 and 20
                    // minutes.
                    new Thread(() => {
                        int i = 0;
                        do
                        {
                            i++;
                            Invoke(new MethodInvoker(delegate
                            {
                                AlertForm alert = new AlertForm();
                                alert.Show(announce.title, announce.describe, announce.auto_close, (int)announce._show_type, 600, 400, 2000, announce.show_keep_time * 1000, 2000);
                            }));
                            Thread.Sleep(60000 * announce.show_number_interval_minutes);
                        } while (i < announce.show_number);
                    }).Start();
                    // Announcements are staggered: the next one's thread starts 300000 ms (5
                    // minutes) later.
                    Thread.Sleep(300000);
                }
            }
            catch (Exception)
            {
                // On failure it waits two hours (7200000 ms) and retries by calling itself;
                // success ends the method.
                Thread.Sleep(7200000);
                GetTigerAnnounce();
            }
        }
    }
}
