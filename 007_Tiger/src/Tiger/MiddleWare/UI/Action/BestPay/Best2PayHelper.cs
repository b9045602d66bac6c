/*
 * Reads and writes the payment gateway settings that live in the database. GetDatabaseSettingInfo
 * first takes defaults from SysOption1 and then overrides them with the key/value rows of
 * Best2PaySetting. SaveSetting writes every key back as one update-or-insert batch, and BranchOpen
 * and Close rewrite the SysOption1 entries that hold the middleware URL and port values. One
 * shared instance sits in a static field and is replaced by Reload. Every string spliced into SQL
 * text passes through SqlValue first.
 */
using System;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using System.Security.Cryptography;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.BestPay
{
    class Best2PayHelper
    {
        /// <summary>
        /// Stored as object and cast back by the property. After Reload, later reads of
        /// _Best2PayHelper get the new instance, but references that callers already hold still
        /// point at the old one.
        /// </summary>
        private static Object _best2PayHelper = new Best2PayHelper();
        private object bestpay;  

        public static void Reload()
        {
            _best2PayHelper = new Best2PayHelper();
        }

        public static Best2PayHelper _Best2PayHelper
        {
            get { return (Best2PayHelper)_best2PayHelper; }
        }

        #region public

        /// <summary>
        /// 分支初始化
        /// </summary>
        /// <param name="url">MWS地址</param>
        /// <returns></returns>
        public bool BranchOpen(string url, ref string message)
        {
            // Declared outside the try so the catch can hand it to RollbackQuietly. It is still
            // null if the failure happens before GetTransaction returns.
            dynamic dbtran = default(dynamic);
            try
            {
                StringBuilder _sb = new StringBuilder();
                #region 数据库
                var _type = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Every fragment starts with "\n", so the "--" comment text ends at that newline
                // and does not comment out the statement that follows.
                _sb.Append("\n------初始化------");
                // The URL is blanked and then set within the same batch and transaction, so both
                // changes commit together or neither does.
                _sb.Append("\nUpdate SysOption1 set OPTIONDEFAULTVALUE = '' WHERE OPTIONCAPTION = 'MiddleWareUrl'");
                _sb.Append("\n");
                // SqlValue doubles quotes, so a url of a'b is written as 'a''b' and a null url
                // becomes an empty string.
                _sb.AppendFormat("Update SysOption1 set OPTIONDEFAULTVALUE = '{0}' WHERE OPTIONCAPTION = 'MiddleWareUrl'", SqlValue(url));
                dbtran = GlobalHelper._Global.GetDBHelper().GetTransaction();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dbtran, _sb.ToString(), null);
                dbtran.Commit();

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                // The caller's message becomes whatever the error logger returns, and the open
                // transaction, if there is one, is rolled back.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("Initialize", "分支初始化失败" + ex.ToString());
                BestPayHelper.RollbackQuietly((IDbTransaction)dbtran);
                return false;
            }
        }

        /// <summary>
        /// 关闭百富支付
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public  bool Close(ref string message)
        {
            
                try
                {
                    StringBuilder _sb = new StringBuilder();
                    #region 数据库

                    var _type = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                    // 解绑时，下架商品要将sysoption中的值修改掉
                    object middlewareurl = null;
                    string url = "";
                    // TLS products read MiddleWarePortTLS, then clear MiddleWareUrl and
                    // MiddleWarePort, and then write the value they read back into
                    // MiddleWarePortTLS. The else branch does the mirror image for MiddleWarePort.
                    if (_type == ProductType.LianShangTLS)
                    {
                        middlewareurl = GlobalHelper._Global.GetDBHelper().ExecuteScalar("Select OPTIONDEFAULTVALUE From SysOption1 Where OPTIONCAPTION = 'MiddleWarePortTLS'", new IDbDataParameter[0]);
                        if (middlewareurl != null)
                        {
                            // When the scalar comes back null, url stays "", so the port option is
                            // written back as empty.
                            url = middlewareurl.ToString();
                        }
                        _sb.Append("\n");
                        _sb.Append("Update SysOption1 set OPTIONDEFAULTVALUE = '' WHERE OPTIONCAPTION = 'MiddleWareUrl'");
                        _sb.Append("\n------Close Best2Pay Update SysOption1------");
                        _sb.Append("\n--clear [OPTIONDEFAULTVALUE] - SysOption1");
                        _sb.Append("\n--ProductType.LianShangTLS Update MiddleWarePortTls end");
                        _sb.Append("\n");
                        _sb.Append("Update SysOption1 set OPTIONDEFAULTVALUE = '' WHERE OPTIONCAPTION = 'MiddleWarePort'");
                        _sb.Append("\n");
                        _sb.Append("Update SysOption1 set OPTIONDEFAULTVALUE = '" + SqlValue(url) + "' WHERE OPTIONCAPTION = 'MiddleWarePortTLS'");
                    }
                    else if (_type == ProductType.NAS)
                    {
                        // NAS returns success without touching the database and leaves message
                        // unchanged.
                        return true;
                    }
                    else
                    {
                        middlewareurl = GlobalHelper._Global.GetDBHelper().ExecuteScalar("Select OPTIONDEFAULTVALUE From SysOption1 Where OPTIONCAPTION = 'MiddleWarePort'", new IDbDataParameter[0]);
                        if (middlewareurl != null)
                        {
                            url = middlewareurl.ToString();
                        }
                        _sb.Append("\n");
                        _sb.Append("\nUpdate SysOption1 set OPTIONDEFAULTVALUE = '' WHERE OPTIONCAPTION = 'MiddleWareUrl'");
                        _sb.Append("\n------Close Best2Pay Update SysOption1------");
                        _sb.Append("\n--clear [OPTIONDEFAULTVALUE] - SysOption1");
                        _sb.Append("\n--ProductType.LianShang Update MiddleWarePort end");
                        _sb.Append("\n");
                        _sb.Append("Update SysOption1 set OPTIONDEFAULTVALUE = '' WHERE OPTIONCAPTION = 'MiddleWarePortTLS'");
                        _sb.Append("\n");
                        _sb.AppendFormat("Update SysOption1 set OPTIONDEFAULTVALUE = '{0}' WHERE OPTIONCAPTION = 'MiddleWarePort'", SqlValue(url));
                    }
                    // Runs the whole batch in one call without a transaction object, unlike
                    // BranchOpen and SaveSetting.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(_sb.ToString(), null);

                    #endregion

                    message = "下架百富通线上支付";
                    return true;
                }
                catch (Exception ex)
                {
                    message = ex.ToString();
                    return false;
                }
            
        }

        /// <summary>
        /// 从数据库获取配置参数
        /// </summary>
        /// <param name="bestPay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetDatabaseSettingInfo(out Best2PaySettingInfo bestPay, ref string message)
        {
            // Assigned before the try so the out parameter is always set. After a false return the
            // caller gets an object that may be only partly filled.
            bestPay = new Best2PaySettingInfo();
            try
            {
                 // These SysOption1 values are only defaults. Matching rows read from
                 // Best2PaySetting below replace them. The branch default drops only
                 // MiddlewareBestPay.asmx.
                 bestPay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("MiddleWareUrl","");
                 bestPay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("MiddleWareUrl", "").Replace("MiddlewareBestPay.asmx", "");   
                 string str = "";
                str = @"
SELECT st.[OpenType]
      ,[Value]
      ,[SettingKey]      
	  ,isnull(E.OPTIONDEFAULTVALUE,0) as IsOpenBranch	
  FROM [dbo].[Best2PaySetting]  st left join (select * from SysOption1 where OPTIONCAPTION = 'IsOpenBranch') E 
 on  st.OpenType = E.OPTIONNAME";
                var result = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(str, null).Tables[0].Rows;
                foreach (DataRow dr in result)
                {
                    // Keys are trimmed and unknown keys are ignored. If two rows share an
                    // OpenType, the later row wins.
                    string type = dr["OpenType"].ToString().Trim();                
                    switch (type)
                    {
                        case "MiddleWareUrl":
                            // The page name is stripped from the URL, so a value of
                            // host/MiddlewareBestPayTls.asmx is stored as host/.
                            bestPay.MiddleWareUrl = dr["Value"].ToString().Trim().Replace("MiddlewareBestPay.asmx", "").Replace("MiddlewareBestPayTls.asmx", "");
                            break;
                        case "BranchMiddleWareUrl":
                            bestPay.BranchMiddleWareUrl = dr["Value"].ToString().Trim().Replace("MiddlewareBestPay.asmx", "").Replace("MiddlewareBestPayTls.asmx", "");
                            break;
                        case "MerchantId":
                            bestPay.MerchantId = dr["Value"].ToString().Trim();
                            break;
                        case "EncoderName":
                            // An unknown encoding name makes GetEncoding throw. The catch then
                            // logs the error, and the method returns false.
                            bestPay.Encoding = Encoding.GetEncoding(dr["Value"].ToString().Trim());
                            break;
                        case "LedgerDetail":
                            bestPay.LedgerDetail = dr["Value"].ToString().Trim();
                            break;
                        case "BestPayUrl":
                            bestPay.BestPayUrl = dr["Value"].ToString().Trim();
                            break;
                        case "SignCertPath":
                            bestPay.SignCertPath = dr["Value"].ToString().Trim();
                            break;
                        case "SignCertPwd":
                            bestPay.SignCertPwd = dr["Value"].ToString().Trim();
                            break;
                        case "IsOpenBranch":
                            // Only the exact text "1" means true, while "0" or "true" give false.
                            // SaveSetting writes 1 or 0, so the value round-trips.
                            bestPay.IsOpenBranch = (dr["Value"].ToString().Trim() == "1");
                            break;
                        default:
                            break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("Initialize", "获取百富通配置地址失败"+ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// 保存至数据库
        /// </summary>
        /// <param name="bestPay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public  bool SaveSetting(Best2PaySettingInfo bestPay, ref string message)
        {
            StringBuilder _sb;
            dynamic dbtran = default(dynamic);
            try
            {

                #region 数据库操作
                // The branch URL is committed in its own transaction before the settings batch
                // runs. If the batch later fails, that URL change stays in place.
                if (bestPay.IsOpenBranch)
                {
                    if (!BranchOpen(bestPay.BranchMiddleWareUrl, ref message))
                    {
                        return false;
                    }
                }
                 _sb = new StringBuilder();

                // The template takes {0} as the key and {1} as the value. For each key it updates
                // the existing row or inserts a new one, so saving twice never creates duplicates.
                string str = @"
IF EXISTS (SELECT 1 FROM [Best2PaySetting] WHERE OpenType = '{0}')
BEGIN
    update  [Best2PaySetting] set value = '{1}' where OpenType = '{0}'
END
ELSE
BEGIN
    insert into [Best2PaySetting](OpenType,value) values('{0}','{1}')
END";

                _sb.Append("\n------初始化------");
                _sb.Append("\n");
                _sb.AppendFormat(str, "MiddleWareUrl", SqlValue(bestPay.MiddleWareUrl));
                // The trailing "--" label is followed by "\n" before the next statement, which
                // keeps that statement from becoming part of the comment.
                _sb.Append(" --URL");
                _sb.Append("\n");
                _sb.AppendFormat(str, "MerchantId", SqlValue(bestPay.MerchantId));
                _sb.Append(" --商户号");
                _sb.Append("\n");
                // BodyName is stored, for example "utf-8" for UTF-8, so GetDatabaseSettingInfo can
                // turn it back into an Encoding. A null Encoding throws here and is caught below.
                _sb.AppendFormat(str, "EncoderName", SqlValue(bestPay.Encoding.BodyName));
                _sb.Append(" --EncoderName");
                _sb.Append("\n");
                _sb.AppendFormat(str, "SignCertPwd", SqlValue(bestPay.SignCertPwd));
                _sb.Append(" --签名证书密码");
                _sb.Append("\n");
                _sb.AppendFormat(str, "BestPayUrl", SqlValue(bestPay.BestPayUrl));
                _sb.Append(" --BestPayUrl");
                _sb.Append("\n");
                _sb.Append("------签名证书------");
                _sb.Append("\n");
                _sb.AppendFormat(str, "SignCertPath", SqlValue(bestPay.SignCertPath));
                _sb.Append(" --签名证书路径");
                _sb.Append("\n");
                _sb.AppendFormat(str, "LedgerDetail", SqlValue(bestPay.LedgerDetail));
                _sb.Append(" --LedgerDetail");
                _sb.Append("\n");
                // Written as the number 1 or 0 without SqlValue, since it is never text.
                _sb.AppendFormat(str, "IsOpenBranch", bestPay.IsOpenBranch ? 1 : 0);
                _sb.Append(" --是否开启分支");
                // BranchMiddleWareUrl is written only when branch mode is on. Turning branch mode
                // off leaves any earlier row unchanged.
                if (bestPay.IsOpenBranch)
                {
                    _sb.Append("\n");
                    _sb.AppendFormat(str, "BranchMiddleWareUrl", SqlValue(bestPay.BranchMiddleWareUrl));
                }
                _sb.Append("\n------初始化成功------");

                dbtran = GlobalHelper._Global.GetDBHelper().GetTransaction();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dbtran, _sb.ToString(), null);
                // Set before Commit. If Commit throws, the catch overwrites this message with the
                // logged error.
                message = "保存百富通配置成功";
                dbtran.Commit();
          

                #endregion

                return true;
            }
            catch (System.Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("Initialize", "连锁版存储过程存值错误" + ex.ToString());
                BestPayHelper.RollbackQuietly((IDbTransaction)dbtran);
                return false;
            }


        }

        /// <summary>
        /// 获取版本
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            try
            {
                var producctType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                string sql = "";
                // TLS products read MiddleWarePortTLS. NAS and all other products read
                // MiddleWarePort.
                if (producctType == ProductType.LianShangTLS)
                {
                    sql = "Select OPTIONDEFAULTVALUE From SysOption1 WHERE OPTIONCAPTION = 'MiddleWarePortTLS'";
                
                }
                else if (producctType == ProductType.NAS)
                {
                    sql = "Select OPTIONDEFAULTVALUE From SysOption1 WHERE OPTIONCAPTION = 'MiddleWarePort'";
                }
                else {

                    sql = "Select OPTIONDEFAULTVALUE From SysOption1 WHERE OPTIONCAPTION = 'MiddleWarePort'";
                }

                dynamic returnResult;
                returnResult = GlobalHelper._Global.GetDBHelper().ExecuteScalar(sql, null);

                string result = "";
                // A null scalar turns into "", the same as an empty stored value.
                if (returnResult != null)
                {
                    result = returnResult.ToString();
                }
                else {
                    result = "";
                }

                return result;
            }
            catch (System.Exception)
            {
                // Any error also returns "", so callers cannot tell a failure apart from a missing
                // value.
                return "";
            }
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value fits inside a quoted SQL literal. Null becomes
        /// an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
