/*
 * Reads and writes the BestPay middleware settings, which are kept in two places: the SysOptions
 * table, and the amSqlserver.InterMiddleWareConfig rows whose MiddleWareType is
 * 'BestPayMiddleWareType'. Callers reach one shared instance through _BestPayHelper.
 * GetDatabaseSettingInfo fills a BestPaySettingInfo from a stored procedure, and SaveSetting
 * writes it back as a delete-then-insert pair for each key. When branch opening is requested,
 * SaveSetting first calls BranchOpen, which commits in its own transaction before SaveSetting
 * opens a second one. Each SQL batch is built by string concatenation, with text values passed
 * through EscapeSql, and failures come back as a false return plus the ref message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Business;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;
using Tiger.Utility;
namespace Tiger.MiddleWare.UI.Action.BestPay
{
    /// <summary>
    /// Holds no per-call state, so the shared instance and a freshly constructed one behave the
    /// same; every method reads the product type and database helper from GlobalHelper._Global at
    /// call time.
    /// </summary>
    class BestPayHelper
    {
        #region 单例对象模式
        /// <summary>
        /// Stored as object and cast back in the _BestPayHelper getter; the static initializer
        /// creates the first instance when the type is first used.
        /// </summary>
        private static object _bestPayHelper = new BestPayHelper();
        private object bestpay;
        public BestPayHelper()
        {


        }
        /// <summary>
        /// Swaps in a new instance; any caller that kept the previous reference keeps using the old
        /// object.
        /// </summary>
        public static void Reload()
        {
            _bestPayHelper = new BestPayHelper();
        }
        public static BestPayHelper _BestPayHelper
        {
            get { return (BestPayHelper)_bestPayHelper; }
        }
        #endregion 属性

        #region 成员方法

        /// <summary>
        /// 开启各个门店翼支付中间件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool BranchOpen(string url, ref string message)
        {
            // Declared outside the try so the catch block can hand it to RollbackQuietly; it stays
            // null if the failure happens before GetTransaction.
            IDbTransaction tran = null;
            string strSql = null;
            try
            {
                StringBuilder sbStrSql = new StringBuilder();
                Tiger.Utility.Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Three statements run as one batch in this order: set the store flag to '1',
                // blank the OptionType 4 service URL rows, then write the new URL into those same
                // rows. The flag update has no OptionType filter, so it touches every row with
                // that caption.
                sbStrSql.Append("  UPDATE SysOptions SET OptionValue ='1'  WHERE OptionCaption ='门店开启翼支付标志'  ");
                sbStrSql.Append(string.Format("   UPDATE SysOptions SET OptionValue ='' WHERE OptionCaption ='翼支付服务URL' AND OptionType =" + 4 + " "));
                sbStrSql.Append(" ");
                // EscapeSql doubles single quotes, so a url of a'b is written into the literal as
                // 'a''b'.
                sbStrSql.Append(string.Format("  UPDATE SysOptions SET OptionValue ='{0}'  WHERE OptionCaption ='翼支付服务URL' AND OptionType =" + 4 + "  ", EscapeSql(url)));
                // The transaction is obtained only after the SQL text is built, so a failure while
                // building leaves nothing to roll back.
                tran = GlobalHelper._Global.GetDBHelper().GetTransaction();
                strSql = sbStrSql.ToString();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(tran, strSql, null);
                // Once this commit succeeds, the changes stay even if the caller later fails, as
                // SaveSetting can after calling this method.
                tran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // The message shown to the caller is whatever WriterErrorLogToDataBase returns for
                // this file name and exception text.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("BestPayHelper.cs", "开启中间件服务时..." + ex.ToString());
                RollbackQuietly(tran);
                return false;
            }
        }

        /// <summary>
        /// 关闭门店翼支付中间件
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Close(ref string message)
        {
            try
            {
                // Both non-Standalone branches build the same statements; one concatenates the
                // remark value and the other formats it in, and the resulting SQL is equivalent.
                StringBuilder sbStrSql = new StringBuilder();

                Tiger.Utility.Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                Object obj = null;
                string strobj = "";
                if (product.Equals(Tiger.Utility.Product.ProductType.Saas))
                {
                    // The current service URL is read before the batch blanks it, so it can be
                    // saved into the flag row's Remark. Without an ORDER BY, the row picked when
                    // several share the caption is up to the database.
                    obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar("SELECT OptionValue FROM SysOptions WHERE OptionCaption ='翼支付服务URL'", new IDbDataParameter[0]);
                    if (obj != null)
                    {
                        strobj = obj.ToString();
                    }
                    sbStrSql.Append("  ");
                    sbStrSql.Append(string.Format("  UPDATE SysOptions SET OptionValue ='' WHERE OptionCaption ='翼支付服务URL' AND OptionType =" + 4 + " "));
                    sbStrSql.Append("  UPDATE SysOptions SET OptionValue =' ");
                    sbStrSql.Append("' WHERE OptionCaption ='门店商超中间件双参数版服务URL'");
                    sbStrSql.Append("    ");
                    sbStrSql.Append("  ");
                    sbStrSql.Append(string.Format("  UPDATE SysOptions SET OptionValue =' ' WHERE OptionCaption ='远程调用门店翼支付中间件服务URL' AND OptionType =" + 4 + " "));
                    sbStrSql.Append("  ");
                    // isnull(ParentOptionValue, OptionValue) sets the flag back to the parent
                    // value when one exists and otherwise leaves it unchanged; Remark keeps the
                    // URL read above, escaped.
                    sbStrSql.Append("  UPDATE SysOptions SET OptionValue =isnull(ParentOptionValue, OptionValue), Remark = '" + EscapeSql(strobj) + "'  WHERE OptionCaption ='门店开启翼支付标志' AND OptionType =" + 4 + " ");
                }
                else if (product.Equals(Tiger.Utility.Product.ProductType.Standalone))
                {
                    // Standalone products return success without querying or updating anything and
                    // without assigning message.
                    return true;
                }
                else
                {
                    // Same sequence as the Saas branch: read the old URL first, then queue the
                    // updates that blank it and keep it in Remark.
                    obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar("Select OptionValue From SysOptions Where OptionCaption ='翼支付服务URL'", new IDbDataParameter[0]);
                    if (obj != null)
                    {
                        strobj = obj.ToString();
                    }
                    sbStrSql.Append(" ");
                    sbStrSql.Append(string.Format("   UPDATE SysOptions SET OptionValue ='' WHERE OptionCaption ='翼支付服务URL' AND OptionType =" + 4 + " "));
                    sbStrSql.Append("   UPDATE SysOptions SET OptionValue =' ");
                    sbStrSql.Append("'  WHERE OptionCaption ='门店商超中间件双参数版服务URL'");
                    sbStrSql.Append("   ");
                    sbStrSql.Append(" ");
                    sbStrSql.Append(string.Format("   UPDATE SysOptions SET OptionValue =' ' WHERE OptionCaption ='远程调用门店翼支付中间件服务URL' AND OptionType =" + 4 + "  "));
                    sbStrSql.Append(" ");
                    // Here the remark goes in through string.Format, while the Saas branch
                    // concatenates it; the escaped value and the statement are the same.
                    sbStrSql.Append(string.Format("   UPDATE SysOptions SET OptionValue =isnull(ParentOptionValue, OptionValue), Remark = '{0}'  WHERE OptionCaption ='门店开启翼支付标志' AND OptionType =" + 4 + " ", EscapeSql(strobj)));
                }

                // The whole batch goes through the ExecuteNonQuery overload that takes no
                // transaction argument.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sbStrSql.ToString(), null);
                // The message is assigned on success as well, so callers can show it after a true
                // return.
                message = "请各门店修改配置，以关闭总部的强制体现共享优化设置！";
                return true;
            }
            catch (Exception e)
            {
                // Unlike the other methods, the raw exception text is returned and nothing is
                // written to the error log.
                message = e.ToString();
                return false;
            }
        }
        #endregion 方法



        /// <summary>
        /// 获取翼支付中间件配置信息
        /// </summary>
        /// <param name="bestPay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetDatabaseSettingInfo(out BestPaySettingInfo bestPay, ref string message)
        {
            // Assigned before the try, so the out parameter always holds an object, even when the
            // method returns false with only some fields filled.
            bestPay = new BestPaySettingInfo();
            try
            {
                // These SysOptions values are only defaults; a matching ConfigKeyID row from the
                // procedure below overwrites them.
                bestPay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("翼支付服务URL", "");
                bestPay.BranchMiddleWareUrl =
                    GlobalHelper._Global.GetSysOptionValue("远程调用门店翼支付中间件服务URL", "").Replace(
                        "http://localhost", "");
                string sqlyes = "";

                // Only the first table of the result is read, and each row is expected to have
                // ConfigKeyID and ConfigValue columns.
                sqlyes = "exec  amSqlserver.proc_Intermiddleware_SelectMiddleWareType 'BestPayMiddleWareType'";

                DataSet dataSet = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sqlyes, null);

                System.Collections.IEnumerator objects = dataSet.Tables[0].Rows.GetEnumerator();

                try
                {
                    while (objects.MoveNext())
                    {
                        DataRow dataRow = ((DataRow)objects.Current);

                        // Keys are trimmed and matched case-sensitively. Unknown keys, including
                        // the MiddleWareName row that SaveSetting writes, are skipped, and if a
                        // key repeats, the last row wins.
                        switch (dataRow["ConfigKeyID"].ToString().Trim())
                        {
                            case "MiddleWareUrl":
                                {
                                    bestPay.MiddleWareUrl = dataRow["ConfigValue"].ToString().Trim().Replace("http://localhost", "").Replace("https://localhost", "");

                                    break;
                                }
                            case "BranchMiddleWareUrl":
                                {
                                    bestPay.BranchMiddleWareUrl = dataRow["ConfigValue"].ToString().Trim().Replace("http://localhost", "").Replace("https://localhost", "");
                                    break;
                                }
                            case "IsOpenBranch":
                                {
                                    // Only an exact "1" after trimming counts as open; SaveSetting
                                    // writes this key as 1 or 0.
                                    bestPay.IsOpenBranch = dataRow["ConfigValue"].ToString().Trim() == "1";

                                    break;
                                }
                            case "MerchantId":
                                {
                                    bestPay.MerchantId = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "Key":
                                {
                                    bestPay.Key = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "DataKey":
                                {
                                    bestPay.DataKey = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "SubmitOrderPayUrl":
                                {
                                    bestPay.SubmitOrderPayUrl = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "QueryOrderUrl":
                                {
                                    bestPay.QueryOrderUrl = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }

                            case "RefundOrderUrl":
                                {
                                    bestPay.RefundOrderUrl = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "ReverseOrderUrl":
                                {
                                    bestPay.ReverseOrderUrl = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "Channel":
                                {
                                    bestPay.Channel = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "BusiType":
                                {
                                    bestPay.BusiType = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }

                            case "Encoding":
                                {
                                    // Encoding.GetEncoding throws ArgumentException for an unknown
                                    // name; the outer catch then returns false, and the fields
                                    // read from earlier rows remain set. SaveSetting stores
                                    // Encoding.BodyName, which is the name read back here.
                                    bestPay.Encoding = System.Text.Encoding.GetEncoding(dataRow["ConfigValue"].ToString().Trim());
                                    break;
                                }
                            case "LedgerDetail":
                                {
                                    bestPay.LedgerDetail = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }
                            case "SubMerchantId":
                                {
                                    bestPay.SubMerchantId = dataRow["ConfigValue"].ToString().Trim();
                                    break;
                                }

                        }

                    }

                }
                finally
                {
                    // Disposes the enumerator the same way a foreach loop would, whether the loop
                    // ends normally or throws.
                    IDisposable disposable = objects as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and their result text returned in message; bestPay is still
                // the object assigned at the top.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("BestPayHelper.cs",
                                                                        "获取翼支付中间件配置信息..." + ex.ToString());
                return false;
            }
        }



        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="bestPay"></param>
        /// <param name="message"></param>
        /// <returns></returns>

        public bool SaveSetting(BestPaySettingInfo bestPay, ref string message)
        {
            StringBuilder sbStrSql = null;
            IDbTransaction tran = null;
            try
            {

                #region 参数设置
                // Because of short-circuit evaluation, BranchOpen runs only when IsOpenBranch is
                // true. Its failure message passes through unchanged, and its successful commit
                // happens before anything below runs.
                if (bestPay.IsOpenBranch && !BranchOpen(bestPay.BranchMiddleWareUrl, ref message))
                {
                    return false;
                }

                // Each key gets a delete followed by an insert, so a row that does not yet exist
                // is created, and after the batch each key has the single value just written.
                sbStrSql = new StringBuilder();
                //插入远程调用表
                string strSql =
                    "  insert into amSqlserver.InterMiddleWareConfig(ConfigKeyID,MiddleWareType,ConfigValue) values";
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='MiddleWareUrl'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('MiddleWareUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.MiddleWareUrl)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='MerchantId'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('MerchantId','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.MerchantId)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='Encoding'");
                sbStrSql.Append(strSql);
                // BodyName is read from bestPay.Encoding. A null Encoding throws here, before the
                // transaction exists, so the catch has nothing to roll back.
                sbStrSql.Append(string.Format("('Encoding','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.Encoding.BodyName)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='SubMerchantId'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('SubMerchantId','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.SubMerchantId)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='Key'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('Key','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.Key)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='DataKey'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('DataKey','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.DataKey)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='SubmitOrderPayUrl'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('SubmitOrderPayUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.SubmitOrderPayUrl)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='QueryOrderUrl'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('QueryOrderUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.QueryOrderUrl)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='RefundOrderUrl'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('RefundOrderUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.RefundOrderUrl)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='ReverseOrderUrl'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('ReverseOrderUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.ReverseOrderUrl)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='MiddleWareName'");
                sbStrSql.Append(strSql);
                // The display name is a fixed literal, not taken from bestPay.
                sbStrSql.Append(string.Format("('MiddleWareName','BestPayMiddleWareType','翼支付')"));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='Channel'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('Channel','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.Channel)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='BusiType'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('BusiType','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.BusiType)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='LedgerDetail'");
                sbStrSql.Append(strSql);
                sbStrSql.Append(string.Format("('LedgerDetail','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.LedgerDetail)));
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='IsOpenBranch'");
                sbStrSql.Append(strSql);
                // The boolean is stored as 1 or 0, matching the == "1" test when it is read back.
                sbStrSql.Append(string.Format("('IsOpenBranch','BestPayMiddleWareType','{0}')", (bestPay.IsOpenBranch ? 1 : 0)));
                // The delete always runs, but the insert is added only when branch opening is on,
                // so saving with it off removes the row. A later load then falls back to the
                // SysOptions value for BranchMiddleWareUrl.
                sbStrSql.Append("  delete from amSqlserver.InterMiddleWareConfig where MiddleWareType='BestPayMiddleWareType' and ConfigKeyID='BranchMiddleWareUrl'");
                if (bestPay.IsOpenBranch)
                {
                    sbStrSql.Append(strSql);
                    sbStrSql.Append(string.Format("('BranchMiddleWareUrl','BestPayMiddleWareType','{0}')", EscapeSql(bestPay.BranchMiddleWareUrl)));
                }
                //打开总部显示中间件的开关
                sbStrSql.Append("  UPDATE SysOptions");
                sbStrSql.Append(" SET OptionValue =");
                sbStrSql.Append("'1'");
                sbStrSql.Append("  WHERE OptionCaption ='总部显示翼支付中间件'");
                sbStrSql.Append(" ");
                sbStrSql.Append("   UPDATE SysOptions");
                sbStrSql.Append(" SET OptionValue =");
                sbStrSql.Append("'1'  WHERE OptionCaption ='总部显示中间件'");
                sbStrSql.Append("    ");
                sbStrSql.Append(" ");
                // The transaction is created only after the whole batch text exists, so the catch
                // sees a null tran for any failure while building.
                tran = GlobalHelper._Global.GetDBHelper().GetTransaction();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(tran, sbStrSql.ToString(), null);
                // message is set before Commit; if the commit throws, the catch replaces it with
                // the logged error text.
                message = "翼支付参数设置成功！";
                tran.Commit();
                #endregion 参数设置
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("BestPayHelper.cs",
                                                                        "设置参数信息..." + ex.ToString());
                // Rolls back and disposes the transaction and its connection; the earlier
                // BranchOpen commit, if any, is not undone.
                RollbackQuietly(tran);
                return false;
            }
        }
        public static string GetVersion()
        {


            // Stays empty when the query fails, finds no row, or returns null, so callers cannot
            // tell a missing version from an error.
            string str = "";
            try
            {
                string strSql = "";
                Tiger.Utility.Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Saas products read the version from WebBeanCode; all other product types,
                // including Standalone, read it from SysOptions.
                if (product.Equals(Tiger.Utility.Product.ProductType.Saas))
                {
                    strSql = "Select OptionValue From WebBeanCode  Where OptionCaption ='Version' ";
                }
                else
                {

                    strSql = "Select OptionValue From SysOptions Where OptionCaption ='Version' ";
                }

                // Passes null for parameters, whereas Close passes an empty array; the query text
                // has no placeholders in either case.
                Object obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar(strSql, null);
                if (obj != null)
                {
                    str = obj.ToString();
                }
            }
            catch (Exception ex)
            {
                str = "";
            }
            return str;

        }

        internal static void RollbackQuietly(IDbTransaction tran)
        {
            // Lets catch blocks call this without checking whether a transaction was ever started.
            if (tran == null)
            {
                return;
            }
            // The connection is captured before rolling back, because an ADO.NET transaction's
            // Connection property becomes null once it has completed.
            IDbConnection conn = tran.Connection;
            try
            {
                // Errors from the rollback are swallowed so disposal still runs and the caller's
                // own error reporting is not replaced.
                tran.Rollback();
            }
            catch (Exception)
            {
            }
            // Disposing the connection as well means this helper treats the transaction as the
            // owner of its connection; do not call it with a connection that is still needed
            // elsewhere.
            tran.Dispose();
            if (conn != null)
            {
                conn.Dispose();
            }
        }

        private static string EscapeSql(object value)
        {
            // Null becomes an empty string, and every other value is converted with ToString and
            // has each single quote doubled, for example O'Brien becomes O''Brien, so it can sit
            // inside a '...' literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

    }
}
