/*
 * Loads, saves and switches the UMPay payment settings that live as key/value rows in the
 * alipay_settings table, where INNERID names the setting and BUILDID holds its value.
 * GetDatabaseSettingInfo turns those rows into a UMPaySettingInfo. SaveSetting writes one back as
 * a SQL batch, first calling BranchOpen when branch mode is on. Close builds a batch that depends
 * on the product type. Callers reach the methods through one shared, replaceable instance. Every
 * method reports through a bool result plus a ref message, and most failures are also logged
 * through WriterErrorLogToDataBase under the "UMPay" tag.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.UI.Action.UMpay
{
    /// <summary>
    /// Holds no instance fields, so every call works only on its arguments and on the database
    /// reached through GlobalHelper._Global.
    /// </summary>
    internal class UMpayHelper
    {
        /// <summary>
        /// Shared instance created when the type is first used; Reload swaps it and _UMPayHelper
        /// hands it out.
        /// </summary>
        private static UMpayHelper _umpayHelper = new UMpayHelper();

        /// <summary>
        /// Later reads of _UMPayHelper return the new object, while references callers already hold
        /// keep pointing at the old one.
        /// </summary>
        public static void Reload()
        {
            _umpayHelper = new UMpayHelper();
        }

        /// <summary>
        /// Read-only accessor for the shared instance; it always returns whatever object the last
        /// Reload (or the static initializer) stored.
        /// </summary>
        public static UMpayHelper _UMPayHelper
        {
            get
            {
                return _umpayHelper;
            }
        }

        /// <summary>
        /// Runs a batch against alipay_settings in its own committed transaction and returns true;
        /// any exception is caught, logged, and its log result is placed in message with false
        /// returned.
        /// </summary>
        public bool BranchOpen(string url, ref string message)
        {
            try
            {
                StringBuilder insertSqlBuilder = new StringBuilder();
                #region 操作数据库
                // Assigning innerid to itself touches every row of alipay_settings without
                // changing any stored value.
                insertSqlBuilder.Append("update alipay_settings set innerid=innerid");
                insertSqlBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", new object[0]));
                insertSqlBuilder.Append("");
                insertSqlBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", url));
                // The transaction's connection is disposed by the outer using, so both the
                // transaction and its connection are released when the block ends, whether it
                // succeeds or fails.
                IDbTransaction dbTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (dbTransaction.Connection)
                using (dbTransaction)
                {
                    // If this throws, Commit is skipped and control goes to the catch, so nothing
                    // from this batch is committed.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dbTransaction, insertSqlBuilder.ToString(), null);
                    dbTransaction.Commit();
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // The message returned to the caller is whatever WriterErrorLogToDataBase gives
                // back, not the raw exception text.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("UMPay", string.Concat("", ex.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Builds and runs a statement batch chosen by product type; unlike the other methods, a
        /// failure here puts the raw exception text in message without writing a database log.
        /// </summary>
        public bool Close(ref string message)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Three paths follow: _8PosSystem and every other non-mobile product read the
                // current status first, while _ixdenexMobile leaves at once.
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (productType == ProductType._8PosSystem)
                {
                    // Only the first row's alipaystatus is read; an empty table yields null here.
                    object alipayStatus = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select alipaystatus from `alipay_settings`  limit 1;");
                    string statusText = "";
                    // A null scalar becomes an empty string, so the batch below is still built and
                    // run with no status text.
                    if (alipayStatus != null)
                    {
                        statusText = alipayStatus.ToString();
                    }
                    else
                    {
                        statusText = "";
                    }
                    stringBuilder.Append("");
                    stringBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", new object[0]));
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", new object[0]));
                    stringBuilder.Append("");
                    // The status text is concatenated directly between the fixed text pieces, for
                    // example a status of 1 becomes "1" followed by the marker.
                    stringBuilder.Append(string.Concat(new object[]
                    {
                        "",
                        statusText,
                        "/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_",
                        9,
                        "*/"
                    }));
                }
                else if (productType == ProductType._ixdenexMobile)
                {
                    // Mobile products do no database work and return success with message left
                    // exactly as the caller passed it.
                    return true;
                }
                else
                {
                    // Same lookup as the _8PosSystem path, but the table name is written without
                    // backticks.
                    object alipayStatus = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select alipaystatus from alipay_settings  limit 1;");
                    string statusText;
                    if (alipayStatus != null)
                    {
                        statusText = alipayStatus.ToString();
                    }
                    else
                    {
                        statusText = "";
                    }
                    stringBuilder.Append("");
                    stringBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", new object[0]));
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append("");
                    stringBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", new object[0]));
                    stringBuilder.Append("");
                    // On this path the status is handed to string.Format as an argument instead of
                    // being concatenated.
                    stringBuilder.Append(string.Format("/*&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&copy2pad_business_error_occur_" + 9 + "*/", statusText));
                }
                // Runs outside any explicit transaction, unlike BranchOpen and SaveSetting.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(stringBuilder.ToString(), null);
                message = "";
                return true;
            }
            catch (Exception ex)
            {
                // Failure path: message receives the full exception text and false is returned.
                message = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// umpay is assigned before the try, so the out value is always a non-null object; on
        /// failure it may be only partly filled.
        /// </summary>
        public bool GetDatabaseSettingInfo(out UMPaySettingInfo umpay, ref string message)
        {
            // Defaults first: UTF-8 encoding and the two middleware addresses from system options,
            // which any matching rows below then overwrite.
            umpay = new UMPaySettingInfo();
            try
            {
                //初始化
                umpay.Encoding = Encoding.UTF8;
                umpay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("中间件地址", "");
                // Removes the placeholder token "{前置机IP}" from the option value rather than
                // substituting an address.
                umpay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("中间件", "").Replace("{前置机IP}", "");

                string selectSql = "select * from alipay_settings;";
                // Takes the first table of the result and walks every row; if several rows share
                // an INNERID, the last one read wins.
                foreach (DataRow dataRow in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(selectSql, null).Tables[0].Rows)
                {
                    string innerId = dataRow["INNERID"].ToString().Trim();
                    // INNERID values not listed in the switch are ignored, and the stored key does
                    // not always match the property it fills, so keep this mapping in step with
                    // SaveSetting.
                    switch (innerId)
                    {
                        case "IS_OPEN_BRANCH":
                            // Only the exact trimmed text "1" means true; for example " 1 " gives
                            // true, while "true" or "0" give false.
                            umpay.IsOpenBranch = (dataRow["BUILDID"].ToString().Trim() == "1");
                            break;
                        case "BRANCHURL":
                            // Any placeholder token is removed from the stored URL, as was done
                            // for the default above.
                            umpay.BranchMiddleWareUrl = dataRow["BUILDID"].ToString().Trim().Replace("{前置机IP}", "").Replace("{前置机IP}", "");
                            break;
                        case "MIDDLEWAREURL":
                            umpay.MiddleWareUrl = dataRow["BUILDID"].ToString().Trim().Replace("{前置机IP}", "").Replace("{前置机IP}", "");
                            break;
                        case "USER_ID":
                            umpay.MerchantId = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "TEMPID":
                            umpay.DataKey = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "ALIPAYTYPE":
                            umpay.Type = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "REFUNDWAIT":
                            // REFUNDWAIT fills PrivateKeyPath and, on the next case, PRIVATEKEY
                            // fills PublicKeyPath.
                            umpay.PrivateKeyPath = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "PRIVATEKEY":
                            umpay.PublicKeyPath = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "PAYURL":
                            umpay.SubmitOrderPayCode = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "NOTPAYWAIT":
                            umpay.QueryOrderCode = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "REFUNDURL":
                            umpay.RefundOrderCode = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "NOTPAYURL":
                            umpay.ReverseOrderCode = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "PIDKEY":
                            umpay.Channel = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "PRODUCTID":
                            umpay.MainUrl = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "URLADDRESS":
                            umpay.GetDetailUrl = dataRow["BUILDID"].ToString().Trim();
                            break;
                        case "TIMEOUT":
                            // int.Parse accepts surrounding spaces, so " 30 " gives 30, but text
                            // such as "abc" throws, the catch logs it, and false is returned.
                            umpay.WaitTime = int.Parse(dataRow["BUILDID"].ToString());
                            break;
                        case "CHARSET":
                            // Encoding.GetEncoding throws for an unknown charset name, which ends
                            // the load through the same catch.
                            umpay.Encoding = Encoding.GetEncoding(dataRow["BUILDID"].ToString().Trim());
                            break;
                    }
                }
                // Success leaves message untouched.
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("UMPay", string.Concat("", ex.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Persists a UMPaySettingInfo; with branch mode on, BranchOpen runs and commits in its own
        /// transaction before the main batch.
        /// </summary>
        public bool SaveSetting(UMPaySettingInfo umpay, ref string message)
        {
            bool result;
            try
            {
                // When BranchOpen fails, its logged message is passed straight back and nothing
                // else is written.
                if (umpay.IsOpenBranch)
                {
                    // BranchOpen's change is already committed at this point, so a later failure
                    // of the main batch does not undo it.
                    if (false == this.BranchOpen(umpay.BranchMiddleWareUrl, ref message))
                    {
                        result = false;
                        return result;
                    }
                }
                StringBuilder stringBuilder = new StringBuilder();
                // The batch text opens with a SQL comment marker and then appends one piece per
                // setting.
                stringBuilder.Append("/*device_empty_input*/");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.MiddleWareUrl));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.Type));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.MerchantId));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.DataKey));
                stringBuilder.Append("");
                stringBuilder.Append("");
                // The encoding is stored by its BodyName, which GetDatabaseSettingInfo later
                // passes back to Encoding.GetEncoding.
                stringBuilder.Append(string.Format("", umpay.Encoding.BodyName));
                stringBuilder.Append("");
                stringBuilder.Append("");
                // WaitTime is an int, which formats as plain digits that int.Parse in
                // GetDatabaseSettingInfo reads back.
                stringBuilder.Append(string.Format("", umpay.WaitTime));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.PrivateKeyPath));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.PublicKeyPath));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.MainUrl));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.GetDetailUrl));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.SubmitOrderPayCode));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.QueryOrderCode));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.RefundOrderCode));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.ReverseOrderCode));
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append(string.Format("", umpay.Channel));
                stringBuilder.Append("");
                stringBuilder.Append("");
                // The flag is written as 1 or 0, which matches the "1" check
                // GetDatabaseSettingInfo uses when reading it.
                stringBuilder.Append(string.Format("", umpay.IsOpenBranch ? 1 : 0));
                stringBuilder.Append("");
                // The branch URL is appended only in branch mode, so turning branch mode off does
                // not add anything for the stored URL.
                if (umpay.IsOpenBranch)
                {
                    stringBuilder.Append("");
                    stringBuilder.Append(string.Format("", umpay.BranchMiddleWareUrl));
                }
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                stringBuilder.Append("");
                // Same transaction pattern as BranchOpen: both the transaction and its connection
                // are disposed when the block ends.
                IDbTransaction dbTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (dbTransaction.Connection)
                using (dbTransaction)
                {
                    // message is cleared before Commit, so if the commit throws, the catch
                    // overwrites it with the logged error.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dbTransaction, stringBuilder.ToString(), null);
                    message = "";
                    dbTransaction.Commit();
                }
                result = true;
            }
            catch (Exception ex)
            {
                // The caller receives the logging call's return value in message, and result is
                // set to false.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("UMPay", string.Concat("", ex.ToString()));
                result = false;
            }
            return result;
        }
    }
}
