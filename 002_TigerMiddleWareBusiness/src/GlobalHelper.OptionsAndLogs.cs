using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using Tiger.MiddleWare.Business.DBAccessHelper;
using Tiger.MiddleWare.Models;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Business
{
    /// <summary>
    /// GlobalHelper 的辅助成员：字符串表、注册表、参数存取，以及各调用方使用的日志、数据库、配置别名
    /// </summary>
    public partial class GlobalHelper
    {
        #region 字符串表、实例、产品
        /// <summary>
        /// 混淆字符串表查找：表不在本树中，返回 null（保持隐藏）
        /// </summary>
        static object GetStringResource(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }

        /// <summary>
        /// 最近创建的全局对象
        /// </summary>
        public static GlobalHelper Instance { get; private set; }

        /// <summary>
        /// 延迟启动的服务：本树中没有需要延迟启动的服务
        /// </summary>
        void StartDeferredService()
        {
        }

        /// <summary>
        /// 全部产品：每个产品类型一项，产品代码与数据库名为类型名
        /// </summary>
        ProductInfo[] LoadAllProducts()
        {
            return Enum.GetValues(typeof(ProductType)).Cast<ProductType>()
                .Select(type => new ProductInfo { Guid = type.ToString(), ProductType = type, DatabaseName = type.ToString(), IsSupprotSystem = type != ProductType.All })
                .ToArray();
        }

        static string GetProductDatabaseName(ProductInfo product)
        {
            return product == null ? null : product.DatabaseName;
        }

        static string GetProductCode(ProductInfo product)
        {
            return product.Guid;
        }
        #endregion

        #region 注册表（HKLM\SOFTWARE\Tiger\MiddleWare\{AppName}，同 008 Service1）
        const string _RegisterKey_AppFolder = @"SOFTWARE\Tiger\MiddleWare\{0}";
        string _registryAppName;
        string _errorLogPath;

        void SetRegistryAppName(string appName)
        {
            _registryAppName = appName;
        }

        void SetErrorLogPath(string path)
        {
            _errorLogPath = path;
        }

        void DisposeLogUtility()
        {
            _errorLogPath = null;
        }

        /// <summary>
        /// 读注册表值；名称为 null（隐藏字符串）或没有该值时为 null
        /// </summary>
        object GetRegistryValue(object name)
        {
            if (name == null || _registryAppName == null)
                return null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(string.Format(_RegisterKey_AppFolder, _registryAppName)))
                {
                    return key == null ? null : key.GetValue((string)name, null)?.ToString();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 写注册表值；名称为 null（隐藏字符串）时不写并返回 false
        /// </summary>
        bool SetRegistryValue(object name, string value)
        {
            if (name == null || _registryAppName == null)
                return false;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(string.Format(_RegisterKey_AppFolder, _registryAppName)))
                {
                    key.SetValue((string)name, value ?? "");
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriterErrorLogToDataBase("SetRegistryValue", ex.Message);
                return false;
            }
        }
        #endregion

        #region 参数存取
        static string GetArgsDatabaseServer(MiddleWareArgs args) { return args.DatabaseServer; }
        static void SetArgsDatabaseServer(MiddleWareArgs args, object value) { args.DatabaseServer = (string)value; }
        static ProductInfo GetArgsProduct(MiddleWareArgs args) { return args.Product; }
        static void SetArgsProduct(MiddleWareArgs args, ProductInfo value) { args.Product = value; }
        static string GetArgsDatabaseUid(MiddleWareArgs args) { return args.DatabaseUid; }
        static void SetArgsDatabaseUid(MiddleWareArgs args, string value) { args.DatabaseUid = value; }
        static string GetArgsDatabasePassword(MiddleWareArgs args) { return args.DatabasePassword; }
        static void SetArgsDatabasePassword(MiddleWareArgs args, string value) { args.DatabasePassword = value; }
        static void SetArgsLocalAddress(MiddleWareArgs args, string value) { args.LocalAddress = value; }
        static void SetArgsInternetAddress(MiddleWareArgs args, string value) { args.InternetAddress = value; }
        static bool GetArgsWritePayLog(MiddleWareArgs args) { return args.WritePayLog; }
        static void SetArgsWritePayLog(MiddleWareArgs args, bool value) { args.WritePayLog = value; }
        static bool GetArgsCheckServiceState(MiddleWareArgs args) { return args.CheckServiceState; }
        static void SetArgsCheckServiceState(MiddleWareArgs args, bool value) { args.CheckServiceState = value; }
        static int GetArgsCheckServiceTime(MiddleWareArgs args) { return args.CheckServiceTime; }
        static void SetArgsCheckServiceTime(MiddleWareArgs args, int value) { args.CheckServiceTime = value; }
        static int GetArgsCheckServiceNumber(MiddleWareArgs args) { return args.CheckServiceNumber; }
        static void SetArgsCheckServiceNumber(MiddleWareArgs args, int value) { args.CheckServiceNumber = value; }
        static bool GetArgsCheckServiceRunState(MiddleWareArgs args) { return args.CheckServiceRunState; }
        static void SetArgsCheckServiceRunState(MiddleWareArgs args, bool value) { args.CheckServiceRunState = value; }
        static int GetArgsCheckServiceRunTime(MiddleWareArgs args) { return args.CheckServiceRunTime; }
        static void SetArgsCheckServiceRunTime(MiddleWareArgs args, int value) { args.CheckServiceRunTime = value; }
        static bool GetArgsSyncDateTime(MiddleWareArgs args) { return args.SyncDateTime; }
        static void SetArgsSyncDateTime(MiddleWareArgs args, bool value) { args.SyncDateTime = value; }
        static bool GetArgsSyncOption(MiddleWareArgs args) { return args.SyncTigerDomain; }
        static void SetArgsSyncTigerDomain(MiddleWareArgs args, bool value) { args.SyncTigerDomain = value; }
        static string GetArgsLockCode(MiddleWareArgs args) { return args.LockCode; }
        static void SetArgsLockCode(MiddleWareArgs args, string value) { args.LockCode = value; }
        static bool GetArgsMinRun(MiddleWareArgs args) { return args.MinRun; }
        static void SetArgsMinRun(MiddleWareArgs args, bool value) { args.MinRun = value; }
        static bool GetArgsAutoReStartSystem(MiddleWareArgs args) { return args.AutoReStartSystem; }
        static void SetArgsAutoReStartSystem(MiddleWareArgs args, bool value) { args.AutoReStartSystem = value; }
        static int GetArgsAutoReStartSystemTime(MiddleWareArgs args) { return args.AutoReStartSystemTime; }
        static void SetArgsAutoReStartSystemTime(MiddleWareArgs args, int value) { args.AutoReStartSystemTime = value; }
        static bool GetArgsHttpsTls(MiddleWareArgs args) { return args.HttpsTls; }
        static void SetArgsHttpsTls(MiddleWareArgs args, bool value) { args.HttpsTls = value; }
        static int GetArgsNetworkSpeed(MiddleWareArgs args) { return args.NetworkSpeed; }
        static void SetArgsNetworkSpeed(MiddleWareArgs args, int value) { args.NetworkSpeed = value; }
        static int GetArgsPort(MiddleWareArgs args) { return args.Port; }
        static void SetArgsPort(MiddleWareArgs args, int value) { args.Port = value; }

        static void SetLogDate(PayLog log, DateTime value) { log.date = value; }
        static void SetLogTitle(PayLog log, string value) { log.title = value; }
        static void SetLogContent(PayLog log, string value) { log.content = value; }
        static void SetLogGuid(PayLog log, string value) { log.guid = value; }

        static void AppendMessage(Message msg, object text)
        {
            if (msg != null)
                msg.Append((string)text);
        }

        static bool IsNullOrEmptyString(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        /// <summary>
        /// 执行器是否有可用连接（最近一次 SetSqlConnection 成功）：有则返回连接字符串，否则 null
        /// </summary>
        static object GetExecutorConnection(MSSqlDbExecutor executor)
        {
            return MSSQLHandler.IsConnected ? executor.ConnectionString : null;
        }

        static int ExecuteNonQuery2(MSSqlDbExecutor executor, object sql, IDbDataParameter[] parameters)
        {
            return executor.ExecuteNonQuery((string)sql, parameters);
        }

        /// <summary>
        /// 产品的授权过程调用（不含空白的命令文本按存储过程执行）
        /// </summary>
        static string BuildTigerProcedureCommand(MiddleWareArgs args, string procedure)
        {
            return procedure;
        }
        #endregion

        #region 系统参数
        /// <summary>
        /// 写系统参数（产品库 Sys_Options）
        /// </summary>
        public bool SetSysOptionValue(string systemID, string value)
        {
            try
            {
                GetDBHelper().ExecuteNonQuery(
                    "if exists(select 1 from Sys_Options where Option_Name=@name) update Sys_Options set Option_Value=@value where Option_Name=@name else insert into Sys_Options(Option_Name,Option_Value) values(@name,@value)",
                    GetDBHelper().CreateParameter("@name", systemID), GetDBHelper().CreateParameter("@value", value ?? ""));
                return true;
            }
            catch (Exception e)
            {
                WriterErrorLogToDataBase("SetSysOptionValue", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写中间件参数（t_syoption：分组 optioncode，名称 optionname，说明，值 optionvalue）
        /// </summary>
        public bool SetMiddleSysOptionValue(string group, string systemID, string caption, string value)
        {
            try
            {
                GetDBHelper().ExecuteNonQuery(
                    "if exists(select 1 from t_syoption where optionname=@name) update t_syoption set optionvalue=@value where optionname=@name else insert into t_syoption select isnull(max(optionid),0)+1,@name,@caption,@value,'',1,@group,@group from t_syoption",
                    GetDBHelper().CreateParameter("@group", group), GetDBHelper().CreateParameter("@name", systemID),
                    GetDBHelper().CreateParameter("@caption", caption ?? ""), GetDBHelper().CreateParameter("@value", value ?? ""));
                return true;
            }
            catch (Exception e)
            {
                WriterErrorLogToDataBase("SetMiddleSysOptionValue", e.ToString());
                return false;
            }
        }

        public string GetVarString(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetIni(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetConfigValue(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetAppConfig(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetSystemConfig(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetLicenseInfo(string systemID, string defaultValue) { return GetSysOptionValue(systemID, defaultValue); }
        public string GetParameterValue(string section, string systemID) { return GetSysOptionValue(systemID, ""); }

        /// <summary>
        /// 系统参数：_Global["名称"]
        /// </summary>
        public object this[string systemID] { get { return GetSysOptionValue(systemID, ""); } }

        /// <summary>
        /// 系统参数索引：ServiceConfig.Config["名称"]
        /// </summary>
        public GlobalOptionConfig ServiceConfig { get { return new GlobalOptionConfig(this); } }

        /// <summary>
        /// 保存其他参数（设置界面）
        /// </summary>
        public bool PM_SaveAppHalfway(MiddleWareArgs args) { return SaveServiceOtherArgs(args); }
        #endregion

        #region 其它
        /// <summary>
        /// 数据库连接是否可用
        /// </summary>
        public bool TestConnection()
        {
            return GetDBHelper().TestConnection();
        }

        /// <summary>
        /// 加密狗计算（云加密狗）；未连上加密狗时为 null
        /// </summary>
        public byte[] GetRandomDigit(int codeLength, byte[] codes)
        {
            return _TigerYunDogHelper == null ? null : _TigerYunDogHelper.TigerSoftdog(codeLength, codes);
        }

        public byte[] GetServerPackageData(string guid)
        {
            return GetPackageContent(guid);
        }

        /// <summary>
        /// 数据库服务器时间；取不到时为本机时间
        /// </summary>
        public DateTime GetDateTime()
        {
            try
            {
                return Convert.ToDateTime(GetDBHelper().ExecuteScalar("select getdate()", null));
            }
            catch (Exception)
            {
                return System.DateTime.Now;
            }
        }

        public DateTime SystemDate { get { return GetDateTime(); } }

        public string GUID { get { return _Guid; } }

        /// <summary>
        /// 云平台地址
        /// </summary>
        public string Find { get { return TigerDataHelper.NetWork; } }

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string GolableConStr { get { return GetDBHelper().ConnectionString; } }

        public string getGlobalPath() { return GolableConStr; }

        /// <summary>
        /// 未打开的 SQL Server 连接
        /// </summary>
        public System.Data.SqlClient.SqlConnection SqlConnection { get { return new System.Data.SqlClient.SqlConnection(GolableConStr); } }

        /// <summary>
        /// 这里没有邮件服务：邮件内容写入错误日志
        /// </summary>
        public string SendMail(string to, string subject, string body)
        {
            return WriterErrorLogToDataBase(subject, "(" + to + ")" + body);
        }
        #endregion

        #region 日志别名（均写入 WriterErrorLogToDataBase，返回标题+内容）
        public string WriteLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string writeDebugLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string Trace(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteLogEvent(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string writeMiddleWareDebugLogFormat(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteLogs(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteLog2(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteMessage(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string SetLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string DBLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string errlog_write(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteExceptionLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteErrorMessage(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string LogApp(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string Ex(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string write_log(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string ZF_WriteErr(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteEventLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteErrorLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteErr(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string AddMessage(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string Localize(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string GetWord(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string ConvertString(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string Writelog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string WriteErrLog(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string Error(string title, string msg) { return WriterErrorLogToDataBase(title, msg); }
        public string debugSet(string msg) { return WriterErrorLogToDataBase("debug", msg); }

        /// <summary>
        /// 日志对象（GetLogger / LogCollection / LogHelper / OperateFileIOHeler 的形式）
        /// </summary>
        public GlobalLogger GetLogger(string name) { return new GlobalLogger(this); }
        public Dictionary<string, GlobalLogger> LogCollection { get { return new Dictionary<string, GlobalLogger> { { "default", new GlobalLogger(this) } }; } }
        public GlobalLogger LogHelper { get { return new GlobalLogger(this); } }
        public GlobalLogger OperateFileIOHeler() { return new GlobalLogger(this); }
        #endregion

        #region 数据库别名（均使用 GetDBHelper 的执行器）
        public int ExecuteNonQuery(string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteNonQuery(sql, parameters); }
        public int ExecuteNonQuery(IDbTransaction tran, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteNonQuery(tran, sql, parameters); }
        public object ExecuteScalar(string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteScalar(sql, parameters); }
        public object ExecuteScalar(IDbTransaction tran, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteScalar(tran, sql, parameters); }
        public object ExecuteScaler(string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteScalar(sql, parameters); }
        public DataSet ExecuteDataSet(string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteDataSet(sql, parameters); }
        public DataSet ExecuteDataSet(IDbTransaction tran, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteDataSet(tran, sql, parameters); }
        public IDataReader ExecuteReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteReader(conn, sql, parameters); }
        public IDataReader ExecuteDataReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteReader(conn, sql, parameters); }
        public IDataReader GetReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteReader(conn, sql, parameters); }
        public IDataReader GetDataReader(IDbConnection conn, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteReader(conn, sql, parameters); }
        public object GetValue(string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteScalar(sql, parameters); }
        public int ExecWith(IDbTransaction tran, string sql, params IDbDataParameter[] parameters) { return GetDBHelper().ExecuteNonQuery(tran, sql, parameters); }

        /// <summary>
        /// 取表中一列的值（第一行）；没有时为空文本
        /// </summary>
        public string SelectValue(string table, string column, string where)
        {
            object value = GetDBHelper().ExecuteScalar("select " + column + " from " + table + " where " + where, null);
            return value == null || value is DBNull ? "" : value.ToString();
        }

        /// <summary>
        /// 执行更新语句，返回影响行数；出错时返回错误信息
        /// </summary>
        public string Update(string sql, string args)
        {
            try
            {
                return GetDBHelper().ExecuteNonQuery(sql, null).ToString();
            }
            catch (Exception ex)
            {
                return WriterErrorLogToDataBase("Update", ex.Message);
            }
        }

        public IDbConnection GetConnection() { return GetDBHelper().GetConnection(); }
        public IDbConnection CreateConnection() { return GetDBHelper().GetConnection(); }
        public IDbConnection GetDbConnection() { return GetDBHelper().GetConnection(); }
        public IDbConnection GetConn() { return GetDBHelper().GetConnection(); }
        public IDbConnection DataBaseConns() { return GetDBHelper().GetConnection(); }
        public IDbConnection CreatePesslDbConnection() { return GetDBHelper().GetConnection(); }

        /// <summary>
        /// 连接未打开时打开
        /// </summary>
        public void DataBaseConnStateOpen(IDbConnection conn)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
        }

        public IDbTransaction BeginTransaction() { return GetDBHelper().GetTransaction(); }
        public IDbTransaction OpenWith() { return GetDBHelper().GetTransaction(); }

        /// <summary>
        /// 执行器的其它调用形式
        /// </summary>
        public DbAccessAdapter GetDbHelper() { return new DbAccessAdapter(); }
        public DbAccessAdapter _SqlDBHepler { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter AppDataBaseFactory { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter SqlHelper { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter DataAccess { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter DbHelper { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter TigerDatabase { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter _SimpleHelper { get { return new DbAccessAdapter(); } }
        public DbAccessAdapter DatabaseFactory() { return new DbAccessAdapter(); }
        public Dictionary<string, DbAccessAdapter> DatabaseCollection { get { return new Dictionary<string, DbAccessAdapter> { { "default", new DbAccessAdapter() } }; } }
        public Dictionary<string, DbAccessAdapter> ConnCollection { get { return new Dictionary<string, DbAccessAdapter> { { "default", new DbAccessAdapter() } }; } }
        #endregion
    }

    /// <summary>
    /// 日志对象：写入 GlobalHelper.WriterErrorLogToDataBase
    /// </summary>
    public class GlobalLogger
    {
        readonly GlobalHelper _global;

        public GlobalLogger(GlobalHelper global)
        {
            _global = global;
        }

        public string Error(string title, Exception ex) { return _global.WriterErrorLogToDataBase(title, ex == null ? "" : ex.ToString()); }
        public string Error(string title, string msg) { return _global.WriterErrorLogToDataBase(title, msg); }
        public string Exception(string title, string msg) { return _global.WriterErrorLogToDataBase(title, msg); }
        /// <summary>
        /// 写一行日志（path 为日志来源）
        /// </summary>
        public string WriteLineLog(string path, string text) { return _global.WriterErrorLogToDataBase(path, text); }
    }

    /// <summary>
    /// 系统参数索引
    /// </summary>
    public class GlobalOptionConfig
    {
        readonly GlobalHelper _global;

        public GlobalOptionConfig(GlobalHelper global)
        {
            _global = global;
        }

        public GlobalOptionConfig Config { get { return this; } }

        public string this[string systemID] { get { return _global.GetSysOptionValue(systemID, ""); } }
    }
}

namespace Tiger.MiddleWare
{
    /// <summary>
    /// 以方法名 DateTime 取服务器时间（写成扩展方法，类内部的 DateTime 仍指类型）
    /// </summary>
    public static class GlobalHelperExtensions
    {
        public static System.DateTime DateTime(this Tiger.MiddleWare.Business.GlobalHelper global)
        {
            return global.GetDateTime();
        }
    }
}
