/*
 * Runs the middleware host as one process-wide instance. Open reloads the global helper state and,
 * once it reports ready, deploys three WCF hosts on the configured port, either at once or from a
 * thread that retries every 30 seconds. Deployment installs certificates, validates and updates
 * the database, opens a SOAP service plus App and Upgrade web services, raises StateChanged, and
 * then starts background threads and console processes. The static OMC register list is shared
 * state that OmcChange rebuilds whenever the self-pos register checker raises its event. Close
 * undoes deployment, and CheckResetHost can call Close then Open at a time stored in an option.
 */
namespace Tiger.MiddleWare.Service
{
    using Tiger.MiddleWare.Service.BLL.WebServer;
    using Tiger.MiddleWare.Service.BLL;
    using System;
    using System.ServiceModel;
    using System.Threading;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using Tiger.Global;
    using Tiger.MiddleWare.Business;
    using Tiger.MiddleWare.Service.OtherUtility;
    using Tiger.MiddleWare.Models;
    using Tiger.Utility.Product;
    using Tiger.NewHandler.Tools;
    using System.Data;
    using System.Diagnostics;



    public partial class MiddleWareController
    {
        /// <summary>
        /// Created by the static constructor, which runs before any member is used, so Instance
        /// never returns null.
        /// </summary>
        private static MiddleWareController _instance;
        /// <summary>
        /// SOAP host for IMiddleWare. State reports its state, and Open reads it to decide whether
        /// a deployment is already open or under way.
        /// </summary>
        private ServiceHost svrHost;
        private ServiceHost AppsvrHost;
        private ServiceHost UpgradedHost;
        /// <summary>
        /// Runs WaitForDBOpen when the global state is not ready at Open time. Close aborts it if
        /// it is still alive.
        /// </summary>
        private Thread dbThread;
        public static string AppName;
        /// <summary>
        /// OmcChange sets OMCWebServer.OmcChange only while this is false, and the catch in
        /// OmcChange resets it to false.
        /// </summary>
        private bool OMCRun = false;
        /// <summary>
        /// Set to true by OmcChange each time it starts rebuilding the register list, even if that
        /// rebuild later throws.
        /// </summary>
        public static bool OMCRegisterChange = false;
        /// <summary>
        /// Cleared and refilled in place by OmcChange, so any reference taken from OMCRegisterInfos
        /// sees the contents change.
        /// </summary>
        private static System.Collections.Generic.List<OMCRegisterInfo> _omc_register_infos;
        /// <summary>
        /// Guard so that a second call to CheckResetHost returns at once instead of starting a
        /// second hourly loop. Its catch clears the guard before it retries.
        /// </summary>
        private bool isRunReset;

        /// <summary>
        /// Raised after delopyWCF has opened all three hosts, and again when Close closes an opened
        /// svrHost.
        /// </summary>
        public event EventHandler StateChanged;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MiddleWareController()
        {
            // Creating the instance here also runs the private constructor, so the thread pool
            // limits are applied as soon as the class is first touched.
            _instance = new MiddleWareController();
            AppName = "MiddleWareService";
            _omc_register_infos = new System.Collections.Generic.List<OMCRegisterInfo>();
        }

        public static MiddleWareController Instance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _instance; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private MiddleWareController()
        {
            // Caps the pool at 50000 worker and 80000 I/O threads. It also lets 300 of each be
            // created on demand without the pool's gradual injection delay, which helps the many
            // streamed WCF calls and background work started later.
            ThreadPool.SetMaxThreads(50000, 80000);
            ThreadPool.SetMinThreads(300, 300);
        }

