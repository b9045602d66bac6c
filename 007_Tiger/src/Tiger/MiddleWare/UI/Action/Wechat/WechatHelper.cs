/*
 * Reads, saves and clears WeChat payment settings in the store database, picking tables by the
 * product type in GlobalHelper's middleware arguments. GetDatabaseWechatInfo turns option rows
 * into a WechatSettingInfo. SaveWechatSetting writes one back as a batch of delete-and-insert
 * pairs in a transaction. When branch mode is on, it first calls BranchOpenWechat to stamp the
 * branch URL onto the customer and branch rows. CloseWechat clears the stored URL, and
 * GetBranchList builds a picker list headed by a fixed head-store entry. Callers reach the class
 * through a shared instance that Reload swaps, and each bool method catches its own exceptions and
 * returns false with a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using System.Data;
using System.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.Wechat
{
    /// <summary>
    /// Keeps no per-call state apart from _Wechat. Each method reads the product type and the
    /// database helper from GlobalHelper._Global at call time, so a change of product type takes
    /// effect on the next call without Reload.
    /// </summary>
    class WechatHelper
    {
        #region 静态变量
        /// <summary>
        /// Typed as object and cast back in _WechatHelper. The field initializer creates the shared
        /// instance when the class is first used.
        /// </summary>
        static object _wechatHelper = new WechatHelper();

        /// <summary>
        /// Replaces the shared instance with a new one, so settings kept in the old instance's
        /// _Wechat are dropped. Callers that still hold the old reference keep using it.
        /// </summary>
        public static void Reload()
        {
            _wechatHelper = new WechatHelper();
        }

        /// <summary>
        /// Each access casts the current _wechatHelper, so after Reload callers get the new
        /// instance.
        /// </summary>
        public static WechatHelper _WechatHelper
        {
            get
            {
                return (WechatHelper)_wechatHelper;
            }
        }
        #endregion

        /// <summary>
        /// Set to the loaded WechatSettingInfo only when GetDatabaseWechatInfo succeeds. A failed
        /// load leaves the previous value in place.
        /// </summary>
        object _Wechat;

        #region 分店使用

        /// <summary>
        /// Writes url as the WeChat URL on the customer or definition row and clears the URL on
        /// every branch row except the one whose id is stored there, all in one transaction. For
        /// QianTai and on success it returns true and leaves message untouched. On an error it
        /// logs, puts the log result in message and returns false.
        /// </summary>
        public bool BranchOpenWechat(string url, ref string message)
        {
            try
            {
                StringBuilder sql = new StringBuilder();

                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                if (productType == ProductType.NiuYun)
                {
                    // ExecuteScalar gives the first column of the first row. If the table is
                    // empty, the null result becomes an empty id below.
                    object branch = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select branchid from tcustomer", new IDbDataParameter[0]);

                    string branchId = branch != null ? branch.ToString() : "";

                    sql.Append("\r\n");
                    // Flags every tcustomer row with uploadflag 2 before the URL is written. The
                    // constant is concatenated into the format text, so this Format call has no
                    // arguments.
                    sql.Append(string.Format("update tcustomer set uploadflag=" + 2 + ";"));
                    sql.Append("\r\n");
                    // where 1=1 matches all rows. EscapeSql doubles quotes, so a url of a'b is
                    // sent as the literal 'a''b' and stored as a'b.
                    sql.Append(string.Format("update tcustomer set wechat_url='{0}',uploadflag=" + 2 + " where 1=1;", EscapeSql(url)));
                    sql.Append("\r\n");
                    // Every branch row gets uploadflag 2 first, so the uploadflag=2 test in the
                    // next statement matches every branch row touched here.
                    sql.Append(string.Format("update tbranch set uploadflag=" + 2 + ";"));
                    sql.Append("\r\n");
                    // Example: with branch id 003, every branch except 003 loses its wechat_url.
                    // With an empty id from an empty tcustomer, every row whose branchid is not
                    // empty is cleared.
                    sql.Append("update tbranch set wechat_url=null where branchid<>'" + EscapeSql(branchId) + "' and uploadflag=" + 2 + ";");
                }
                else if (productType == ProductType.QianTai)
                {
                    // This product type has nothing to write here, so the caller goes on as if the
                    // branch update had succeeded.
                    return true;
                }
                else
                {
                    // Other product types keep the store id in t_cybdefine.jg_id and their
                    // branches in t_jg. The statements below mirror the tcustomer and tbranch
                    // steps.
                    object branch = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select jg_id from t_cybdefine", new IDbDataParameter[0]);

                    string branchId = branch != null ? branch.ToString() : "";

                    sql.Append(" ");
                    sql.Append(string.Format("update t_cybdefine set update_flag=" + 2 + " where 1=1;"));
                    sql.Append(" ");
                    sql.Append(string.Format("update t_cybdefine set wechat_url='{0}',update_flag=" + 2 + " where 1=1;", EscapeSql(url)));
                    sql.Append(" ");
                    // Only rows with a non-null jg_id are flagged. The next statement clears
                    // wechat_url only among those flagged rows whose id differs from the stored
                    // one.
                    sql.Append(string.Format("update t_jg set update_flag=" + 2 + " where jg_id is not null;"));
                    sql.Append(" ");
                    sql.Append(string.Format("update t_jg set wechat_url=null where jg_id<>'{0}' and update_flag=" + 2 + ";", EscapeSql(branchId)));
                }

                // Disposing both the transaction and its Connection closes the connection the
                // helper opened for it, whether the batch finishes or fails.
                using (IDbTransaction tran = GlobalHelper._Global.GetDBHelper().GetTransaction())
                using (tran.Connection)
                {
                    try
                    {
                        // The whole batch goes as one command. The semicolons split the
                        // statements; the line breaks and spaces between them carry no meaning.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(tran, sql.ToString(), null);

                        tran.Commit();
                    }
                    catch
                    {
                        // Rollback errors are swallowed so that the rethrown exception is the
                        // original batch failure, which the outer catch logs.
                        try { tran.Rollback(); } catch { }
                        throw;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // message receives whatever WriterErrorLogToDataBase returns, not the raw
                // exception text.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("", "分店开通微信支付失败.\r\n" + ex.ToString());

                return false;
            }
        }

        #endregion

        #region 闭店使用

        /// <summary>
        /// Clears the stored WeChat settings for the current product as a single UPDATE without a
        /// transaction. On success message gets a success text; on failure it gets ex.ToString()
        /// and no error log is written. For QianTai message is left untouched.
        /// </summary>
        public bool CloseWechat(ref string message)
        {
            { 
                try
                {
                    StringBuilder sql = new StringBuilder();

                    ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                    if (productType == ProductType.NiuYun)
                    {
                        sql.Append("\r\n");
                        // No where clause follows, so every tcustomer row loses all its WeChat
                        // columns and gets uploadflag 2.
                        sql.Append(string.Format("update tcustomer set wechat_url = null,wechat_appid=null,"));
                        sql.Append("wechat_mchid =null,wechat_mchkey = null,notify_url=null,");
                        sql.Append("proxy_url=null,feetype=null,ip=null,sslcert_path=null,sslcert_key=null,wechat_appsecret=null,no_upload_item=null,");
                        sql.Append("uploadflag=2");
                    }
                    else if (productType == ProductType.QianTai)
                    {
                        return true;
                    }
                    else
                    {
                        // Here only wechat_url is reset, to an empty string rather than null, and
                        // the other WeChat settings stay.
                        sql.Append(" ");
                        sql.Append(string.Format("update t_cybdefine set "));
                        sql.Append("wechat_url = '',");
                        sql.Append("update_flag =2");
                        sql.Append(" where 1=1");
                    }

                    // Uses the ExecuteNonQuery overload without a transaction. There is one
                    // statement, so there is nothing to roll back.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql.ToString(), null);

                    message = "关闭成功";

                    return true;
                }
                catch (Exception ex)
                {
                    message = ex.ToString();
                    return false;
                }
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取数据库中的分微信信息
        /// </summary>
        /// <param name="wechat"></param>
        /// <returns></returns>
        public bool GetDatabaseWechatInfo(out WechatSettingInfo wechat,ref string message)
        {
            // Assigned before the try so the out parameter is set even on failure. The catch
            // replaces it with a new empty object, so callers never receive a half-filled one.
            wechat = new WechatSettingInfo();
            try
            {
                // System options give the default URLs. A wechat_url or branch_wechat_url row in
                // the option table overrides them below.
                wechat.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("OpenTools_Wechat_Url","");
                wechat.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("OpenTools_Wechat_Branch_Url", "").Replace("{ID}","");
                
                string sql = "";
                
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                // NiuYun reads twechatoption and every other product type reads t_wechatoption,
                // the same tables SaveWechatSetting writes.
                if (productType == ProductType.NiuYun)
                {
                    sql = "select optionname,optionvalue from twechatoption";
                }
                else
                {
                    sql = "select optionname,optionvalue from t_wechatoption";
                }

                foreach (DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null).Tables[0].Rows)
                {
                    // Rows named branchwechat_ plus a key hold per-branch values.
                    // branch_wechat_url does not contain that prefix, so it falls through to the
                    // switch.
                    if (dr["optionname"].ToString().Trim().Contains("branchwechat_"))
                    {
                        if (wechat.BranchWechats == null)
                        {
                            // BranchWechats stays null when no per-branch rows exist, so callers
                            // must check it for null.
                            wechat.BranchWechats = new Dictionary<string, string>();
                        }

                        // Every occurrence of the prefix is removed, so branchwechat_005 gives the
                        // key 005. A repeated name makes Dictionary.Add throw, and the whole load
                        // then fails through the catch.
                        wechat.BranchWechats.Add(dr["optionname"].ToString().Trim().Replace("branchwechat_", ""), dr["optionvalue"].ToString().Trim());
                        continue;
                    }

                    string columnsname = dr["optionname"].ToString().Trim();

                    // Names not listed here are ignored. Each case ends with continue, which moves
                    // on to the next row.
                    switch (columnsname)
                    {
                        case "wechat_url":
                            wechat.MiddleWareUrl = dr["optionvalue"].ToString().Trim().Replace(" ", "").Replace("\r\n", "");
                            continue;
                        case "branch_wechat_url":
                            wechat.BranchMiddleWareUrl = dr["optionvalue"].ToString().Trim().Replace(" ", "").Replace("\r\n", "");
                            continue;
                        case "wechat_appid":
                            wechat.WechatAppID = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "wechat_mchid":
                            wechat.MchID = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "wechat_mchkey":
                            wechat.MchKey = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "wechat_appsecret":
                            wechat.WechatAPPSecret = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "sslcert_path":
                            wechat.SslcertPath = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "sslcert_key":
                            wechat.SslcertKey = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "notify_url":
                            wechat.NotifyUrl = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "proxy_url":
                            wechat.ProxyUrl = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "feetype":
                            wechat.FeeType = dr["optionvalue"].ToString().Trim();
                            continue;
                        case "ip":
                            // Unlike the other values, ip is not trimmed.
                            wechat.IP = dr["optionvalue"].ToString();
                            continue;
                        case "is_open_branch":
                            // Only the exact text 1 turns branch mode on. SaveWechatSetting writes
                            // either 1 or 0.
                            wechat.IsOpenBranch = dr["optionvalue"].ToString().Trim() == "1";
                            continue;
                        case "no_upload_item":
                            // True only for the text 是, the value SaveWechatSetting writes for
                            // true. 否 or any other text gives false.
                            wechat.NoUploadItem = dr["optionvalue"].ToString().Trim() == "是" ? true : false;
                            continue;
                    }
                }

                 // Stored on the instance only after every row has been read without error.
                 _Wechat = wechat;
                 return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("","获取微信支付信息出错.\r\n" + ex.ToString());

                wechat = new WechatSettingInfo();
                return false;
            }
        }

        /// <summary>
        /// 获取分店列表
        /// </summary>
        /// <param name="branchs"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetBranchList(ref List<ListSource> branchs, ref string message)
        {
            // The list is replaced on entry, so whatever the caller passed in is discarded. On
            // failure the caller keeps only the entries added before the error.
            branchs = new List<ListSource>();

            try
            {
                string sql = "";
                // Display names are built as id-name with SQL || concatenation. NiuYun and the
                // default case both read tbranch, and QianTai reads t_jg.
                switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
                {
                    case ProductType.NiuYun:
                        sql = "select branchid||'-'||branchname as name,branchid as id from tbranch";
                        break;
                    case ProductType.QianTai:
                        sql = "select jg_id||'-'||jg_mc as name,jg_id as id from t_jg"; 
                        break;
                    default:
                        sql = "select branchid||'-'||branchname as name,branchid as id from tbranch";
                        break;
                }

                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null);

                // The head-store entry with value 1 is always first in the list.
                branchs.Add(new ListSource { Name = "总店", Value = "1" });

                // With fewer than two branch rows, only the head-store entry is returned. Example:
                // one branch row gives a list of one; three rows give four entries, the head store
                // plus all three.
                if (ds.Tables[0].Rows.Count < 2)
                {
                    return true;
                }

                // Branch rows are added after the head-store entry, in the order the query returns
                // them.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    branchs.Add(new ListSource
                    {
                        Name = dr["name"].ToString().Trim(),
                        Value = dr["id"].ToString().Trim()
                    });
                }

                return true;
            }
            catch (Exception ex)
            {
                // Unlike the save methods, the error goes straight into message and is not logged.
                message = "获取店铺列表异常,具体信息:" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 保存微信支付设置
        /// </summary>
        /// <param name="wechat"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool SaveWechatSetting(WechatSettingInfo wechat, ref string message)
        {
            // Rebuilds every WeChat option row from wechat as one batch of delete-then-insert
            // pairs in a transaction. On success message gets a success text. On an error the
            // error is logged and message gets the log result.
            try
            {
                // BranchOpenWechat runs only when IsOpenBranch is true; if it fails, this method
                // returns false with that method's message. Its updates are committed before this
                // batch starts, so a later failure here does not undo them.
                if (wechat.IsOpenBranch && !BranchOpenWechat(wechat.BranchMiddleWareUrl, ref message))
                {
                    return false;
                }

                StringBuilder sql = new StringBuilder();//定义1个stringbuilder

                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                // NiuYun flags tcustomer and writes twechatoption. QianTai flags t_cybdefine and
                // t_jg and writes t_wechatoption. Any other type flags tcustomer and writes
                // t_wechatoption.
                if (productType == ProductType.NiuYun)
                {
                    sql.Append("update tcustomer set ");
                    sql.Append("uploadflag=2");
                    sql.Append(" where 1=1;");
                    // Deleting by name before inserting keeps one row per option name, so
                    // GetDatabaseWechatInfo sees a single value for each.
                    sql.Append("delete from twechatoption where optionname='wechat_url';");
                    sql.Append("\r\n");
                    // A null property passes through EscapeSql as null, and string.Format writes
                    // it as empty text, so the stored value is an empty string.
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('wechat_url','{0}');", EscapeSql(wechat.MiddleWareUrl)));
                    sql.Append("delete from twechatoption where optionname='wechat_mchid';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('wechat_mchid','{0}');", EscapeSql(wechat.MchID)));
                    sql.Append("delete from twechatoption where optionname='wechat_appid';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('wechat_appid','{0}');", EscapeSql(wechat.WechatAppID)));
                    sql.Append("delete from twechatoption where optionname='wechat_appsecret';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('wechat_appsecret','{0}');", EscapeSql(wechat.WechatAPPSecret)));
                    sql.Append("delete from twechatoption where optionname='wechat_mchkey';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('wechat_mchkey','{0}');", EscapeSql(wechat.MchKey)));
                    sql.Append("delete from twechatoption where optionname='sslcert_path';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('sslcert_path','{0}');", EscapeSql(wechat.SslcertPath)));
                    sql.Append("delete from twechatoption where optionname='sslcert_key';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('sslcert_key','{0}');", EscapeSql(wechat.SslcertKey)));
                    sql.Append("delete from twechatoption where optionname='notify_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('notify_url','{0}');", EscapeSql(wechat.NotifyUrl)));
                    sql.Append("delete from twechatoption where optionname='is_open_branch';");
                    sql.Append("\r\n");
                    // Stored as 1 or 0, the form GetDatabaseWechatInfo reads back.
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('is_open_branch','{0}');", wechat.IsOpenBranch ? 1 : 0));
                    // The old branch URL row is always removed, and a new one is written only
                    // while branch mode is on. Turning branch mode off therefore drops the stored
                    // branch URL.
                    sql.Append("delete from twechatoption where optionname='branch_wechat_url';");
                    if (wechat.IsOpenBranch)
                    {
                        sql.Append("\r\n");
                        sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('branch_wechat_url','{0}');", EscapeSql(wechat.BranchMiddleWareUrl)));
                    }
                    sql.Append("delete from twechatoption where optionname='ip';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('ip','{0}');", EscapeSql(wechat.IP)));
                    sql.Append("delete from twechatoption where optionname='proxy_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('proxy_url','{0}');", EscapeSql(wechat.ProxyUrl)));
                    sql.Append("delete from twechatoption where optionname='feetype';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('feetype','{0}');", EscapeSql(wechat.FeeType)));
                    sql.Append("delete from twechatoption where optionname='no_upload_item';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('no_upload_item','{0}');", wechat.NoUploadItem ? "是" : "否"));
                    // All per-branch rows are deleted and the dictionary is then written back, so
                    // keys missing from BranchWechats disappear from the table.
                    sql.Append("delete from twechatoption where optionname like 'branchwechat_%';");

                    if (wechat.BranchWechats != null)
                    {
                        foreach (string key in wechat.BranchWechats.Keys)
                        {
                            sql.Append("\r\n");
                            // The escaped key is concatenated into the format text, so a brace in
                            // a key makes string.Format throw and the save fails through the
                            // catch. The value goes in as a normal argument.
                            sql.Append(string.Format("insert into twechatoption(optionname,optionvalue) values('branchwechat_" + EscapeSql(key) + "','{0}');", EscapeSql(wechat.BranchWechats[key])));
                        }
                    }
                }
                else if (productType == ProductType.QianTai)
                {
                    // This product type flags both the definition row and every t_jg row before
                    // writing options.
                    sql.Append("update t_cybdefine set ");
                    sql.Append("update_flag=2");
                    sql.Append(" where 1=1;");
                    sql.Append("update t_jg set ");
                    sql.Append("update_flag=2");
                    sql.Append(" where 1=1;");
                    sql.Append("\r\n");
                    sql.Append("delete from t_wechatoption where optionname='wechat_url';");
                    sql.Append(" ");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_url','{0}');", EscapeSql(wechat.MiddleWareUrl)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_appid';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_appid','{0}');", EscapeSql(wechat.WechatAppID)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_mchid';");
                    sql.Append(" ");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_mchid','{0}');", EscapeSql(wechat.MchID)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_mchkey';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_mchkey','{0}');", EscapeSql(wechat.MchKey)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_appsecret';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_appsecret','{0}');", EscapeSql(wechat.WechatAPPSecret)));
                    sql.Append("delete from t_wechatoption where optionname='sslcert_path';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('sslcert_path','{0}');", EscapeSql(wechat.SslcertPath)));
                    sql.Append("delete from t_wechatoption where optionname='sslcert_key';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('sslcert_key','{0}');", EscapeSql(wechat.SslcertKey)));
                    sql.Append("delete from t_wechatoption where optionname='notify_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('notify_url','{0}');", EscapeSql(wechat.NotifyUrl)));
                    sql.Append("delete from t_wechatoption where optionname='is_open_branch';");
                    sql.Append(" ");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('is_open_branch','{0}');", wechat.IsOpenBranch ? 1 : 0));
                    sql.Append("delete from t_wechatoption where optionname='branch_wechat_url';");
                    if (wechat.IsOpenBranch)
                    {
                        sql.Append("\r\n");
                        sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('branch_wechat_url','{0}');", EscapeSql(wechat.BranchMiddleWareUrl)));
                    }
                    sql.Append("delete from t_wechatoption where optionname='ip';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('ip','{0}');", EscapeSql(wechat.IP)));
                    sql.Append("delete from t_wechatoption where optionname='proxy_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('proxy_url','{0}');", EscapeSql(wechat.ProxyUrl)));
                    sql.Append("delete from t_wechatoption where optionname='feetype';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('feetype','{0}');", EscapeSql(wechat.FeeType)));
                    sql.Append("delete from t_wechatoption where optionname='no_upload_item';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('no_upload_item','{0}');", wechat.NoUploadItem ? "是" : "否"));
                    sql.Append("delete from t_wechatoption where optionname like 'branchwechat_%';");

                    if (wechat.BranchWechats != null)
                    {
                        foreach (string key in wechat.BranchWechats.Keys)
                        {
                            sql.Append("\r\n");
                            sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('branchwechat_" + EscapeSql(key) + "','{0}');", EscapeSql(wechat.BranchWechats[key])));
                        }
                    }
                }
                else
                {
                    sql.Append("update tcustomer set ");
                    sql.Append("uploadflag=2");
                    sql.Append(" where 1=1;");
                    sql.Append("delete from t_wechatoption where optionname='wechat_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_url','{0}');", EscapeSql(wechat.MiddleWareUrl)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_mchid';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_mchid','{0}');", EscapeSql(wechat.MchID)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_appid';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_appid','{0}');", EscapeSql(wechat.WechatAppID)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_appsecret';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_appsecret','{0}');", EscapeSql(wechat.WechatAPPSecret)));
                    sql.Append("delete from t_wechatoption where optionname='wechat_mchkey';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('wechat_mchkey','{0}');", EscapeSql(wechat.MchKey)));
                    sql.Append("delete from t_wechatoption where optionname='sslcert_path';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('sslcert_path','{0}');", EscapeSql(wechat.SslcertPath)));
                    sql.Append("delete from t_wechatoption where optionname='sslcert_key';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('sslcert_key','{0}');", EscapeSql(wechat.SslcertKey)));
                    sql.Append("delete from t_wechatoption where optionname='notify_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('notify_url','{0}');", EscapeSql(wechat.NotifyUrl)));
                    sql.Append("delete from t_wechatoption where optionname='is_open_branch';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('is_open_branch','{0}');", wechat.IsOpenBranch ? 1 : 0));
                    sql.Append("delete from t_wechatoption where optionname='branch_wechat_url';");
                    if (wechat.IsOpenBranch)
                    {
                        sql.Append("\r\n");
                        sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('branch_wechat_url','{0}');", EscapeSql(wechat.BranchMiddleWareUrl)));
                    }
                    sql.Append("delete from t_wechatoption where optionname='ip';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('ip','{0}');", EscapeSql(wechat.IP)));
                    sql.Append("delete from t_wechatoption where optionname='proxy_url';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('proxy_url','{0}');", EscapeSql(wechat.ProxyUrl)));
                    sql.Append("delete from t_wechatoption where optionname='feetype';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('feetype','{0}');", EscapeSql(wechat.FeeType)));
                    sql.Append("delete from t_wechatoption where optionname='no_upload_item';");
                    sql.Append("\r\n");
                    sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('no_upload_item','{0}');", wechat.NoUploadItem ? "是" : "否"));
                    sql.Append("delete from t_wechatoption where optionname like 'branchwechat_%';");

                    // A null or empty dictionary leaves no per-branch rows after the delete above.
                    if (wechat.BranchWechats != null && wechat.BranchWechats.Count > 0)
                    {
                        foreach (string key in wechat.BranchWechats.Keys)
                        {
                            sql.Append("\r\n");
                            sql.Append(string.Format("insert into t_wechatoption(optionname,optionvalue) values('branchwechat_" + EscapeSql(key) + "','{0}');", EscapeSql(wechat.BranchWechats[key])));
                        }
                    }
                }
                
                // Same pattern as BranchOpenWechat: one command, commit on success, rollback and
                // rethrow on failure.
                using (IDbTransaction tran = GlobalHelper._Global.GetDBHelper().GetTransaction())
                using (tran.Connection)
                {
                    try
                    {
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(tran, sql.ToString(), null);

                        // Set before Commit. If Commit throws, the outer catch replaces it with
                        // the logged error.
                        message = "保存成功";

                        tran.Commit();
                    }
                    catch
                    {
                        try { tran.Rollback(); } catch { }
                        throw;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("", "微信支付设置异常.\r\n" + ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Doubles every single quote so a value stays inside its quoted SQL literal; for example
        /// it's becomes it''s. Null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
