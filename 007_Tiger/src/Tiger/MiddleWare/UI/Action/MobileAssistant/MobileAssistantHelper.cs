/*
 * Reads, saves and clears the mobile assistant settings in the system option tables, choosing
 * table names, option codes and statements by the current product type (T5, MT50 or any other).
 * The static constructor creates one shared instance, Reload can replace it, and callers reach it
 * through _MobileAssistantHelper. The URL and a webservice flag are stored as one value joined by
 * '^': SaveAnalysisSetting builds that form and GetDatabaseMobileAssistantInfo splits it apart.
 * Each public method catches its exceptions and returns false with a message instead of throwing.
 */
#region

using System;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;

#endregion

namespace Tiger.MiddleWare.UI.Action.MobileAssistant
{
    internal class MobileAssistantHelper
    {
        /// <summary>
        /// Typed as object, so the property casts on every read.
        /// </summary>
        private static object _mobileAssistantHelper;
        /// <summary>
        /// Assigned only after a successful commit in SaveAnalysisSetting, so it holds the last
        /// saved info or stays null.
        /// </summary>
        public object _MobileAssistant;

        static MobileAssistantHelper()
        {
            // Runs once before the first static access, so _MobileAssistantHelper is already set
            // when it is first read.
            Reload();
        }

        /// <summary>
        /// Each call discards the previous instance and its _MobileAssistant. Callers that still
        /// hold the old reference keep using it.
        /// </summary>
        public static void Reload()
        {
            _mobileAssistantHelper = new MobileAssistantHelper();
        }

        public static MobileAssistantHelper _MobileAssistantHelper
        {
            get { return ((MobileAssistantHelper) _mobileAssistantHelper); }
        }

