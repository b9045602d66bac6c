/*
 * Reads and writes the payment-tool settings kept as HYFY_-prefixed rows in sys_option, and writes
 * matching entries to sys_log. Callers reach the one shared instance through _OkPayHelper, and
 * Reload swaps in a fresh one. When the branch option is on, SaveSetting first calls BranchOpen,
 * then replaces ten named setting rows in one transactional batch. GetDatabaseSettingInfo reads
 * the same rows back into an OkpaySettingInfo, and Close blanks them according to the product
 * type. The four instance methods return success as a bool and may put text in the ref message.
 */
using System;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.OkPay
{
    /// <summary>
    /// All database access, option lookup and error logging go through GlobalHelper._Global; the
    /// methods here only build SQL text and map result rows.
    /// </summary>
    class OkPayHelper
    {
        #region -----------单例控制-----------
        /// <summary>
        /// Typed as object and cast back in the _OkPayHelper getter; created when the type is first
        /// used and replaced only by Reload.
        /// </summary>
        private static object _okayHelper = new OkPayHelper();
        private object okay;

        public static OkPayHelper _OkPayHelper
        {
            get
            {
                return (OkPayHelper)_okayHelper;
            }
        }

        /// <summary>
        /// Later reads of _OkPayHelper return the new instance, while a reference taken earlier
        /// still points to the old one.
        /// </summary>
        public static void Reload()
        {
            _okayHelper = new OkPayHelper();
        }

        #endregion
        #region -----开通快易通-----
        /// <summary>
        /// 开通与开通分公司 是一个地址
        /// </summary>
        public bool BranchOpen(string url, ref string message)
        {
            // Runs a three-statement batch in one transaction, so removing the old branch URL row,
            // writing the log entry and inserting the new row succeed together. If anything throws
            // before Commit, none of them is kept.
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            try
            {
                //实例化SQL语句字符串
                StringBuilder strSql = new StringBuilder();
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Deleting first keeps a single HYFY_BranchMiddleWareUrl row. Without it, each
                // call would add another row, and GetDatabaseSettingInfo would take whichever row
                // it reads last.
                strSql.Append("delete from sys_option where OptionName='HYFY_BranchMiddleWareUrl';");
                strSql.Append(string.Format("insert into sys_log(LogText,LogType) values('开通快易通分公司'," + 10 + ");"));
                strSql.Append(" ");
                // EscapeSql doubles any quotes in url, and a null url formats as an empty string,
                // so the row then holds ''. The row gets OptionType 10 here.
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue,OptionType) values('HYFY_BranchMiddleWareUrl','{0}'," + 10 + ");", EscapeSql(url)));

                // The connection is taken from the transaction so the finally block can dispose it
                // too, and the transaction is handed to ExecuteNonQuery so the batch runs inside
                // it.
                transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                connection = transaction.Connection;
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, strSql.ToString(), null);
                transaction.Commit();
                return true;
            }
            catch (Exception exception)
            {
                // The failure is written to the error log under this code, and the text the logger
                // returns becomes message; because Commit was never reached, disposing the
                // transaction discards the batch.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("102008001", "快易通开通分公司异常：" + exception.ToString());
                return false;
            }
            finally
            {
                // The transaction is disposed before its connection; both stay null if
                // GetTransaction threw, hence the checks.
                if (transaction != null) transaction.Dispose();
                if (connection != null) connection.Dispose();
            }
        }

        /// <summary>
        /// 关闭快易通
        /// </summary>
        public bool Close(ref string message)
        {
            // Chooses one of three batches by product type and runs it with a single
            // ExecuteNonQuery. For OkPay the merchant fields of tOP_Setting are blanked; for
            // OkPare nothing is done; for any other type every HYFY_ option value is blanked and
            // the KYTClose row removed. Each batch ends by logging a value read before it ran.
            try
            {
                //实例化SQL语句字符串
                StringBuilder strSql = new StringBuilder();

                //判断产品
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                object id = null;
                String tempBy = null;
                if (productType == ProductType.OkPay)//双商版
                {
                    // Read before the batch runs so the id can go into the last log line; a null
                    // result becomes an empty string.
                    id = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select id from tOP_Setting");
                    tempBy = id == null ? "" : id.ToString();
                    strSql.Append("\r\n");
                    strSql.Append(string.Format("insert into sys_log(LogText,LogType) values('关闭快易通双商版'," + 10 + ");"));
                    // The update has no WHERE clause, so every tOP_Setting row has MerchantId,
                    // MerchantKey, ClientKey, ClientNo, PayMainUrl and Channel set to empty.
                    strSql.Append("update tOP_Setting set MerchantId='',MerchantKey='',");
                    strSql.Append("ClientKey='',ClientNo='',PayMainUrl='',");
                    strSql.Append("Channel='';");
                    strSql.Append("\r\n");
                    strSql.Append(string.Format("insert into sys_log(LogText,LogType) values('清除快易通设置'," + 10 + ");"));
                    strSql.Append("\r\n");
                    strSql.Append("insert into sys_log(LogText,LogType) values('关闭快易通:" + EscapeSql(tempBy) + "'," + 10 + ");");
                }
                else if (productType == ProductType.OkPare)//散商
                {
                    // Returns success without running any SQL or touching message, so the caller
                    // sees whatever message already held.
                    return true;
                }
                else
                {
                    // Read before the batch deletes the KYTClose row, so its old value can still
                    // be logged at the end.
                    id = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select OptionValue from sys_option where optionname='KYTClose'");
                    tempBy = id == null ? "" : id.ToString();
                    strSql.Append(" ");
                    strSql.Append(string.Format("insert into sys_log(LogText,LogType) values('关闭快易通'," + 10 + ");"));
                    strSql.Append("update sys_option set OptionValue=''");
                    // The brackets make _ a literal character in the LIKE pattern, so only names
                    // beginning with HYFY_ match; a bare _ would match any single character, for
                    // example HYFYX.
                    strSql.Append(" where OptionName like 'HYFY[_]%'");
                    strSql.Append(";");
                    strSql.Append(" ");
                    // Only a KYTClose row with OptionType 10 is removed; one with any other type
                    // stays.
                    strSql.Append(string.Format("delete from sys_option where OptionName='KYTClose' and OptionType=" + 10 + ";"));
                    strSql.Append(" ");
                    strSql.Append(string.Format("insert into sys_log(LogText,LogType) values('关闭快易通:{0}'," + 10 + ");", EscapeSql(tempBy)));
                }

                // No transaction is passed here, unlike BranchOpen and SaveSetting, so statements
                // that ran before a failing one are not rolled back by this method.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(strSql.ToString(), null);
                message = "关闭快易通成功";
                return true;
            }
            catch (Exception exception)
            {
                // The full exception text goes back as message, and nothing is written to the
                // error log.
                message = exception.ToString();
                return false;
            }
        }


        /// <summary>
        /// 获取快易通数据库设置的信息
        /// </summary>
        public bool GetDatabaseSettingInfo(out OkpaySettingInfo okay, ref string message)
        {
            // Created before the try so the out parameter is set even when reading fails; any
            // field not found in the rows keeps its default.
            okay = new OkpaySettingInfo();
            try
            {
                //默认的中间件地址和分公司中间件地址
                okay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(SettingName.Okpay_URL_PATH, "");
                // Both URLs start from the system option values, and the HYFY_ rows below override
                // them when present. The branch value has "KYT/KYTBranchSetting.aspx" removed
                // wherever it appears, so a value ending in that path keeps only the part before
                // it.
                okay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(SettingName.Branch_Okpay_URL_PATH, "").Replace("KYT/KYTBranchSetting.aspx", "");
                string strSql = "";

                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                strSql = "select OptionName,OptionValue from sys_option where OptionName like 'HYFY[_]%'";

                // Uses the first table of the result, and names not listed in the switch are
                // ignored. If a name appears in more than one row, the last row read wins, since
                // the query has no ORDER BY.
                foreach (DataRow row in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(strSql, null).Tables[0].Rows)
                {
                    string optionName = row["OptionName"].ToString().Trim();
                    switch (optionName)
                    {
                        case "HYFY_MiddleWareUrl":
                            // URL values also lose CR and LF characters anywhere in the text, not
                            // only at the ends, so a value holding a line break in the middle is
                            // joined into one line.
                            okay.MiddleWareUrl = row["OptionValue"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                            break;
                        case "HYFY_IsOpenBranch":
                            // Only the exact text "1" after trimming counts as open, so "true",
                            // "0" or an empty value all give false. This matches the 1 or 0 that
                            // SaveSetting writes.
                            okay.IsOpenBranch = row["OptionValue"].ToString().Trim() == "1";
                            break;
                        case "HYFY_BranchMiddleWareUrl":
                            okay.BranchMiddleWareUrl = row["OptionValue"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                            break;
                        case "HYFY_MerchantId":
                            okay.MerchantId = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_ClientKey":
                            okay.ClientKey = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_ClientNo":
                            okay.ClientNo = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_Channel":
                            okay.Channel = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_BusiType":
                            okay.BusiType = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_LedgerDetail":
                            okay.LedgerDetail = row["OptionValue"].ToString().Trim();
                            break;
                        case "HYFY_PayMainUrl":
                            okay.PayMainUrl = row["OptionValue"].ToString().Trim();
                            break;
                    }
                }

                return true;
            }
            catch (Exception _Exception)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("102008003", "获取快易通数据库设置的信息异常:" + _Exception.ToString());
                return false;
            }
        }


        /// <summary>
        /// 更改快易通设置
        /// </summary>
        public bool SaveSetting(OkpaySettingInfo OKPay, ref string message)
        {
            // Writes all ten settings as delete-then-insert pairs in one batch and one
            // transaction, then fills in OptionType on the new rows. The branch step runs and
            // commits first, and only then is the main batch built.
            StringBuilder strSql = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;

            try
            {
                if (OKPay.IsOpenBranch)//开启中间件分公司版
                {
                    // BranchOpen commits its own transaction before the main batch starts, so its
                    // log entry stays even if the main batch later fails. When BranchOpen fails,
                    // its message is passed straight back and nothing else is saved.
                    if (!BranchOpen(OKPay.BranchMiddleWareUrl, ref message))
                    {
                        return false;
                    }
                }

                strSql = new StringBuilder();

                //主中间件地址
                strSql.Append("delete from sys_option where OptionName='HYFY_MiddleWareUrl';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_MiddleWareUrl','{0}');", EscapeSql(OKPay.MiddleWareUrl)));

                //设置商户号
                strSql.Append("delete from sys_option where OptionName='HYFY_MerchantId';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_MerchantId','{0}');", EscapeSql(OKPay.MerchantId)));

                strSql.Append("delete from sys_option where OptionName='HYFY_ClientKey';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_ClientKey','{0}');", EscapeSql(OKPay.ClientKey)));

                strSql.Append("delete from sys_option where OptionName='HYFY_ClientNo';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_ClientNo','{0}');", EscapeSql(OKPay.ClientNo)));

                strSql.Append("delete from sys_option where OptionName='HYFY_PayMainUrl';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_PayMainUrl','{0}');", EscapeSql(OKPay.PayMainUrl)));

                strSql.Append("delete from sys_option where OptionName='HYFY_Channel';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_Channel','{0}');", EscapeSql(OKPay.Channel)));

                strSql.Append("delete from sys_option where OptionName='HYFY_BusiType';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_BusiType','{0}');", EscapeSql(OKPay.BusiType)));

                strSql.Append("delete from sys_option where OptionName='HYFY_LedgerDetail';");
                strSql.Append("\r\n");
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_LedgerDetail','{0}');", EscapeSql(OKPay.LedgerDetail)));

                //获取是否开启分公司设置
                strSql.Append("delete from sys_option where OptionName='HYFY_IsOpenBranch';");
                strSql.Append("\r\n");
                // Stored as the number 1 or 0, which is what GetDatabaseSettingInfo tests with ==
                // "1".
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_IsOpenBranch','{0}');", (OKPay.IsOpenBranch ? 1 : 0)));

                //获取分公司中间件地址
                strSql.Append("delete from sys_option where OptionName='HYFY_BranchMiddleWareUrl';");
                strSql.Append("\r\n");
                // Replaces the row BranchOpen just wrote with OptionType 10, so after this batch
                // the branch URL row gets OptionType 1 like the others.
                strSql.Append(string.Format("insert into sys_option(OptionName,OptionValue) values('HYFY_BranchMiddleWareUrl','{0}');", EscapeSql(OKPay.BranchMiddleWareUrl)));

                strSql.Append("\r\n");
                // Gives OptionType 1 to every HYFY_ row still without a type, which includes all
                // rows inserted above; rows that already have a type keep it.
                strSql.Append("update sys_option set OptionType=1");
                strSql.Append(" where OptionName like 'HYFY[_]%'");
                strSql.Append(" and OptionType is null");
                strSql.Append(";");
                strSql.Append(" ");
                // This method does not write HYFY_BindInfo, but any such row holding a value is
                // set to OptionType 1, whatever type it had.
                strSql.Append("update sys_option set OptionType=1");
                strSql.Append(" where OptionName='HYFY_BindInfo'");
                strSql.Append(" and OptionValue is not null");
                strSql.Append(";");

                transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                connection = transaction.Connection;
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, strSql.ToString(), null);//执行SQL
                message = "保存快易通设置成功";
                // message is set before Commit. If Commit throws, the catch replaces message with
                // the error-log text and the method returns false.
                transaction.Commit();

                return true;
            }
            catch (Exception exception)
            {
                // Uses the same logging path as BranchOpen, with this method's code; disposing the
                // uncommitted transaction in finally discards the whole batch.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("102008003", "保存快易通设置异常：" + exception.ToString());
                return false;
            }
            finally
            {
                if (transaction != null) transaction.Dispose();
                if (connection != null) connection.Dispose();
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, so a'b becomes
        /// a''b. A null stays null, which string.Format then renders as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
