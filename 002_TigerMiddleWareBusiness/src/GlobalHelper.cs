/*
 * Builds and holds the middleware's global runtime state. The constructor loads the supported
 * products, reads the service parameters from the registry through ReLoadServiceArgs, opens the
 * database connection, creates the data and TigerYunDogHelper objects, applies address options and
 * starts a thread running ExportPayLogs. The order matters: ReLoadServiceArgs matches the registry
 * product code against SupportSystems, and SetSqlConnection reads the values that
 * ReLoadServiceArgs stored in _MiddleWareArgs. Errors go through WriterErrorLogToDataBase, which
 * writes to the database when a connection exists and to a dated text file otherwise. Pay log
 * entries are queued in a static list that is guarded by the static locker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
namespace Tiger.MiddleWare.Business
{
   [Serializable]
    public partial class GlobalHelper
    {
        /// <summary>
        /// 静态对象锁
        /// </summary>
        public static object locker=new object ();

        /// <summary>
        /// 系统唯一标识
        /// </summary>
        public static string _Guid;
        /// <summary>
        /// 消息
        /// </summary>
        public Message _Message;
        /// <summary>
        /// 支撑系统数组
        /// </summary>
        Tiger.Utility.Product.ProductInfo[] _supportSystems;
        /// <summary>
        /// This field is static, so a single queue of pending PayLog entries is shared by every
        /// GlobalHelper; WriterPayLogToDataBase adds to it under lock (locker).
        /// </summary>
        static System.Collections.Generic.List<PayLog> pay_logs;
        /// <summary>
        /// 中间件数据模型
        /// </summary>
        public MiddleWareArgs _MiddleWareArgs;

        /// <summary>
        /// 获得支持系统数组
        /// </summary>
        public Tiger.Utility.Product.ProductInfo[] SupportSystems
        {
            // The constructor fills this once with only the products whose IsSupprotSystem is
            // true. ReLoadServiceArgs looks up the registry product code here, so it must not run
            // before that assignment.
            get { return _supportSystems; }
        }
        /// <summary>
        /// 中间件数据连接对象
        /// </summary>
        private TigerDataHelper _TigerDataHelper;
        /// <summary>
        /// 中间件数据连接对象
        /// </summary>
        public Tiger.MiddleWare.Business.TigerDataHelper TigerDataHelper { get { return _TigerDataHelper; } }
        /// <summary>
        /// 加密狗验证对象
        /// </summary>
        private TigerYunDogHelper _TigerYunDogHelper;
        /// <summary>
        /// 加密狗验证对象
        /// </summary>
        public Tiger.MiddleWare.Business.TigerYunDogHelper TigerYunDogHelper { get { return _TigerYunDogHelper; } }
        /// <summary>
        /// 依赖服务集合
        /// </summary>
        Dictionary<string, string> _serviceDepends;

        /// <summary>
        /// 数据包连接情况(每个数据包的最近一次数据库连接时间)
        /// </summary>
        public Dictionary<string,long> PackageConnection;

        public object Pakeagelocker=new object();
        /// <summary>
        /// The constructor sets this to its start time as text, formatted with a resource format
        /// string, rather than storing a DateTime.
        /// </summary>
        public string lastTime;

        /// <summary>
        /// Reports the outcome through state and details through message instead of throwing. When
        /// a checked step fails it returns early, leaving _TigerDataHelper and _TigerYunDogHelper
        /// null and starting no export thread. isLockDatabase is passed straight through to
        /// SetSqlConnection.
        /// </summary>
        public GlobalHelper(string regeditName,ref bool state,ref Message message, bool isLockDatabase = false)
        {
            StartDeferredService();
            _Message = new Message();
            _supportSystems = LoadAllProducts().Where(product => product.IsSupprotSystem).ToArray();
            // The dependent service's name is a hidden string: a null name is not added (a
            // Dictionary cannot hold a null key), so no dependency is waited for.
            _serviceDepends = new Dictionary<string,string>();
            if (GetStringResource(0) != null)
                _serviceDepends.Add((string)GetStringResource(0),(string)GetStringResource(28));
            PackageConnection = new Dictionary<string, long>();
            lastTime = DateTime.Now.ToString((string)GetStringResource(44));
            // Instance is published before any step that can fail, so it points at this object
            // even when state ends up false.
            Instance = this;
            try
            {
                // State is assumed true and then overwritten by each checked step; an exception
                // caught below sets it to false.
                state = true;
                DisposeLogUtility();
                SetRegistryAppName(regeditName);
                SetErrorLogPath(AppDomain.CurrentDomain.BaseDirectory + GetStringResource(56));

                // This call must come before the connection step, because it fills _MiddleWareArgs
                // with the server, user, password and product that SetSqlConnection reads.
                state = ReLoadServiceArgs(ref message);
                if (!state)
                    return;

                //向MiddleWareArgs写入当前数据库环境的连接参数
                state = SetSqlConnection(GetArgsDatabaseServer(_MiddleWareArgs), GetProductDatabaseName(GetArgsProduct(_MiddleWareArgs)), GetArgsDatabaseUid(_MiddleWareArgs), GetArgsDatabasePassword(_MiddleWareArgs), 40, ref message, isLockDatabase);
                if (!state)
                    return;

                _TigerDataHelper = new TigerDataHelper();
                _TigerYunDogHelper = new TigerYunDogHelper();

                // System options can override the addresses held in _MiddleWareArgs. A missing or
                // empty option (default "") leaves the existing value untouched.
                string localAddress = GetSysOptionValue((string)GetStringResource(74), "");
                string internetAddress = GetSysOptionValue((string)GetStringResource(112), "");
                if (!string.IsNullOrEmpty(localAddress))
                    SetArgsLocalAddress(_MiddleWareArgs, localAddress);
                if (!string.IsNullOrEmpty(internetAddress))
                    SetArgsInternetAddress(_MiddleWareArgs, internetAddress);

                // The thread starts only after every earlier step succeeded. A new Thread is a
                // foreground thread by default, so it can keep the process alive until
                // ExportPayLogs returns.
                new Thread(new ThreadStart(ExportPayLogs)).Start();
            }
            catch (Exception ex)
            {
                // WriterErrorLogToDataBase returns the combined title and text, so the same string
                // is both logged and appended to the caller's message.
                AppendMessage(message, WriterErrorLogToDataBase((string)GetStringResource(156), GetStringResource(176) + ex.ToString()));
                state = false;
            }
        }

        /// <summary>
        /// Writes one error entry and returns msgTitle + msg whether or not the write succeeded.
        /// Any exception raised while logging is caught here and not rethrown to the caller.
        /// </summary>
        public string WriterErrorLogToDataBase(string msgTitle, string msg)
        {
            try
            {
                // Falls back to a file when there is no DB helper or its executor has no
                // connection. The null check on GetDBHelper() comes first, so
                // GetExecutorConnection is not called with null.
                if (GetDBHelper()==null||GetExecutorConnection(GetDBHelper()) == null)
                {
                    // The log folder comes from the entry assembly's CodeBase, which is a URI
                    // string, with a resource substring removed by Replace.
                    string log_path = (Path.GetDirectoryName(Assembly.GetEntryAssembly().GetName().CodeBase) + GetStringResource(224)).Replace((string)GetStringResource(244), "");
                    if (!Directory.Exists(log_path))
                    {
                        Directory.CreateDirectory(log_path);
                    }
                    // There is one file per day: the name uses today's date in a resource format,
                    // so every entry written on the same day is appended to the same file.
                    string file_path = log_path + DateTime.Today.ToString((string)GetStringResource(260)) + GetStringResource(284);
                    if ( !File.Exists(file_path))
                    {
                        File.Create(file_path).Close();
                    }
                    
                    using (var sw = File.AppendText(file_path))
                    {
                        sw.WriteLine(DateTime.Now.ToString((string)GetStringResource(296)) + GetStringResource(346) + msgTitle + msg);
                        sw.Flush();

                    }
                }
                else
                {
                    // The text is passed as a SqlParameter, so the title and message are not
                    // spliced into the command text.
                    ExecuteNonQuery2(GetDBHelper(), GetStringResource(352), new IDbDataParameter[] { new SqlParameter((string)GetStringResource(460), msgTitle + msg) });
                }
            }
            catch (Exception ) { }
            return msgTitle + msg;
        }
        /// <summary>
        /// 向服务写入日志信息
        /// </summary>
        public void WriterPayLogToDataBase(string title,string msg)
        {
            // Entries are queued only when the WritePayLog flag is set, and ReLoadServiceArgs
            // defaults that flag to true. Each entry gets the current time and a fresh GUID string
            // as its key.
            if (GetArgsWritePayLog(_MiddleWareArgs))
            {
                PayLog log = new PayLog();
                SetLogDate(log, DateTime.Now);
                SetLogTitle(log, title);
                SetLogContent(log, msg);
                SetLogGuid(log, Guid.NewGuid().ToString((string)GetStringResource(480)));
                // locker is static, so this lock serialises additions to the shared pay_logs list
                // across all instances and across any thread that takes the same lock.
                lock (locker)
                {
                    pay_logs.Add(log);
                }
            }
        }
        /// <summary>
        /// 向注册处读取服务基本参数
        /// </summary>
        /// <returns>是否成功读取服务注册表参数</returns>
        public bool ReLoadServiceArgs(ref Message msg)
        {
            // Builds a fresh MiddleWareArgs and assigns _MiddleWareArgs only after the product is
            // found and validation passes, so a partly read set is not published. A malformed bool
            // or int value makes bool.Parse or int.Parse throw; the catch logs the error and
            // returns false.
            try
            {
                MiddleWareArgs args = new MiddleWareArgs();

                SetArgsDatabaseServer(args, GetRegistryValue(GetStringResource(486)));
                // The server is read again as a string: a missing or empty server is normalised to
                // null, replacing whatever the raw value set above.
                string server = (string)GetRegistryValue(GetStringResource(486));
                if (!string.IsNullOrEmpty(server))
                    SetArgsDatabaseServer(args, server);
                else SetArgsDatabaseServer(args, null);

                string value = (string)GetRegistryValue(GetStringResource(518));
                if (!string.IsNullOrEmpty(value))
                    SetArgsCheckServiceState(args, bool.Parse(value));
                else SetArgsCheckServiceState(args, true);

                value = (string)GetRegistryValue(GetStringResource(556));
                if (!string.IsNullOrEmpty(value))
                    SetArgsCheckServiceTime(args, int.Parse(value));
                else SetArgsCheckServiceTime(args, 180);
                // A stored value of 3 is replaced by the default of 180. For example, registry "3"
                // gives 180, "60" gives 60, and an empty value gives 180.
                SetArgsCheckServiceTime(args, GetArgsCheckServiceTime(args) == 3 ? 180 : GetArgsCheckServiceTime(args));

                value = (string)GetRegistryValue(GetStringResource(592));
                if (!string.IsNullOrEmpty(value))
                    SetArgsCheckServiceNumber(args, int.Parse(value));
                else SetArgsCheckServiceNumber(args, 3);

                value = (string)GetRegistryValue(GetStringResource(632));
                if (!string.IsNullOrEmpty(value))
                    SetArgsCheckServiceRunState(args, bool.Parse(value));
                else SetArgsCheckServiceRunState(args, false);

                value = (string)GetRegistryValue(GetStringResource(676));
                if (!string.IsNullOrEmpty(value))
                    SetArgsCheckServiceRunTime(args, int.Parse(value));
                else SetArgsCheckServiceRunTime(args, 3);

                value = (string)GetRegistryValue(GetStringResource(718));
                if (!string.IsNullOrEmpty(value))
                    SetArgsSyncDateTime(args, bool.Parse(value));
                else SetArgsSyncDateTime(args, true);

                value = (string)GetRegistryValue(GetStringResource(746));
                if (!string.IsNullOrEmpty(value))
                    SetArgsSyncTigerDomain(args, bool.Parse(value));
                else SetArgsSyncTigerDomain(args, false);

                value = (string)GetRegistryValue(GetStringResource(780));
                if (!string.IsNullOrEmpty(value))
                    SetArgsLockCode(args, value);
                else SetArgsLockCode(args, "");

                value = (string)GetRegistryValue(GetStringResource(800));
                if (!string.IsNullOrEmpty(value))
                    SetArgsMinRun(args, bool.Parse(value));
                else SetArgsMinRun(args, false);

                value = (string)GetRegistryValue(GetStringResource(816));
                if (!string.IsNullOrEmpty(value))
                    SetArgsAutoReStartSystem(args, bool.Parse(value));
                else SetArgsAutoReStartSystem(args, false);

                value = (string)GetRegistryValue(GetStringResource(854));
                if (!string.IsNullOrEmpty(value))
                    SetArgsWritePayLog(args, bool.Parse(value));
                else SetArgsWritePayLog(args, true);

                value = (string)GetRegistryValue(GetStringResource(880));
                if (!string.IsNullOrEmpty(value))
                    SetArgsAutoReStartSystemTime(args, int.Parse(value));
                else SetArgsAutoReStartSystemTime(args, 30);

                value = (string)GetRegistryValue(GetStringResource(926));
                if (!string.IsNullOrEmpty(value))
                    SetArgsDatabaseUid(args, value);
                else SetArgsDatabaseUid(args, "");

                value = (string)GetRegistryValue(GetStringResource(952));
                if (!string.IsNullOrEmpty(value))
                    SetArgsDatabasePassword(args, value);
                else SetArgsDatabasePassword(args, "");

                value = (string)GetRegistryValue(GetStringResource(978));
                if (!string.IsNullOrEmpty(value))
                    SetArgsHttpsTls(args, bool.Parse(value));
                else SetArgsHttpsTls(args, false);

                value = (string)GetRegistryValue(GetStringResource(998));
                if (!string.IsNullOrEmpty(value))
                    SetArgsNetworkSpeed(args, int.Parse(value));
                else SetArgsNetworkSpeed(args, 3);

                int port = 0;
                // TryParse is used instead of Parse, so a missing or non-numeric port leaves port
                // at 0 rather than throwing.
                int.TryParse((string)GetRegistryValue(GetStringResource(1026)), out port);
                SetArgsPort(args, port);

                string prodCode = (string)GetRegistryValue(GetStringResource(1038));
                // The product code must match the Guid of a supported product. Otherwise the
                // product is set to null, a message is appended and the method returns false
                // without touching _MiddleWareArgs, which keeps any earlier value.
                if (!string.IsNullOrEmpty(prodCode) && SupportSystems.Where(product => product.Guid == prodCode).Count() != 0)
                {
                    SetArgsProduct(args, SupportSystems.First(product => product.Guid == prodCode));
                    if (!ValidateMiddleWareArgs(args, ref msg))
                    {
                        // A validation failure clears the previously loaded args, so the next
                        // LoadServiceArgs call reads the registry again.
                        _MiddleWareArgs = null;
                        return false;
                    }
                    _MiddleWareArgs = args;
                    return true;
                }

                SetArgsProduct(args, null);
                AppendMessage(msg, GetStringResource(1064));
                return false;
            }
            catch(Exception ex)
            {
                AppendMessage(msg, WriterErrorLogToDataBase((string)GetStringResource(156), GetStringResource(1160) + ex.ToString()));
                return false;
            }
        }
        /// <summary>
        /// 加载服务参数，未加载时从注册处重新读取
        /// </summary>
        /// <returns>参数是否加载成功</returns>
        bool LoadServiceArgs(ref Message msg)
        {
            // Reads the registry only when nothing is loaded. While _MiddleWareArgs stays null,
            // each call retries ReLoadServiceArgs.
            return _MiddleWareArgs != null ? true : ReLoadServiceArgs(ref msg);
        }
    }
}