        // 关闭手机助手
        public bool CloseMobileAssistant(ref string message)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // The product type is read on every call, so a change in the global arguments
                // takes effect on the next close.
                ProductType currentProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // T5 clears both the on/off flag and the who-calls flag. MT50 runs no SQL and
                // still reports success. Other editions only clear the flag. T5 and the other
                // editions also empty the MobileAssistantUrl option, which the function state reads.
                if (currentProduct == ProductType.T5)
                {
                    strSql.Append("UPDATE SysOption SET ChgTime=NOW(),SysValue='N' where OptionCode='useMobileAssistant';" +
                                  "UPDATE SysOption SET ChgTime=NOW(),SysValue='0' where OptionCode='useMobileAssistantWhoCalls';");
                    strSql.Append("UPDATE SysOption SET ChgTime=NOW(),SysValue='' where OptionCode='MobileAssistantUrl';");
                }
                else if (currentProduct == ProductType.MT50)
                {
                    return true;
                }
                else
                {
                    strSql.Append("update DD_SysOption set SysValue='N' where OptionCode = 'useMobileAssistant';");
                    strSql.Append("update DD_SysOption set SysValue='' where OptionCode = 'MobileAssistantUrl';");
                }
                // All the statements go to the database as one semicolon-joined batch. If it
                // throws, the catch puts the full exception text into the message.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(strSql.ToString(), null);
                message = "手机助手已关闭！";
                return true;
            }
            catch (Exception e)
            {
                message = e.ToString();
                return false;
            }
        }

        // 获取数据库目前手机助手资料
        public bool GetDatabaseMobileAssistantInfo(out TigerMobileAssistantInfo supplier, ref string message)
        {
            // Assigned before the try so the out parameter is always set. If no matching row
            // exists, it stays default-constructed and the method still returns true.
            supplier = new TigerMobileAssistantInfo();
            try
            {
                string strSql = "";
                ProductType currentProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Only T5 uses 'useMobileAssistant'. MT50 and every other product read
                // 'MT-useMobileAssistant'.
                if (currentProduct == ProductType.T5)
                {
                    strSql = "select * from sys_option where sys_type = 'useMobileAssistant'";
                }
                else
                {
                    strSql = "select * from sys_option where sys_type = 'MT-useMobileAssistant'";
                }

                foreach (DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(strSql, null).Tables[0].Rows)
                {
                    string key = dr["code"].ToString().Trim();
                    // Rows with other codes are ignored. If several rows carry this code, the last
                    // one read wins.
                    if (key == "MobileAssistantUrl")
                    {
                        string value = dr["value"].ToString().Trim();
                        // For example, "abc^True" gives URL "abc" and webservice true. In
                        // "a^b^True" the second part "b" fails bool.Parse, so the catch returns
                        // false.
                        if (value.Contains("^"))
                        {
                            supplier.MobileAssistantUrl = (value.Split('^')[0]);
                            supplier.webservice = (bool.Parse(value.Split('^')[1]));
                        }
                        else
                        {
                            supplier.MobileAssistantUrl = value;
                            supplier.webservice = false;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The message is whatever the error-logging call returns, not the raw exception.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("OpenSupplierTool.DatabaseHelper.GetDatabaseMobileAssistantInfo", "获取数据库手机助手信息时出错！" + "\r\n" + e.ToString());
                return false;
            }
        }

        // 保存分析设定
        public bool SaveAnalysisSetting(TigerMobileAssistantInfo supplier, ref string message)
        {
            // Declared outside the try so that catch and finally can roll back and dispose them.
            IDbTransaction dbTransaction = null;
            IDbConnection connection = null;
            try
            {
                StringBuilder strSql = new StringBuilder();
                ProductType currentProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Quotes are doubled before the value goes into the SQL text, so "it's" becomes
                // "it''s". bool.ToString yields "True" or "False", which bool.Parse reads back. A
                // null URL gives "^False".
                string settingValue = EscapeSqlValue(supplier.MobileAssistantUrl) + "^" + supplier.webservice.ToString();
                // These statements are plain INSERTs without column names, so the row layout must
                // match each target table exactly. The option codes they write are deleted first,
                // so a second save replaces the rows instead of adding them again.
                if (currentProduct == ProductType.T5)
                {
                    strSql.Append("DELETE FROM SysOption where OptionCode in ('useMobileAssistant','useMobileAssistantWhoCalls','MobileAssistantUrl');");
                    strSql.Append("INSERT INTO SysOption VALUES('useMobileAssistant','BasicParam','YesNo',NOW(),NOW(),'Y')");
                    strSql.Append(",('useMobileAssistantWhoCalls','Auth','YesNo',NOW(),NOW(),'0')");
                    strSql.Append(string.Format(",('MobileAssistantUrl','Auth','YesNo',NOW(),NOW(),'{0}');", settingValue));
                }
                else if (currentProduct == ProductType.MT50)
                {
                    strSql.Append("DELETE FROM DD_SysOption where OptionCode in ('MT-useMobileAssistant','MT-useMobileAssistantUrl','MT-MobileAssistantUrl');");
                    strSql.Append("INSERT INTO DD_SysOption VALUES");
                    strSql.Append("('MT-useMobileAssistant','BasicParam','YesNo',NOW(),NOW(),''),('MT-useMobileAssistantUrl','Auth','YesNo',NOW(),NOW(),'')");
                    strSql.Append(string.Format(",('MT-MobileAssistantUrl','Auth','YesNo',NOW(),NOW(),'{0}');", settingValue));
                }
                else
                {
                    strSql.Append("DELETE FROM DD_SysOption where OptionCode in ('useMobileAssistant','useMobileAssistantUrl','useMobileAssistantWhoCalls','MobileAssistantUrl');");
                    strSql.Append("INSERT INTO DD_SysOption VALUES");
                    strSql.Append("('useMobileAssistant','BasicParam','YesNo',NOW(),NOW(),''),('useMobileAssistantUrl','Auth','YesNo',NOW(),NOW(),'')");
                    strSql.Append(string.Format(",('useMobileAssistantWhoCalls','Auth','YesNo',NOW(),NOW(),'0'),('MobileAssistantUrl','Auth','YesNo',NOW(),NOW(),'{0}');", settingValue));
                }
                // The transaction is opened only after the SQL text is fully built, so an error
                // while building it never opens a connection.
                dbTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                // The connection is captured before execution so that finally can dispose it on
                // its own, even after the transaction is disposed.
                connection = dbTransaction.Connection;
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dbTransaction, strSql.ToString(), null);
                // Set before Commit. If Commit throws, the catch replaces this message with the
                // logged error.
                message = "保存手机助手信息成功！";
                dbTransaction.Commit();
                // Updated only after Commit, so a failed save leaves the cached info unchanged.
                this._MobileAssistant = supplier;
                return true;
            }
            catch (Exception e)
            {
                if (dbTransaction != null)
                {
                    // Errors from the rollback are swallowed, so the exception that gets logged is
                    // the one that caused the failure.
                    try { dbTransaction.Rollback(); } catch { }
                }
                message = GlobalHelper._Global.WriterErrorLogToDataBase("OpenSupplierTool.DatabaseHelper.GetDatabaseMobileAssistantInfo", "保存手机助手信息时出错！" + "\r\n" + e.ToString());
                return false;
            }
            finally
            {
                if (dbTransaction != null)
                {
                    dbTransaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }

        // 检查SQL升级状况
        public bool CheckSqlUpgrade(ref string message)
        {
            try
            {
                // Missing options default to "0", which passes. Only -1 in either value blocks. A
                // value that is not a number makes int.Parse throw, and the method returns false
                // with the exception text.
                int lastDate = int.Parse(GlobalHelper._Global.GetSysOptionValue("MobileAssistantUpgradeDate", "0"));
                int verDate = int.Parse(GlobalHelper._Global.GetSysOptionValue("MobileAssistantUpgradeVersion", "0"));
                if (lastDate == -1 || verDate == -1)
                {
                    message = "您还未进行升级，手机助手需要进行升级才能安装使用！";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                message = e.ToString();
                return false;
            }
        }

        private static string EscapeSqlValue(string value)
        {
            // Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