        public CommunicationState State
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Before any deployment no host exists, so Closed is reported instead of
                // dereferencing null.
                if (this.svrHost == null)
                {
                    return CommunicationState.Closed;
                }
                return this.svrHost.State;
            }
        }

        /// <summary>
        /// Returns false when svrHost is already Opened or Opening, so a second call does not build
        /// duplicate hosts on the same port. A Closed or Faulted host is rebuilt. When the reloaded
        /// global state is not ready, deployment is handed to dbThread and true is returned at
        /// once, so true means started or scheduled rather than opened. Exceptions are logged and
        /// give false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Open()
        {
            bool retBool;
            try
            {
                if (this.svrHost != null)
                {
                    if (this.svrHost.State == CommunicationState.Opened)
                    {
                        return false;
                    }
                    else if (this.svrHost.State == CommunicationState.Opening)
                    {
                        return false;
                    }
                }
                // Must run before _GlobalState is read, because the reload is what sets that
                // state.
                GlobalHelper.ReCreateGlobalHelper();
                if (GlobalHelper._GlobalState == false)
                {
                    this.dbThread = new Thread(new ThreadStart(this.WaitForDBOpen));
                    this.dbThread.Start();
                }
                else
                {
                    // On the synchronous path a false result from delopyWCF is passed back
                    // unchanged.
                    if (this.delopyWCF() == false)
                    {
                        return false;
                    }
                }
                retBool = true;
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.Open_010", "Open" + ex.ToString());
                retBool = false;
            }

            return retBool;
        }

        /// <summary>
        /// Adds three .cer files from the application base directory to the LocalMachine Root
        /// store, and uses Contains to skip any that are already there. This needs write access to
        /// the machine store. The first missing file or access error stops the remaining adds and
        /// is only logged, so delopyWCF carries on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InstallCert()
        {
            X509Store store = null;
            try
            {
                X509Certificate2 xc2 = new X509Certificate2(System.AppDomain.CurrentDomain.BaseDirectory + "Local_Signer.cer");

                store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                if (!store.Certificates.Contains(xc2))
                {
                    store.Add(xc2);
                }
                xc2 = new X509Certificate2(System.AppDomain.CurrentDomain.BaseDirectory + "Partner_Root.cer");
                if (!store.Certificates.Contains(xc2))
                {
                    store.Add(xc2);
                }
                xc2 = new X509Certificate2(System.AppDomain.CurrentDomain.BaseDirectory + "Sample_Vendor.cer");
                if (!store.Certificates.Contains(xc2))
                {
                    store.Add(xc2);
                }
                store.Close();
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.InstallCert_020", "Open" + ex.ToString());
            }

        }

        /// <summary>
        /// Loops until the reloaded global state becomes true. Each pass logs the current message,
        /// sleeps 30000 ms and reloads. For example, a database that is ready at the third reload
        /// is deployed after about 90 seconds. There is no retry limit, so only readiness or Close
        /// (which aborts this thread) ends the loop. The result of delopyWCF is discarded, so a
        /// failure shows only in the log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WaitForDBOpen()
        {
            try
            {
                while (!GlobalHelper._GlobalState)
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.WaitForDBOpen_030", "WaitForDBOpen:" + GlobalHelper._GlobalMsg.ToString() + "Wait Try again!");
                    Thread.Sleep(30000);
                    GlobalHelper.ReCreateGlobalHelper();
                }
                this.delopyWCF();
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.WaitForDBOpen_040", "WaitForDBOpen" + ex.ToString());
            }

        }

        /// <summary>
        /// Steps in order: install certificates, record port and version, validate and then update
        /// the database, build and open the three hosts, wait for dependents, raise StateChanged,
        /// start background operations. A false from validation or update returns before any host
        /// is built. True is returned only if no step throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool delopyWCF()
        {
            try
            {
                MiddleWareController.InstallCert();
                IMiddleWare wcfSrvFactory = null;
                wcfSrvFactory = new Tiger.MiddleWare.Service.SmsService.SmsSendService();
                // Written before database validation, so port and version are stored even when
                // validation later fails.
                GlobalHelper._Global.SetSysOptionValue("port", GlobalHelper._Global._MiddleWareArgs.Port.ToString());
                GlobalHelper._Global.SetSysOptionValue("version", GlobalHelper._Global.GetVersionInfo().ToString());

                if (wcfSrvFactory.ValidateDataBase() == false)
                {
                    return false;
                }
                if (wcfSrvFactory.UpdateDataBase() == false)
                {
                    return false;
                }
                Uri baseAddress = new Uri(string.Format("http://localhost:{0}/MiddleWare/Service", GlobalHelper._Global._MiddleWareArgs.Port));
                this.svrHost = new ServiceHost(typeof(Tiger.MiddleWare.Service.SmsService.SmsSendService), baseAddress);
                // Every size quota is raised to its type's maximum and transfer is streamed, so
                // large payloads are not rejected by the binding defaults. Open, receive and send
                // each time out after 3 minutes.
                var smsDataBinding = new BasicHttpBinding();
                smsDataBinding.MaxBufferPoolSize = Int64.MaxValue;
                smsDataBinding.MaxReceivedMessageSize = Int32.MaxValue;
                smsDataBinding.MaxBufferSize = Int32.MaxValue;
                smsDataBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                smsDataBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                smsDataBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                smsDataBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                smsDataBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                smsDataBinding.OpenTimeout = TimeSpan.FromMinutes(3);
                smsDataBinding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                smsDataBinding.SendTimeout = TimeSpan.FromMinutes(3);
                smsDataBinding.TransferMode = TransferMode.Streamed;
                this.svrHost.AddServiceEndpoint(typeof(Tiger.MiddleWare.Interface.IMiddleWare), smsDataBinding, baseAddress);

                // Passing an object makes WCF serve every call with that single instance, which
                // WCF accepts only when the service class uses single instance context mode.
                this.AppsvrHost = new ServiceHost(new TigerAppService(), new Uri(string.Format("http://localhost:{0}/MiddleWare/AppService", GlobalHelper._Global._MiddleWareArgs.Port)));

                var smsMutiDataBinding = new WebHttpBinding();
                smsMutiDataBinding.MaxBufferPoolSize = Int64.MaxValue;
                smsMutiDataBinding.MaxReceivedMessageSize = Int32.MaxValue;
                smsMutiDataBinding.MaxBufferSize = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                smsMutiDataBinding.OpenTimeout = TimeSpan.FromMinutes(3);
                smsMutiDataBinding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                smsMutiDataBinding.SendTimeout = TimeSpan.FromMinutes(3);
                smsMutiDataBinding.TransferMode = TransferMode.Streamed;
                smsMutiDataBinding.ContentTypeMapper = new RawContentTypeMapper();
                // The Wrapped body style means requests and responses carry parameters inside a
                // wrapper element rather than as a bare body.
                this.AppsvrHost.AddServiceEndpoint(typeof(TigerAppService), smsMutiDataBinding, new Uri(string.Format("http://localhost:{0}/MiddleWare/AppService", GlobalHelper._Global._MiddleWareArgs.Port))).Behaviors.Add(new System.ServiceModel.Description.WebHttpBehavior() { DefaultBodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Wrapped });


                this.UpgradedHost = new ServiceHost(new UpgradeService(), new Uri(string.Format("http://localhost:{0}/MiddleWare/UpgradeService", GlobalHelper._Global._MiddleWareArgs.Port)));

                var UpgradedBinding = new WebHttpBinding();
                UpgradedBinding.MaxBufferPoolSize = Int64.MaxValue;
                UpgradedBinding.MaxReceivedMessageSize = Int32.MaxValue;
                UpgradedBinding.MaxBufferSize = Int32.MaxValue;
                UpgradedBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                UpgradedBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                UpgradedBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                smsMutiDataBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                UpgradedBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                UpgradedBinding.OpenTimeout = TimeSpan.FromMinutes(3);
                UpgradedBinding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                UpgradedBinding.SendTimeout = TimeSpan.FromMinutes(3);
                UpgradedBinding.TransferMode = TransferMode.Streamed;
                // This endpoint gets the default WebHttpBehavior, so it keeps the default bare
                // body style, unlike the App endpoint.
                this.UpgradedHost.AddServiceEndpoint(typeof(UpgradeService), UpgradedBinding, new Uri(string.Format("http://localhost:{0}/MiddleWare/UpgradeService", GlobalHelper._Global._MiddleWareArgs.Port))).Behaviors.Add(new System.ServiceModel.Description.WebHttpBehavior());

                try
                {
                    // The hosts are opened one after another. If a later Open throws, any host
                    // already opened stays open. The exception is logged here, rethrown, logged
                    // again by the outer catch, and delopyWCF then returns false.
                    this.svrHost.Open();
                    this.AppsvrHost.Open();
                    this.UpgradedHost.Open();
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.delopyWCF_010", "报文线程已开启");

                    // The wait is passed as milliseconds: 180 seconds becomes 180000.
                    GlobalHelper._Global.WaitingServiceDependsRun((int)TimeSpan.FromSeconds(180).TotalMilliseconds);
                }
                catch (Exception exc)
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.delopyWCF_020", "delopyWCF" + exc.ToString());
                    throw exc;
                }
                // Reached only after all three hosts opened, so subscribers see the hosts running
                // before background work begins.
                if (this.StateChanged != null)
                {
                    this.StateChanged(this, new EventArgs());
                }
                this.RunMiddleWareOperation();
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.delopyWCF_030", "delopyWCF:" + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the same list object that OmcChange clears and refills, not a copy.
        /// </summary>
        public static System.Collections.Generic.List<OMCRegisterInfo> OMCRegisterInfos
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _omc_register_infos; }
        }


        /// <summary>
        /// Handler registered with CheckSelfPosRegister.Init. It rebuilds the register list from
        /// RegisterInfos for four self-pos types in a fixed order, and skips any type that is
        /// absent or has a count of zero or less. MappingType is 1 for QRCode, 2 for Mobile, 3 for
        /// Thrid and 4 for WePayToBack. For example, with Mobile=5 and WePayToBack=0 the list ends
        /// up with one entry: Mobile, LicenseCount 5, MappingType 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OmcChange(object sender, EventArgs e)
        {
            try
            {
                OMCRegisterChange = true;
                // Cleared before refilling, so an exception part way through leaves a partial
                // list.
                _omc_register_infos.Clear();
                System.Collections.Generic.List<SelfPosType> selfPosTypes = new System.Collections.Generic.List<SelfPosType>();
                selfPosTypes.Add(SelfPosType.ZenraVexForQRCode);
                selfPosTypes.Add(SelfPosType.ZenraVexForMobile);
                selfPosTypes.Add(SelfPosType.ZenraVexForThrid);
                selfPosTypes.Add(SelfPosType.WePayToBack);
                foreach (SelfPosType sPos in selfPosTypes)
                {
                    if (BLL.CheckSelfPosRegister.RegisterInfos.ContainsKey(sPos) && BLL.CheckSelfPosRegister.RegisterInfos[sPos] > 0)
                    {
                        OMCRegisterInfo rInfo = new OMCRegisterInfo();
                        rInfo.SelfPosType = sPos;
                        rInfo.LicenseCount = BLL.CheckSelfPosRegister.RegisterInfos[sPos];
                        if (sPos == SelfPosType.WePayToBack)
                        {
                            rInfo.MappingType = 4;
                        }
                        else if (sPos == SelfPosType.ZenraVexForThrid)
                        {
                            rInfo.MappingType = 3;
                        }
                        else if (sPos == SelfPosType.ZenraVexForMobile)
                        {
                            rInfo.MappingType = 2;
                        }
                        else if (sPos == SelfPosType.ZenraVexForQRCode)
                        {
                            rInfo.MappingType = 1;
                        }
                        _omc_register_infos.Add(rInfo);
                    }
                }
                // Tells the OMC web server that registration data changed.
                if (!OMCRun)
                {
                    OMCWebServer.OmcChange = true;
                }
            }
            catch (Exception ex)
            {
                OMCRun = false;
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.OmcChange_010", "OmcChange" + ex.ToString());
            }

        }

        /// <summary>
        /// Starts post-deployment work: a console process, then a set of new threads (foreground by
        /// default, so they keep the process alive), more consoles when their options are set, and
        /// finally the OMC and option-merge threads. Exceptions inside the thread bodies are not
        /// caught here. A throw while starting a console stops the remaining steps and is only
        /// logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunMiddleWareOperation()
        {
            try
            {
                GlobalConsoleHandler.StartZenraVexServiceConsole();
                if (GlobalHelper._Global._MiddleWareArgs.SyncTigerDomain)
                {
                    new Thread(() => GlobalHelper._AutoBusiness.SyncTigerDomain())
                        .Start();
                }

                new Thread(() => this.CheckDLLMd5())
                    .Start();
                new Thread(() => GlobalHelper._AutoBusiness.LoginYunDog())
                    .Start();
                new Thread(() => GlobalHelper._AutoBusiness.OpenAlipayFQSeller())
                    .Start();

                // Builds key=value arguments. Debug path d and error path e give
                // "debugLogPath=d;errorLogPath=e". An error path alone gives "errorLogPath=e" with
                // no semicolon. When both are empty the scan-code console is not started.
                string scanCodeBuyArgs = "";
                string debugLogPath = GlobalHelper._Global.GetSysOptionValue("sub_log_path_debug", "");
                if (!string.IsNullOrEmpty(debugLogPath))
                {
                    scanCodeBuyArgs = "debugLogPath=" + debugLogPath + ";";
                }
                string errorLogPath = GlobalHelper._Global.GetSysOptionValue("sub_log_path_error", "");
                if (!string.IsNullOrEmpty(errorLogPath))
                {
                    scanCodeBuyArgs = scanCodeBuyArgs + ("errorLogPath=" + errorLogPath);
                }
                if (!string.IsNullOrEmpty(scanCodeBuyArgs))
                {
                    GlobalConsoleHandler.StartScanCodeBuyConsole("ScanCodeBuy", ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType), scanCodeBuyArgs);
                }

                // Host and port are each followed by a semicolon, so host h and port 9000 give
                // "h;9000;". When both options are empty the mobile console is not started.
                string mobileArgs = "";
                string mobileOption = GlobalHelper._Global.GetSysOptionValue("mobileHost", "");
                if (!string.IsNullOrEmpty(mobileOption))
                {
                    mobileArgs = mobileArgs + mobileOption + ";";
                }
                mobileOption = GlobalHelper._Global.GetSysOptionValue("mobilePort", "");
                if (!string.IsNullOrEmpty(mobileOption))
                {
                    mobileArgs = mobileArgs + mobileOption + ";";
                }
                if (!string.IsNullOrEmpty(mobileArgs))
                {
                    GlobalConsoleHandler.StartMobileConsole(mobileArgs, "Mobile", ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType));
                }

                new Thread(() => GlobalHelper._AutoBusiness.DownLoadUpgrade())
                    .Start();
                // Time sync starts 60 seconds after startup rather than during deployment.
                if (GlobalHelper._Global._MiddleWareArgs.SyncDateTime)
                {
                    new Thread(() =>
                    {
                        Thread.Sleep(60000);
                        this.SnycDateTime();
                    })
                    .Start();
                }
                // Each Close then Open redeploys and comes back here, but the isRunReset guard
                // makes the later CheckResetHost threads return at once.
                new Thread(() => this.CheckResetHost())
                    .Start();
                GlobalConsoleHandler.StartGlobalConsole(ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType));
                if (!string.IsNullOrEmpty(GlobalHelper._Global.GetSysOptionValue("upgradeMonitor", "")))
                {
                    GlobalConsoleHandler.UpgradeMonitoer();
                }
                // OMC startup runs on its own thread. It has no try/catch of its own, so its
                // exceptions are not logged by this method.
                new Thread(new ThreadStart(this.StartOmcService))
                    .Start();
                new Thread(new ThreadStart(MiddleWareController.MergeSysOptions))
                    .Start();
            }
            catch (Exception ex5)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger.MiddleWare.Service.MiddleWareController.RunMiddleWareOperation_020", "RunMiddleWareOperation:" + ex5.ToString());
            }
        }

        /// <summary>
        /// Passes the service time to SyncTime.UpdateTime. On any exception it waits 300000 ms (5
        /// minutes) and calls itself again, so retries continue until an update succeeds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SnycDateTime()
        {
            try
            {
                SyncTime.UpdateTime(Tiger.NewHandler.Tools.TigerDataHelper.GetTigerServiceDateTime(1));
            }
            catch (Exception)
            {
                Thread.Sleep(300000);
                this.SnycDateTime();
            }
        }

        /// <summary>
        /// Tears down in order: abort the waiting thread, kill console processes, delete session
        /// rows, close open hosts, stop the communication proxy. StateChanged is raised only when
        /// svrHost was actually closed here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Close()
        {
            if (this.dbThread != null && this.dbThread.IsAlive)
            {
                this.dbThread.Abort();
            }

            string[] processNames = new string[] { "ServiceConsole", "ScanCodeBuyConsole", "MobileConsole", "GlobalConsole" };
            foreach (string processName in processNames)
            {
                // A process is killed only if its executable path contains this application's base
                // directory, so same-named processes from other folders survive. Errors reading
                // MainModule or killing a process are ignored, and the next process is checked.
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        if (process.MainModule.FileName.Contains(AppDomain.CurrentDomain.BaseDirectory))
                        {
                            process.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            try
            {
                // Reads every session id first, then issues one DELETE per id. Any database error
                // stops the remaining deletes without logging.
                DataSet sessionSet = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("SELECT SessionId FROM MiddleWareSession", null);
                foreach (DataRow row in sessionSet.Tables[0].Rows)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery("DELETE FROM MiddleWareSession WHERE SessionId = " + row["SessionId"], null);
                }
            }
            catch (Exception)
            {
            }

            // Only hosts in the Opened state are closed. A Faulted svrHost is left alone, and Open
            // will rebuild it because its state is neither Opened nor Opening.
            if (this.svrHost != null && this.svrHost.State == CommunicationState.Opened)
            {
                this.svrHost.Close();
                if (this.StateChanged != null)
                {
                    this.StateChanged(this, new EventArgs());
                }
            }
            if (this.AppsvrHost != null && this.AppsvrHost.State == CommunicationState.Opened)
            {
                this.AppsvrHost.Close();
            }
            if (this.UpgradedHost != null && this.UpgradedHost.State == CommunicationState.Opened)
            {
                this.UpgradedHost.Close();
            }
            CommunicationProxy.Stop();
            GC.Collect();
        }

        /// <summary>
        /// Loops on its own thread, checking the ResetHostTime option once an hour. For a time that
        /// is still in the future, it sleeps until then, runs Close then Open, and clears the
        /// option so the restart happens once. For example, a value of 02:00 read at 01:30 gives a
        /// 30-minute wait of 1800000 ms, then the restart, then the hourly sleep. A past time is
        /// neither acted on nor cleared. A parse or other error waits an hour, clears the guard and
        /// starts over.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckResetHost()
        {
            try
            {
                if (!this.isRunReset)
                {
                    this.isRunReset = true;
                    while (true)
                    {
                        string resetTime = GlobalHelper._Global.GetMiddleSysOptionValue("ResetHostTime", "");
                        if (!string.IsNullOrEmpty(resetTime))
                        {
                            TimeSpan waitTime = DateTime.Parse(resetTime) - DateTime.Now;
                            // Any positive remaining time counts as future, even a fraction of a
                            // minute.
                            if (waitTime.TotalMinutes > 0)
                            {
                                Thread.Sleep((int)waitTime.TotalMilliseconds);
                                this.Close();
                                this.Open();
                                GlobalHelper._Global.SetMiddleSysOptionValue("ResetHostTime", "ResetHostTime", "", "");
                            }
                        }
                        Thread.Sleep(3600000);
                    }
                }
            }
            catch (Exception)
            {
                Thread.Sleep(3600000);
                this.isRunReset = false;
                this.CheckResetHost();
            }
        }

        /// <summary>
        /// Order matters: online information is loaded, then the self-pos checker is initialised
        /// with OmcChange as its change handler, then the proxy is started, and then the OMC web
        /// server starts on the same port as the WCF hosts, serving the OmcWeb folder under the
        /// given request path. The payment helper is then initialised for product types other than
        /// ZenraVex and ZenraVexPos.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartOmcService()
        {
            BLL.CheckRegister.GetOnLineInfo();
            BLL.CheckSelfPosRegister.Init(new EventHandler(this.OmcChange));
            CommunicationProxy.Start();
            string omcPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OmcWeb");
            OMCWebServer.Initialize(GlobalHelper._Global._MiddleWareArgs.Port, omcPath, "/RegService/OCQRCodeSmallSaleOmcService.do").Start();
            ProductType thispt = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
            // The extra pay helper is initialised for every product type except ZenraVex and
            // ZenraVexPos.
            if (thispt != ProductType.ZenraVex && thispt != ProductType.ZenraVexPos)
            {
                Tiger.MiddleWare.Service.BLL._168shlPayHelper._168Init();
            }
        }

        /// <summary>
        /// Runs once per deployment to move values between options, and deletes the source options
        /// after each move, so a later run finds nothing to do. For example, mergeOptionA="x",
        /// mergeOptionB="" and mergeOptionC="z" give mergedOption ";x;z", because the order is B,
        /// A, C. Errors are swallowed without logging.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MergeSysOptions()
        {
            try
            {
                string partA = GlobalHelper._Global.GetSysOptionValue("mergeOptionA", "");
                string partB = GlobalHelper._Global.GetSysOptionValue("mergeOptionB", "");
                string partC = GlobalHelper._Global.GetSysOptionValue("mergeOptionC", "");
                if (!string.IsNullOrEmpty(partA) || !string.IsNullOrEmpty(partB) || !string.IsNullOrEmpty(partC))
                {
                    GlobalHelper._Global.SetSysOptionValue("mergedOption", string.Concat(new string[] { partB, ";", partA, ";", partC }));
                    GlobalHelper._Global.DelSysOptionValue("mergeOptionA");
                    GlobalHelper._Global.DelSysOptionValue("mergeOptionB");
                    GlobalHelper._Global.DelSysOptionValue("mergeOptionC");
                }

                object legacyMode = GlobalHelper._Global.GetSysOptionValue("legacyMode", "0");
                string legacyValue = GlobalHelper._Global.GetSysOptionValue("legacyValue", "");
                string legacyPrefix = GlobalHelper._Global.GetSysOptionValue("legacyPrefix", "");
                // Needs legacyMode equal to "1" and a non-empty legacyValue. The result is
                // "prefix;value", an empty prefix gives ";value", and legacyMode itself is kept.
                if ((string)legacyMode == "1" && !string.IsNullOrEmpty(legacyValue))
                {
                    GlobalHelper._Global.SetSysOptionValue("mergedLegacyValue", legacyPrefix + ";" + legacyValue);
                    GlobalHelper._Global.DelSysOptionValue("legacyValue");
                    GlobalHelper._Global.DelSysOptionValue("legacyPrefix");
                }

                string pendingValue = GlobalHelper._Global.GetSysOptionValue("legacyPending", "");
                // A pending value is copied to currentPending and its legacy key removed. An empty
                // value leaves both options untouched.
                if (!string.IsNullOrEmpty(pendingValue))
                {
                    GlobalHelper._Global.SetSysOptionValue("currentPending", pendingValue);
                    GlobalHelper._Global.DelSysOptionValue("legacyPending");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
