/*
 * Holds the middleware's process-wide state and gives static shortcuts to the business-layer
 * GlobalHelper for database access, transactions, system options and error logging.
 * ReCreateGlobalHelper builds that object, the auto-business helper and the file upgrade service.
 * Its success is recorded in _GlobalState and _GlobalMsg. Every helper that dereferences _Global
 * needs InitGlobal or ReCreateGlobalHelper to have run first. A background timer prunes stale
 * entries from transfer_http_result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.Threading;
using System.Data;

namespace Tiger.MiddleWare.Service
{
    public static class GlobalHelper
    {
        /// <summary>
        /// Readiness flag: passed by ref into the business GlobalHelper constructor, then
        /// overwritten by LoadServiceBusiness, and set false when construction throws.
        /// </summary>
        public static bool _GlobalState = false;
        public static Message _GlobalMsg = null;
        public static Tiger.MiddleWare.Business.GlobalHelper _Global;
        public static OtherUtility.FileUpgradeService fileSvc;
        public static AutoBusinessHelper _AutoBusiness;
        public static bool MustUpGrade = false;
        public static bool StopRights = false;
        public static bool allow_noregedit_use = false;

        /// <summary>
        /// Pending transferred requests keyed by their Token; the cleanup timer removes entries by
        /// that key.
        /// </summary>
        internal static Dictionary<string, TrasferedRequest> transfer_http_result;
        private static System.Threading.Timer cleanTimer;

        static GlobalHelper()
        {
            _GlobalState = true;

            _GlobalMsg = new Message();
            StopRights = false;
            allow_noregedit_use = false;

            transfer_http_result = new Dictionary<string, TrasferedRequest>();

            try
            {
                // The first run is after 10 minutes and then every 10 minutes (600000 ms), so an
                // entry can live up to about 20 minutes before removal.
                cleanTimer = new Timer(chk => {
                    var now = DateTime.Now;
                    // Copies the values into an array first, because removing keys while
                    // enumerating the dictionary's live Values would throw.
                    var requestTimeOutList = GlobalHelper.transfer_http_result.Values.ToArray();
                    for (int i = 0; i < requestTimeOutList.Length; i++)
                    {
                        var requestTimeOut = requestTimeOutList[i];
                        var requestSpan = now.Subtract(requestTimeOut.RequestTime);

                        // Entries older than 600 seconds are removed; for example, one requested
                        // 601 seconds before the tick goes, and one at 599 seconds waits for the
                        // next tick.
                        if (requestSpan.TotalSeconds > 10 * 60)
                        {
                            //已经10分钟还没处理的请求全部取消
                            GlobalHelper.transfer_http_result.Remove(requestTimeOut.Token);
                        }
                    }
                }, null, 10 * 60 * 1000, 10 * 60 * 1000);
            }
            catch (Exception ex)
            {
                _Global.WriterErrorLogToDataBase("清理transfer_http_result数组", ex.Message);
            }
        }

        /// <summary>
        /// 接入应用（拉卡拉等接入方）的编号与名称，取自同名系统参数；有名称时才使用它代替微信 appid
        /// </summary>
        public static string AccessApplicationId = "";
        public static string AccessApplicationName = "";
        public static bool CanViewAccessApplication = false;

        /// <summary>
        /// 服务实例创建时调用：全局对象尚未建立则建立它
        /// </summary>
        public static void InitGlobal()
        {
            // Builds the global object only once; later calls keep the existing instance.
            if (_Global == null)
            {
                ReCreateGlobalHelper();
            }
        }

        /// <summary>
        /// 服务实例创建时调用：读取接入应用参数
        /// </summary>
        public static void InitAccess(object service)
        {
            try
            {
                if (_GlobalState)
                {
                    AccessApplicationId = _Global.GetSysOptionValue("AccessApplicationId", "");
                    AccessApplicationName = _Global.GetSysOptionValue("AccessApplicationName", "");
                    // Visibility depends only on the name being non-empty; an ID without a name
                    // leaves it false.
                    CanViewAccessApplication = !string.IsNullOrEmpty(AccessApplicationName);
                }
            }
            catch (Exception ex)
            {
                _Global.WriterErrorLogToDataBase("InitAccess", ex.ToString());
            }
        }

        /// <summary>
        /// 在调用方事务中执行语句的帮助对象（BLL 的事务写入）
        /// </summary>
        public static readonly DALExecutor DALHelper = new DALExecutor();

        /// <summary>
        /// 错误日志（写入全局对象的错误日志）
        /// </summary>
        public static readonly ErrorLogger _Logger = new ErrorLogger();

        /// <summary>
        /// Runs statements on a caller-owned transaction so the caller decides when to commit or
        /// roll back.
        /// </summary>
        public class DALExecutor
        {
            /// <summary>在连接上开启事务（连接未打开时先打开）</summary>
            public IDbTransaction CreatTransaction(IDbConnection conn)
            {
                // Opens a closed connection itself, because BeginTransaction needs an open
                // connection.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                return conn.BeginTransaction();
            }

            public int ExecuteNonQueryEx(IDbConnection conn, IDbTransaction tran, string sql, params IDbDataParameter[] parameters)
            {
                // The statement runs on the given transaction through the shared DB helper from
                // _Global.
                return _Global.GetDBHelper().ExecuteNonQuery(tran, sql, parameters);
            }
        }

        public class ErrorLogger
        {
            public void Error(string title, string msg)
            {
                _Global.WriterErrorLogToDataBase(title, msg);
            }
        }

        /// <summary>
        /// 回滚事务（事务为空时不做任何事）
        /// </summary>
        public static void RollBack(IDbTransaction trans)
        {
            if (trans != null)
            {
                trans.Rollback();
            }
        }

        /// <summary>
        /// Like RollBack, does nothing for a null transaction.
        /// </summary>
        public static void Commit(IDbTransaction trans)
        {
            if (trans != null)
            {
                trans.Commit();
            }
        }

        /// <summary>
        /// 本地数据（系统参数）读取
        /// </summary>
        public static readonly LocalDataReader _GlobalSV = new LocalDataReader();

        public class LocalDataReader
        {
            public string LocalData(string key)
            {
                // A missing option yields the empty string default.
                return _Global.GetSysOptionValue(key, "");
            }
        }

        /// <summary>
        /// 查询是否有记录
        /// </summary>
        public static bool Exists(string sql, params IDbDataParameter[] parameters)
        {
            DataSet ds = _Global.GetDBHelper().ExecuteDataSet(sql, parameters);
            // True only when the first result table has at least one row; a result with no tables
            // returns false.
            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }

        public static void WriteLog(Tiger.MiddleWare.Business.GlobalHelper global, string title, string msg)
        {
            global.WriterErrorLogToDataBase(title, msg);
        }

        public static void ReCreateGlobalHelper()
        {
            try
            {
                // The constructor reports success and messages through the ref arguments instead
                // of return values.
                _Global = new Tiger.MiddleWare.Business.GlobalHelper(MiddleWareController.AppName, ref _GlobalState, ref _GlobalMsg, true);

                if (_GlobalState)
                {
                    _AutoBusiness = new AutoBusinessHelper();

                    // Business loading runs only if the global object came up, and its result
                    // replaces the readiness flag.
                    _GlobalState = _AutoBusiness.LoadServiceBusiness(ref _GlobalMsg);
                }

                // Created even when _GlobalState is false, with the Upgrades folder under the
                // application base directory.
                fileSvc = new OtherUtility.FileUpgradeService(System.AppDomain.CurrentDomain.BaseDirectory + "Upgrades", 20, new FileUpgradeDataProvider(), new OtherUtility.BandWidthController(256));
            }
            catch (Exception ex)
            {
                _GlobalState = false;

                // When _Global exists, the value returned by WriterErrorLogToDataBase is appended.
                // Otherwise the raw exception text is appended, because there is nothing to log
                // through.
                _GlobalMsg.Append(_Global != null ? _Global.WriterErrorLogToDataBase("ReCreateGlobalHelper", "配置中间件系统异常：" + ex.ToString()) : "配置中间件系统异常：" + ex.ToString());
            }
        }
    }
}
