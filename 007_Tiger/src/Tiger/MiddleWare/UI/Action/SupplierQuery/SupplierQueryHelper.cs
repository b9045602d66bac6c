/*
 * Reads, writes and deletes the supplier query setting in the Sys_Options table, picking the
 * option name by product edition: Pos uses 'SupplierQueryUrl' and the other editions use
 * 'FXSupplierQueryUrl'. The stored value packs the URL and a web-service flag as "url^true" or
 * "url^false". SaveAnalysisSetting builds that string and GetDatabaseSupplierQueryInfo splits it
 * back apart. One shared instance is created by the static constructor, replaced by Reload and
 * reached through _SupplierQueryHelper. CheckSqlUpgrade only checks that two database version
 * options exist.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.SupplierQuery
{
    internal class SupplierQueryHelper
    {
        /// <summary>
        /// Typed as object and cast back in the getter. After Reload, callers of
        /// _SupplierQueryHelper get a new instance whose _SupplierQuery is null.
        /// </summary>
        private static object _supplierQueryHelper;

        /// <summary>
        /// Assigned only after a commit succeeds in SaveAnalysisSetting, so it stays null until the
        /// first successful save on this instance.
        /// </summary>
        public object _SupplierQuery;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SupplierQueryHelper()
        {
            SupplierQueryHelper._supplierQueryHelper = new SupplierQueryHelper();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Reload()
        {
            SupplierQueryHelper._supplierQueryHelper = new SupplierQueryHelper();
        }

        public static SupplierQueryHelper _SupplierQueryHelper
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (SupplierQueryHelper)SupplierQueryHelper._supplierQueryHelper;
            }
        }

        /// <summary>
        /// For the Tiger edition nothing is deleted and true is returned. Pos removes the
        /// 'SupplierQueryUrl' row; other editions remove the 'FXSupplierQueryUrl' row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CloseSupplierQuery(ref string message)
        {
            bool result;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (productType == ProductType.Pos)
                {
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='SupplierQueryUrl'\r\n");
                }
                else if (productType == ProductType.Tiger)
                {
                    return true;
                }
                else
                {
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='FXSupplierQueryUrl'\r\n");
                }
                // The SQL is a fixed literal, so no parameters are passed.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(stringBuilder.ToString(), null);
                // Reached only if ExecuteNonQuery did not throw. On an exception, message holds
                // the exception text instead.
                message = "删除成功";
                result = true;
            }
            catch (Exception ex)
            {
                message = ex.ToString();
                result = false;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDatabaseSupplierQueryInfo(out TigerSupplierQueryInfo supplier, ref string message)
        {
            // Assigned before the try, so the out parameter is set even when the query throws. On
            // failure the caller gets an empty object.
            supplier = new TigerSupplierQueryInfo();
            try
            {
                string sql = "";
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (productType == ProductType.Pos)
                {
                    sql = "select * from Sys_Options where Option_Name ='SupplierQueryUrl'";
                }
                else
                {
                    sql = "select * from Sys_Options where Option_Name ='FXSupplierQueryUrl'";
                }
                // Rows are filtered again by name; either option name selected above fills
                // supplier.
                foreach (object obj in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null).Tables[0].Rows)
                {
                    DataRow dataRow = (DataRow)obj;
                    string optionName = dataRow["Option_Name"].ToString().Trim();
                    if (optionName == "SupplierQueryUrl" || optionName == "FXSupplierQueryUrl")
                    {
                        string optionValue = dataRow["Option_Value"].ToString().Trim();
                        // Example: "abc^true" gives URL "abc" and webservice true, while "abc"
                        // with no caret gives URL "abc" and webservice false. A value such as
                        // "abc^yes" makes bool.Parse throw, so the method logs the error and
                        // returns false. If several rows match, the last one wins.
                        supplier.SupplierQueryUrl = (optionValue.Contains("^") ? optionValue.Split(new char[]
                        {
                            '^'
                        })[0] : optionValue);
                        supplier.webservice = (optionValue.Contains("^") && bool.Parse(optionValue.Split(new char[]
                        {
                            '^'
                        })[1]));
                    }
                }
                // Also returned when no row matched, in which case supplier keeps its default
                // values.
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("供应商商家", "GetDatabaseSupplierQueryInfo" + ex.ToString());
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveAnalysisSetting(TigerSupplierQueryInfo supplier, ref string message)
        {
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Single quotes are doubled so the value can sit inside the N'...' literal. For
                // example, URL a'b with webservice false becomes a''b^false.
                string value = (supplier.SupplierQueryUrl + "^" + (supplier.webservice ? "true" : "false")).Replace("'", "''");
                if (productType == ProductType.Pos)
                {
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='SupplierQueryUrl'\r\n");
                    // Both option names are deleted, so after saving only the row for the current
                    // edition remains, whichever edition wrote earlier.
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='FXSupplierQueryUrl'\r\n");
                    stringBuilder.Append(string.Format("INSERT INTO Sys_Options (Option_Name, Option_Value)VALUES('SupplierQueryUrl', N'{0}')\r\n", value));
                }
                else if (productType == ProductType.Tiger)
                {
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='FXSupplierQueryUrl'\r\n");
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='SupplierQueryUrl'\r\n");
                    // Both deletes run earlier in the same batch, so at this point the IF NOT
                    // EXISTS check finds no 'FXSupplierQueryUrl' row.
                    stringBuilder.Append(string.Format("IF NOT EXISTS (SELECT 1 FROM Sys_Options WHERE Option_Name='FXSupplierQueryUrl') INSERT INTO Sys_Options (Option_Name, Option_Value)VALUES('FXSupplierQueryUrl', N'{0}')\r\n", value));
                }
                else
                {
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='FXSupplierQueryUrl'\r\n");
                    stringBuilder.Append("DELETE FROM Sys_Options WHERE Option_Name ='SupplierQueryUrl'\r\n");
                    stringBuilder.Append(string.Format("INSERT INTO Sys_Options (Option_Name, Option_Value)VALUES('FXSupplierQueryUrl', N'{0}')\r\n", value));
                }
                // The connection is taken from the transaction so that the finally block can
                // dispose it as well.
                transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                connection = transaction.Connection;
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, stringBuilder.ToString(), null);
                // This text is set before Commit and is not changed afterward, so a successful
                // call also returns it alongside true.
                message = "未成功保存销售毛利分析设置!";
                transaction.Commit();
                // Cached only once Commit has returned, so a failed save leaves the earlier cached
                // settings in place.
                this._SupplierQuery = supplier;
                return true;
            }
            catch (Exception ex)
            {
                // Errors from Rollback are swallowed, so the original exception is the one that
                // gets logged.
                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                }
                // message becomes whatever WriterErrorLogToDataBase returns for this error.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("供应商商家", "SaveAnalysisSetting" + ex.ToString());
                return false;
            }
            finally
            {
                // Runs on both the success path and the failure path, disposing the transaction
                // and then its connection.
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckSqlUpgrade(ref string message)
        {
            bool result;
            try
            {
                // The "-1" default stands for a missing option. A stored value that is not numeric
                // makes int.Parse throw, and the catch then puts the exception text in message.
                int majorVersion = int.Parse(GlobalHelper._Global.GetSysOptionValue("SQLSERVER_MAJORVERSION", "-1"));
                int minorVersion = int.Parse(GlobalHelper._Global.GetSysOptionValue("SQLSERVER_MINORVERSION", "-1"));
                // Only the presence of each option is tested. The version numbers themselves are
                // never compared.
                if (majorVersion == -1)
                {
                    message = "您还未升级数据库到T3 8.41.105；请先升级数据库后，再使用此功能";
                    result = false;
                }
                else if (minorVersion == -1)
                {
                    message = "您还未升级数据库到T3 8.41.105；请先升级数据库后，再使用此功能";
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                message = ex.ToString();
                result = false;
            }
            return result;
        }
    }
}
