/*
 * Reads, checks and saves the middleware's settings, opens its SQL Server connection and looks up
 * option values in the database. The save methods pass values one by one to SetRegistryValue and
 * stop at the first one that fails, and SaveServiceArgs checks its input with
 * ValidateMiddleWareArgs before writing anything. The first SetSqlConnection overload calls
 * LoadServiceArgs, builds a connection string that includes GetVersionInfo's text and, when asked,
 * runs a check query before starting a background thread. The option lookups get a new
 * MSSQLHandler from GetDBHelper on each call and fall back to the caller's default when the lookup
 * finds nothing or throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.ServiceProcess;
using TigerData.Client.Model;
using Tiger.MiddleWare.Business.DBAccessHelper;
using Tiger.MiddleWare.Models;
using System.ServiceModel;
using System.Threading;
using Tiger.Utility.Product;
using System.Reflection;
using Tiger.Utility.DbAccess;

namespace Tiger.MiddleWare.Business
{
    public partial class GlobalHelper
    {
        #region 方法

        /// <summary>
        /// 保存中间件参数
        /// </summary>
        /// <param name="args">中间件参数</param>
        /// <param name="msg">校验失败时的提示信息</param>
        /// <returns>保存结果</returns>
        public bool SaveServiceArgs(MiddleWareArgs args, ref Message msg)
        {
            bool returnValue = false;
            // Nothing is written unless validation passes, so a bad port or an empty server leaves
            // every stored value as it was.
            if (!ValidateMiddleWareArgs(args, ref msg))
            {
                return false;
            }

            // The writes happen in a fixed order and stop at the first false, so values saved
            // before a failure stay in place and are not rolled back.
            returnValue = SetRegistryValue(GetStringResource(486), IsNullOrEmptyString(GetArgsDatabaseServer(args)) ? "" : GetArgsDatabaseServer(args));
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(1026), GetArgsPort(args).ToString());
            if (!returnValue) return returnValue;
            // A missing product is stored as an empty string rather than a product code, since
            // validation lets a null product through.
            returnValue = SetRegistryValue(GetStringResource(1038), (GetArgsProduct(args) != null) ? GetProductCode(GetArgsProduct(args)) : "");
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(926), GetArgsDatabaseUid(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(952), GetArgsDatabasePassword(args).ToString());
            return returnValue;
        }

        /// <summary>
        /// 保存中间件其他参数
        /// </summary>
        public bool SaveServiceOtherArgs(MiddleWareArgs args)
        {
            bool returnValue = false;

            // Unlike SaveServiceArgs, this method runs no validation. It stores fourteen values,
            // each as its ToString form, and returns false at the first failed write, leaving the
            // earlier writes in place.
            returnValue = SetRegistryValue(GetStringResource(518), GetArgsCheckServiceState(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(556), GetArgsCheckServiceTime(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(592), GetArgsCheckServiceNumber(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(800), GetArgsMinRun(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(632), GetArgsCheckServiceRunState(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(676), GetArgsCheckServiceRunTime(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(718), GetArgsSyncDateTime(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(746), GetArgsSyncOption(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(780), GetArgsLockCode(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(816), GetArgsAutoReStartSystem(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(880), GetArgsAutoReStartSystemTime(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(854), GetArgsWritePayLog(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(978), GetArgsHttpsTls(args).ToString());
            if (!returnValue) return returnValue;
            returnValue = SetRegistryValue(GetStringResource(998), GetArgsNetworkSpeed(args).ToString());

            return returnValue;
        }

        /// <summary>
        /// 检测model是否通过合法性检测
        /// </summary>
        public bool ValidateMiddleWareArgs(MiddleWareArgs args, ref Message msg)
        {
            // Only the port and the server can fail the check. A null product just adds a message,
            // and the resource 1316 text is always appended on success, so msg is never left empty
            // when this returns true.
            if (GetArgsPort(args) <= 0)
            {
                AppendMessage(msg, GetStringResource(1206));
                return false;
            }
            if (IsNullOrEmptyString(GetArgsDatabaseServer(args)))
            {
                AppendMessage(msg, GetStringResource(1248));
                return false;
            }
            if (GetArgsProduct(args) == null)
            {
                AppendMessage(msg, GetStringResource(1282));
            }
            AppendMessage(msg, GetStringResource(1316));
            return true;
        }
        #endregion


        public bool SetSqlConnection(string databaseServer, string databaseName, string uid, string pwd, int timeout, ref Message msg, bool isLock = false)
        {
            ConnectionHolder holder = new ConnectionHolder();
            bool returnValue;

            // Settings are reloaded first, and a failure there returns false before any connection
            // is tried.
            if (!LoadServiceArgs(ref msg))
            {
                return false;
            }

            // When no user id is given, both the user id and the password come from string
            // resources, and any pwd passed in is ignored.
            if (string.IsNullOrEmpty(uid))
            {
                uid = (string)GetStringResource(1336);
                pwd = (string)GetStringResource(1350);
            }

            // The format string is joined from resource text, the version text and the timeout,
            // and string.Format then fills slots 0 to 3 with server, uid, pwd and database name in
            // that order.
            holder.cnstr = string.Format(string.Concat(new object[] { GetStringResource(1368), GetVersionInfo(), GetStringResource(1430), timeout }), databaseServer, uid, pwd, databaseName);
            returnValue = MSSQLHandler.SetSqlConnection(holder.cnstr, ref msg);

            // Without isLock the result of the connect is returned directly. The check query below
            // runs only when the connect worked.
            if (!isLock)
            {
                return returnValue;
            }
            if (!returnValue)
            {
                return returnValue;
            }

            System.Text.StringBuilder sbSql = new StringBuilder();
            sbSql.Append(GetStringResource(1562));
            sbSql.Append(GetStringResource(1708));
            sbSql.Append(GetStringResource(1726));
            sbSql.Append(GetStringResource(1828));
            sbSql.Append(GetStringResource(1842));
            sbSql.Append(GetStringResource(1880));
            sbSql.Append(GetStringResource(1942));
            sbSql.Append(GetStringResource(2004));
            sbSql.Append(GetStringResource(2066));
            sbSql.Append(GetStringResource(2124));
            sbSql.Append(GetStringResource(2226));
            sbSql.Append(GetStringResource(2272));
            sbSql.Append(GetStringResource(2380));
            sbSql.Append(GetStringResource(2426));
            sbSql.Append(GetStringResource(2538));
            sbSql.Append(GetStringResource(2582));
            sbSql.Append(GetStringResource(2662));
            // The database name is joined straight into the SQL text; it is not passed as a
            // parameter.
            sbSql.Append(string.Concat(GetStringResource(2762), databaseName, GetStringResource(2824)));
            DataSet ds = new MSSQLHandler().ExecuteDataSet(sbSql.ToString(), new IDbDataParameter[] { });
            // A first column in the first row that parses to a non-zero integer ends the call with
            // a message and false. int.Parse throws on a non-integer value, and that exception is
            // not caught here.
            if (ds.Tables[0].Rows.Count > 0 && int.Parse(ds.Tables[0].Rows[0][0].ToString()) != 0)
            {
                AppendMessage(msg, string.Concat(GetStringResource(2830), databaseName, GetStringResource(2918)));
                return false;
            }
            else
            {
                // The thread runs holder.an on the same holder whose cnstr was set above, and the
                // method returns true without waiting for it.
                Thread thread = new Thread(holder.an);
                thread.Start();
            }

            return true;
        }

        public string GetVersionInfo()
        {
            string versionInfo_First;  //第一位
            string versionInfo_second;  //第二位
            string versionInfo_last_one;  //第三位
            try
            {
                // The file version from the executing assembly is split into three parts. For
                // "1.2.34567.8", the first part is "1.2" (up to the second dot), the second is the
                // 5 characters after it, "34567", and the third starts at offset 3+5+2=10, giving
                // "8".
                string version = ((AssemblyFileVersionAttribute)(System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false))[0]).Version;
                versionInfo_First = version.Substring(0, version.IndexOf('.', version.IndexOf('.') + 1));
                versionInfo_second = version.Substring(versionInfo_First.Length + 1, 5);
                versionInfo_last_one = version.Substring(versionInfo_First.Length + 5 + 2);
                return string.Concat(new string[] { (string)GetStringResource(2960), versionInfo_First, (string)GetStringResource(2976), versionInfo_second, (string)GetStringResource(2994), versionInfo_last_one });
            }
            catch (Exception e)
            {
                // Any failure is logged and replaced by a fixed resource string, so callers always
                // get some text to put in the connection string.
                WriterErrorLogToDataBase((string)GetStringResource(3000), string.Concat(GetStringResource(3020), e.ToString()));
                return (string)GetStringResource(3060);
            }
        }

        public void SetSqlConnection(string sqlConnection)
        {
            // Uses the shared _Message field for errors and logs a failure instead of returning
            // it.
            if (!MSSQLHandler.SetSqlConnection(sqlConnection, ref _Message))
            {
                WriterErrorLogToDataBase((string)GetStringResource(3074), string.Concat(GetStringResource(3094), _Message.ToString()));
            }
        }


        public MSSqlDbExecutor GetDBHelper()
        {
            // Each call returns a new handler, so callers below create one handler for the
            // parameter and another for the query.
            return new MSSQLHandler();
        }

        public string GetSysOptionValue(string systemID, string defaultValue)
        {
            string returnValue;
            Object objValue;

            try
            {
                string sql = string.Empty;

                // The current product type decides which of two queries runs. Both queries bind
                // systemID under the same parameter name from resource 3398.
                ProductType product = ProductManagement.GetCurrentProductType();
                //转换器配置工具是直接读取值
                if (product == ProductType.BIU)
                {
                    sql = (string)GetStringResource(3132);
                }
                else
                {
                    sql = (string)GetStringResource(3268);
                }

                objValue = GetDBHelper().ExecuteScalar(sql, new IDbDataParameter[] { GetDBHelper().CreateParameter((string)GetStringResource(3398), systemID) });
                // A null scalar means no value was found and gives the caller's default. Any
                // exception also gives the default after it is logged.
                if (objValue != null)
                {
                    returnValue = objValue.ToString();
                    return returnValue;
                }
                else
                {
                    return defaultValue;
                }
            }
            catch (Exception e)
            {
                WriterErrorLogToDataBase((string)GetStringResource(156), string.Concat(GetStringResource(3420), e.ToString()));
                return defaultValue;
            }
        }

        public bool DelSysOptionValue(string systemID)
        {
            try
            {
                string sql = string.Empty;

                ProductType product = ProductManagement.GetCurrentProductType();
                if (product == ProductType.BIU)
                {
                    // The BIU product uses its own delete statement, chosen the same way as in
                    // GetSysOptionValue.
                    sql = (string)GetStringResource(3456);
                }
                else
                {
                    sql = (string)GetStringResource(3558);
                }

                GetDBHelper().ExecuteNonQuery(sql, new IDbDataParameter[] { GetDBHelper().CreateParameter((string)GetStringResource(3398), systemID) });
                return true;
            }
            catch (Exception e)
            {
                WriterErrorLogToDataBase((string)GetStringResource(156), string.Concat(GetStringResource(3652), e.ToString()));
                // An exception is logged and true is still returned, so the result cannot tell a
                // failed delete from a successful one.
                return true;
            }
        }

        public string GetMiddleSysOptionValue(string systemID, string defaultValue)
        {

            string script, returnValue;
            DataSet ds = null;

            try
            {
                // The same query runs for every product type. The value comes from a DataSet
                // rather than a scalar.
                script = (string)GetStringResource(4864);
                ds = GetDBHelper().ExecuteDataSet(script, new IDbDataParameter[] { GetDBHelper().CreateParameter((string)GetStringResource(3398), systemID) });
                // No rows gives the default. Otherwise the first column of the first row is
                // returned as text, and any extra rows are ignored.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    returnValue = defaultValue;
                }
                else
                {
                    returnValue = ds.Tables[0].Rows[0][0].ToString();
                }

                return returnValue;
            }
            catch (Exception e)
            {
                WriterErrorLogToDataBase((string)GetStringResource(156), string.Concat(GetStringResource(3420), e.ToString()));
                return defaultValue;
            }

        }
    }
}
