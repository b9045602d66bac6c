/*
 * Reads and writes a branch's online ride-booking settings for Alipay, which are kept as key/value
 * rows. Stored procedure names and SQL dialect are chosen by the running product type: Guide,
 * Dictionary, or anything else. One shared instance, reached through _AlipayHelper and rebuilt by
 * Reload, holds an Alipay OpenAPI client built from Config. GetDatabaseAlipayInfo loads the rows
 * into an AlipaySettingInfo, and SaveAlipaySetting writes one back as a single batch, first
 * calling BranchOpenAlipay when the branch is to be opened. CloseAlipay clears the open flag. The
 * bool-returning methods catch every exception and report it through message rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Business;
using System.Data;
using Tiger.MiddleWare.Models;
using Aop.Api;
using Aop.Api.Request;
using Tiger.Utility.Product;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.DbAccess;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    internal class Alipay2Helper
    {
        /// <summary>
        /// Holds the single shared instance, typed as object and cast back by _AlipayHelper; it is
        /// created when the class is first used, so the Config values must be readable by then.
        /// </summary>
        private static object _alipayHelper = new Alipay2Helper();

        /// <summary>
        /// Swaps in a fresh instance, so the client is rebuilt from whatever Config holds at this
        /// moment; callers that kept the old instance keep the old client.
        /// </summary>
        public static void Reload()
        {
            _alipayHelper = new Alipay2Helper();
        }

        /// <summary>
        /// 口碑版（第一版）支付宝设置的版本号
        /// </summary>
        public const string VERSION_1 = "1.0.0.0";

        /// <summary>
        /// Returns the Alipay setting version as a string, or an empty string when the scalar is
        /// null or any step throws. Callers cannot tell a missing value from a failure.
        /// </summary>
        public static string GetVersion()
        {
            string version;
            try
            {
                object obj;
                string procName = "";
                // Guide and every product type other than Dictionary read the same procedure; only
                // Dictionary uses its own.
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (ProductType.Guide == prodType)
                {
                    procName = "PROC_DS_GET_ALIPAY";
                }
                else if (ProductType.Dictionary == prodType)
                {
                    procName = "PROC_DICTIONARY_GET_ALIPAY";
                }
                else
                {
                    procName = "PROC_DS_GET_ALIPAY";
                }
                obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar(procName, null);
                if (null != obj)
                {
                    // Any non-null scalar is turned into text, so a numeric value such as 1 comes
                    // back as "1".
                    version = obj.ToString();
                }
                else
                {
                    version = "";
                }
            }
            catch (Exception e)
            {
                version = "";
            }
            return version;
        }

        public bool IsEdit = false;


        public static Alipay2Helper _AlipayHelper
        {
            get
            {
                return _alipayHelper as Alipay2Helper;
            }
        }

        private object AlipayClient = null;

        /// <summary>
        /// Private, so instances come only from the static initializer and Reload. The client signs
        /// with RSA2 and uses API version "1.0", with the key, format and charset taken from
        /// Config.
        /// </summary>
        private Alipay2Helper()
        {
            AlipayClient = new DefaultAopClient(Config.URL, Config.APPID, Config.RSA_RRIVATE_KEY, Config.FORMAT, "1.0", "RSA2", Config.ALIPAY_PUBLIC_KEY, Config.CHARSET);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: "O'Hare"
        /// becomes "O''Hare". Null stays null, and concatenation then turns it into an empty string
        /// inside the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 自主网约车经纪人功能
        /// <summary>
        /// 获取分支列表
        /// </summary>
        /// <param name="branchs"></param>
        /// <returns></returns>
        public bool GetBranchList(ref List<ListSource> branchs, ref string message)
        {
            // The list is replaced, not appended to, so whatever the caller passed in is
            // discarded. message is written only on failure.
            branchs = new List<ListSource>();
            try
            {
                string procName = "";
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (ProductType.Guide == prodType)
                {
                    procName = "PROC_TG_GET_BRANCH_LIST";
                }
                else if (ProductType.Dictionary == prodType)
                {
                    procName = "PROC_DT_GET_BRANCH_LIST";
                }
                else
                {
                    procName = "PROC_GET_BRANCH_LIST";
                }
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(procName, null);
                // A placeholder entry always comes first, so the result is never empty on success.
                branchs.Add(new ListSource { Name = "无", Value = "无效" });
                // With fewer than two rows, only the placeholder is returned. One row gives a list
                // of 1, while three rows give a list of 4: the placeholder plus each row.
                if (ds.Tables[0].Rows.Count < 2)
                {
                    return true;
                }
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row must have NAME and ID columns; a missing column throws and the
                    // method returns false.
                    branchs.Add(new ListSource { Name = dr["NAME"].ToString().Trim(), Value = dr["ID"].ToString().Trim() });
                }
                return true;
            }
            catch (Exception e)
            {
                message = "获取分支列表发生错误：" + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// 开通分支网上约车
        /// </summary>
        /// <returns></returns>

        public bool BranchOpenAlipay(string url,ref string message)
        {
            // Declared outside the try so the catch can roll back whatever transaction was opened.
            IDbTransaction trans = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                sb.Append("DECLARE V_COUNT NUMBER; ");
                sb.Append("BEGIN ");
                // Guide writes nothing here and reports success; for Guide, the open flag and
                // content are written only by SaveAlipaySetting's own batch.
                if (ProductType.Guide == prodType)
                {
                    return true;
                } else if (ProductType.Dictionary == prodType)
                {
                    // The current version is read first so it can be stored alongside the open
                    // flag; a null scalar becomes an empty string.
                    string version = Convert.ToString(GlobalHelper._Global.GetDBHelper().ExecuteScalar("PROC_DT_GET_ALIPAY", new IDbDataParameter[0]));
                    sb.Append("\tPROC_SETTING_BRANCH_ISOPEN '1'\n");
                    // The given url is stored as the branch's preintroduction content.
                    sb.Append(string.Format("\tPROC_SETTING_DEF_PRE_CONTENT '{0}'\n", EscapeSql(url)));
                    sb.Append("\tPROC_SETTING_ALIPAY_VERSION '" + EscapeSql(version) + "'\n");
                }
                else
                {
                    string version = Convert.ToString(GlobalHelper._Global.GetDBHelper().ExecuteScalar("PROC_GET_ALIPAY", new IDbDataParameter[0]));
                    // Three updates mark the branch open, store the url and store the version.
                    // They run as one block inside one transaction, so either all three apply or
                    // the rollback in the catch runs.
                    sb.Append("UPDATE TG_SysOption SET VALUE='1',modifytime=sysdate WHERE Key='DEF_BRANCH_IS_OPEN';\n");
                    sb.Append(string.Format("UPDATE TG_SysOption SET VALUE='{0}',modifytime=sysdate WHERE Key='DEF_PREINTRODUCTION_CONTENT';\n", EscapeSql(url)));
                    sb.Append(string.Format("UPDATE TG_SysOption SET VALUE='{0}',modifytime=sysdate WHERE Key='ALIPAY_VERSION';\n", EscapeSql(version)));
                }
                sb.Append("END; ");
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sb.ToString(), null);
                // Commits on its own, so when SaveAlipaySetting calls this, these changes are
                // already permanent before that method's batch runs.
                trans.Commit();
                return true;
            }
            catch (Exception e)
            {
                message = "开通网约车发生错误：" + e.ToString();
                BestPay.BestPayHelper.RollbackQuietly(trans);
                return false;
            }
        }

        /// <summary>
        /// 获取分支数据库中的网约车配置
        /// </summary>
        /// <param name="alipay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetDatabaseAlipayInfo(out AlipaySettingInfo alipay, ref string message)
        {
            // Starts from an empty object so every field has a value even when no rows match;
            // BranchTokens starts as an empty dictionary, so a save can walk it when no token
            // rows exist.
            alipay = new AlipaySettingInfo { BranchTokens = new Dictionary<string, string>() };
            try
            {
                alipay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("up_end_url", "");
                // Defaults come from system options before any row is read, and a matching row
                // later overrides them. The placeholder token is removed, so
                // "{SETTING_UP_END_URL}/branch" becomes "/branch".
                alipay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("default_preintroduction_content", "").Replace("{SETTING_UP_END_URL}", "");

                string procName = "";
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (ProductType.Dictionary == prodType)
                {
                    procName = "PROC_DT_GET_BRANCH_ALIPAY";
                }
                else
                {
                    procName = "PROC_GET_BRANCH_ALIPAY";
                }
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(procName, null);
                // Rows must carry KEY and VALUE columns; any other key not handled below is
                // ignored.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string key = dr["KEY"].ToString().Trim();
                    // The test matches the prefix anywhere in the key, and Replace removes every
                    // occurrence. A row "BRANCHTOKEN_ABC" is stored under "ABC", and a second row
                    // yielding the same name makes Add throw, which sends the method to its catch.
                    if (key.Contains("BRANCHTOKEN_"))
                    {
                        alipay.BranchTokens.Add(key.Replace("BRANCHTOKEN_", ""), dr["VALUE"].ToString().Trim());
                        continue;
                    }
                    switch (key)
                    {
                        case "UP_END_URL":
                            {
                                // Line breaks are stripped, so a value stored across lines reads
                                // back as one line.
                                alipay.MiddleWareUrl = dr["VALUE"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                                break;
                            }
                        case "DEF_PREINTRODUCTION_CONTENT":
                            {
                                alipay.BranchMiddleWareUrl = dr["VALUE"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                                break;
                            }
                        case "DEF_BRANCH_IS_OPEN":
                            {
                                // The open flag is true only for a trimmed value of exactly "1";
                                // "0", empty or any other text gives false.
                                alipay.IsOpenBranch = dr["VALUE"].ToString().Trim()=="1";
                                break;
                            }
                        case "BRANCH_APPID":
                            {
                                alipay.AlipayAppID = dr["VALUE"].ToString().Trim();
                                break;
                            }
                        case "BRANCH_ACCOUNT":
                            {
                                alipay.AlipayAccount = dr["VALUE"].ToString().Trim();
                                break;
                            }
                        case "USER_MAIN_BRANCH":
                            {
                                // Unlike the open flag, these three flags compare the raw value,
                                // so only exactly "1" with no padding counts as true.
                                alipay.IsUserMainBranch = dr["VALUE"].ToString() == "1";
                                break;
                            }
                        case "IS_MINI_APP":
                            {
                                alipay.IsMiniMch = dr["VALUE"].ToString() == "1";
                                break;
                            }
                        case "NOTUPLOADITEM":
                            {
                                alipay.NoUploadItem = dr["VALUE"].ToString() == "1";
                                break;
                            }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                message = "获取分支数据库网约车配置发生错误：" + e.ToString();
                // On failure the caller gets a fresh empty object, so no half-filled settings leak
                // out, and BranchTokens is still an empty dictionary.
                alipay = new AlipaySettingInfo { BranchTokens = new Dictionary<string, string>() };
                return false;
            }
        }

        /// <summary>
        /// Only clears the open flag; the stored content, version and other keys are left as they
        /// are. Runs without a transaction, and sets message on success as well as on failure.
        /// </summary>
        public bool CloseAlipay(ref string message)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                sb.Append("DECLARE V_COUNT NUMBER; ");
                sb.Append("BEGIN ");
                if (ProductType.Guide == prodType)
                {
                    // Guide reports success without touching the database, matching
                    // BranchOpenAlipay.
                    return true;
                }
                else if(ProductType.Dictionary == prodType)
                {
                    sb.Append("\tPROC_SETTING_BRANCH_ISOPEN '0'\n");
                }
                else
                {
                    sb.Append("UPDATE TG_SysOption SET value='0',modifytime=sysdate where Key='DEF_BRANCH_IS_OPEN';");
                    
                }
                sb.Append("END; ");
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sb.ToString(), null);
                // message is overwritten on success too, so callers can show it either way.
                message = "关闭网约车成功";
                return true;
            }
            catch (Exception e)
            {
               message = e.ToString();
               return false;
            }
        }

        

        /// <summary>
        /// 修改分支支付宝配置
        /// </summary>
        /// <param name="alipay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool SaveAlipaySetting(AlipaySettingInfo alipay, ref string message)
        {
            // Builds one batch of updates from alipay in the dialect of the product type and runs
            // it in one transaction. alipay and its BranchTokens must not be null, or the method
            // lands in its catch and returns false.
            IDbTransaction trans = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                ProductType prodType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (ProductType.Guide == prodType)
                {
                    // Guide uses SQL Server syntax (@ variables, GETDATE(), bracketed [Key]),
                    // while the last branch uses sysdate and NUMBER.
                    sb.Append("DECLARE @V_COUNT INT; ");
                    sb.Append("BEGIN ");
                    // Every save also forces SYSTEM_MODE to 'we', whatever it held before.
                    sb.Append("UPDATE TG_SysOption SET VALUE='we',modifytime=GETDATE() WHERE  [Key]='SYSTEM_MODE';\n");    //设置微易模式
                    //中间件
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.MiddleWareUrl) + "',modifytime=GETDATE() WHERE [Key]='UP_END_URL';\n");

                    //分支
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.AlipayAppID) + "',modifytime=GETDATE() WHERE [Key]='BRANCH_APPID';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.AlipayAccount) + "',modifytime=GETDATE() WHERE [Key]='BRANCH_ACCOUNT';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsOpenBranch ? "1" : "0") + "',modifytime=GETDATE() WHERE [Key]='DEF_BRANCH_IS_OPEN';\n");
                    // The content key is written only when opening; when closing, the previously
                    // stored content is kept unchanged.
                    if (alipay.IsOpenBranch)
                    {
                        sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.BranchMiddleWareUrl) + "',modifytime=GETDATE() WHERE [Key]='DEF_PREINTRODUCTION_CONTENT';\n");
                    }
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsUserMainBranch ? "1" : "0") + "',modifytime=GETDATE() WHERE [Key]='USER_MAIN_BRANCH';\n");
                    // BranchTokens is never null when it comes from GetDatabaseAlipayInfo or the
                    // settings page.
                    foreach (string key in alipay.BranchTokens.Keys)
                    {
                        sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.BranchTokens[key]) + "',modifytime=GETDATE() WHERE [Key]='BRANCHTOKEN_" + EscapeSql(key) + "';\n");
                    }
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsMiniMch ? "1" : "0") + "',modifytime=GETDATE() WHERE [Key]='IS_MINI_APP';\n");                         //是否支持小程序
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.NoUploadItem ? "1" : "0") + "',modifytime=GETDATE() WHERE [Key]='NOTUPLOADITEM';\n");               //是否上传司机和车辆
                    sb.Append("END;");
                }
                else if (ProductType.Dictionary == prodType)
                {
                    // Dictionary calls one setting procedure per field instead of updating rows
                    // directly.
                    sb.Append("DECLARE\n");
                    sb.Append("V_COUNT NUMBER;\n");
                    //中间件
                    sb.Append("\tPROC_SETTING_UP_END_URL '" + EscapeSql(alipay.MiddleWareUrl) + "'\n");
                    //分支
                    sb.Append("\tPROC_SETTING_BRANCH_APPID '" + EscapeSql(alipay.AlipayAppID) + "'\n");
                    sb.Append("\tPROC_SETTING_BRANCH_ACCOUNT '" + EscapeSql(alipay.AlipayAccount) + "'\n");
                    sb.Append("\tPROC_SETTING_BRANCH_ISOPEN '" + (alipay.IsOpenBranch ? "1" : "0") + "'\n");
                    if (alipay.IsOpenBranch)
                    {
                        sb.Append("\tPROC_SETTING_DEF_PRE_CONTENT '" + EscapeSql(alipay.BranchMiddleWareUrl) + "'\n");
                    }
                    foreach (string key in alipay.BranchTokens.Keys)
                    {
                        // The token name is appended to the procedure name, so a token "ABC" with
                        // value "x" emits PROC_SETTING_BRANCH_ABC 'x'.
                        sb.Append("\tPROC_SETTING_BRANCH_" + EscapeSql(key) + " '" + EscapeSql(alipay.BranchTokens[key]) + "'\n");
                    }
                    sb.Append("\tPROC_SETTING_BRANCH_ISMAIN '" + (alipay.IsUserMainBranch ? "1" : "0") + "'\n");
                    sb.Append("\tPROC_SETTING_BRANCH_ISMINI '" + (alipay.IsMiniMch ? "1" : "0") + "'\n");
                    sb.Append("\tPROC_SETTING_BRANCH_NOTUPITEM '" + (alipay.NoUploadItem ? "1" : "0") + "'\n");
                }
                else
                {
                    // The default path mirrors the Guide updates in the other dialect, except that
                    // no USER_MAIN_BRANCH update comes before the token updates; it is written
                    // after them instead.
                    sb.Append("DECLARE P_CODE INTEGER; ");
                    sb.Append("V_COUNT NUMBER; ");
                    sb.Append("BEGIN ");
                    sb.Append("UPDATE TG_SysOption SET VALUE='we',modifytime=sysdate WHERE  Key='SYSTEM_MODE';\n");    //设置微易模式
                    //中间件
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.MiddleWareUrl) + "',modifytime=sysdate WHERE Key='UP_END_URL';\n");

                    //分支
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.AlipayAppID) + "',modifytime=sysdate WHERE Key='BRANCH_APPID';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.AlipayAccount) + "',modifytime=sysdate WHERE Key='BRANCH_ACCOUNT';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsOpenBranch ? "1" : "0") + "',modifytime=sysdate WHERE Key='DEF_BRANCH_IS_OPEN';\n");
                    if (alipay.IsOpenBranch)
                    {
                        sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.BranchMiddleWareUrl) + "',modifytime=sysdate WHERE Key='DEF_PREINTRODUCTION_CONTENT';\n");
                    }
                    foreach (string key in alipay.BranchTokens.Keys)
                    {
                        // Each token updates an existing key BRANCHTOKEN_ plus its name. A name
                        // with no existing row updates nothing and adds no row.
                        sb.Append("UPDATE TG_SysOption SET VALUE='" + EscapeSql(alipay.BranchTokens[key]) + "',modifytime=sysdate WHERE Key='BRANCHTOKEN_" + EscapeSql(key) + "';\n");
                    }
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsUserMainBranch ? "1" : "0") + "',modifytime=sysdate WHERE Key='USER_MAIN_BRANCH';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.IsMiniMch ? "1" : "0") + "',modifytime=sysdate WHERE Key='IS_MINI_APP';\n");
                    sb.Append("UPDATE TG_SysOption SET VALUE='" + (alipay.NoUploadItem ? "1" : "0") + "',modifytime=sysdate WHERE Key='NOTUPLOADITEM';\n");
                    sb.Append("END;");
                }

                // Opening runs before the main batch. If it fails, its message is returned and
                // nothing below runs. If it succeeds, its committed changes stay even if the main
                // batch later fails and is rolled back.
                if(alipay.IsOpenBranch)
                {
                    if (!BranchOpenAlipay(alipay.BranchMiddleWareUrl, ref message))
                    {
                        return false;
                    }
                }

                // The whole batch is one statement in one transaction, so a failure in any update
                // rolls back all of them.
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sb.ToString(), null);
                trans.Commit();
                return true;
            }
            catch (Exception e)
            {
                message = "修改分支网上约车配置发生错误：" + e.ToString();
                // Rollback covers only this method's transaction; changes already committed by
                // BranchOpenAlipay stay in place.
                BestPay.BestPayHelper.RollbackQuietly(trans);
                return false;
            }
        }
        #endregion
    }
}
