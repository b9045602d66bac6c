/*
 * Reads, saves, opens and closes branch payment settings in the database, using SQL text or stored
 * procedure calls chosen by the running product type from GlobalHelper._Global._MiddleWareArgs.
 * One shared TigerPayHelper instance is reached through a static property, and Reload replaces it.
 * GetDatabaseTigerPayInfo fills a TigerPaySettingInfo from system options and a settings query. A
 * caller edits that object and passes it to SaveTigerPaySetting, which first runs
 * BranchOpenTigerPay when branch use is on and then writes the fields back. GetBranchList supplies
 * the branch choices, and SqlText escapes the string values that are quoted into the SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility;
using Product = Tiger.Utility.Product;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    /// <summary>
    /// Holds one shared instance reached through _TigerPayHelper, and that instance keeps the last
    /// settings it loaded in _TigerPay.
    /// </summary>
    class TigerPayHelper
    {
        /// <summary>
        /// Typed as object and cast back in the getter. It is created by the static initializer and
        /// swapped out by Reload.
        /// </summary>
        private static System.Object _tigerPayHelper = new TigerPayHelper();
        public static TigerPayHelper _TigerPayHelper
        {
            get
            {
                return (TigerPayHelper)_tigerPayHelper;

            }
        }
        /// <summary>
        /// Set only by a successful GetDatabaseTigerPayInfo, to the same object handed to the
        /// caller, so later edits the caller makes to that object show here too.
        /// </summary>
        private System.Object _TigerPay;

        /// <summary>
        /// Callers that already hold the old instance from _TigerPayHelper keep it. Only later
        /// reads of the property see the new instance, whose _TigerPay is unset again.
        /// </summary>
        public static void Reload()
        {
            _tigerPayHelper = new TigerPayHelper();
        }

        /// <summary>
        /// Prepares the branch side for payment use, then writes url into tigerpay_setting. For
        /// branch_lvgc it returns true without touching the database. On failure it returns false
        /// and sets message to whatever the error logger returns; on success message is left as the
        /// caller passed it.
        /// </summary>
        public bool BranchOpenTigerPay(string url, ref string message)
        {
            try
            {
                StringBuilder sql_sb = new StringBuilder();
                Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        // Jewellery branches get approval_status 0 here, and CloseTigerPay sets it
                        // back to 1.
                        sql_sb.AppendLine("update jewellery_price_setting set approval_status = 0 where seller_branchno=wt_config.branch_no;");
                        break;
                    case Product.ProductType.branch_lvgc:
                        return true;
                    default:
                        // Other products clear ball_storage and the lock fields and set
                        // ball_option to 16; CloseTigerPay later subtracts the same 16.
                        sql_sb.AppendLine("update hard_setting_base set ball_storage='',ball_lock=0,ball_unlock=0,");
                        sql_sb.AppendLine("ball_option=16 where seller_branchno=wt_config.branch_no;");
                        break;
                }

                // The url goes through SqlText so a quote inside it stays within the literal.
                // branch_openuse takes the same 16 that CloseTigerPay subtracts.
                sql_sb.AppendLineFormat("update tigerpay_setting set branch_openuse={0},ub_time='{1}'", 16, SqlText(url));
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        sql_sb.AppendLine("where 0=1");
                        break;
                    default:
                        sql_sb.AppendLine("where 0=1");
                        break;
                }

                // Both statements run in one transaction so they commit together. The using blocks
                // dispose the transaction and then its connection, so an exception before Commit
                // leaves nothing committed.
                IDbTransaction trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (trans.Connection)
                using (trans)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql_sb.ToString());
                    trans.Commit();
                }
                return true;
            }
            catch (Exception exc)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("开启总部授权费支付产生异常", "开启总部授权费支付产生异常:" + exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// Reverses BranchOpenTigerPay: approval_status goes back to 1 for jewellery, 16 is
        /// subtracted from ball_option for other products, and 16 is subtracted from
        /// branch_openuse. branch_lvgc returns true with no database work. This method runs without
        /// an explicit transaction and does not log failures; message gets the raw exception text
        /// on failure and is cleared on success.
        /// </summary>
        public bool CloseTigerPay(ref string message)
        {
            try
            {
                StringBuilder sql_sb = new StringBuilder();
                Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        sql_sb.AppendLine("update jewellery_price_setting set approval_status = 1 where seller_branchno=wt_config.branch_no;");
                        break;
                    case Product.ProductType.branch_lvgc:
                        return true;
                    default:
                        sql_sb.AppendLine("update hard_setting_base set ball_option=ball_option-16 where seller_branchno=wt_config.branch_no;");
                        break;
                }

                sql_sb.AppendLine("update tigerpay_setting set branch_openuse=branch_openuse-16");
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        sql_sb.AppendLine("where 0=1");
                        break;
                    default:
                        sql_sb.AppendLine("where 0=1");
                        break;
                }

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql_sb.ToString());

                message = "";
                return true;
            }
            catch (Exception exce)
            {
                message = exce.ToString();
                return false;
            }
        }

        /// <summary>
        /// Builds the settings in three layers. System options supply the two URLs, rows from a
        /// product-specific query then override them and fill the merchant fields, and a final
        /// scalar query supplies teltevan_mchkey. On any exception TigerPay is replaced by a fresh
        /// object, so partly read values never reach the caller, and message gets the logger's
        /// return value.
        /// </summary>
        public bool GetDatabaseTigerPayInfo(out TigerPaySettingInfo TigerPay, ref string message)
        {
            // Assigned before the try block so the out parameter is set on every path.
            TigerPay = new TigerPaySettingInfo();
            try
            {
                TigerPay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("MiddleWareUrl", "");
                // Every "hqmarket" is removed from the branch URL, so for example "x/hqmarket/y"
                // becomes "x//y".
                TigerPay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("BranchMiddleWareUrl", "").Replace("hqmarket", "");
                string agentName = "";

                Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        agentName = "GetBranchTigerPayJwlSetting";
                        break;
                    default:
                        agentName = "GetBranchTigerPayHrdSetting";
                        break;
                }
                // Only jewellery uses its own query; branch_lvgc and every other type read the
                // hardware settings query. Rows are key/value pairs, and any key not handled below
                // is ignored.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(agentName);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Any key containing "teltevan_f" is a per-branch merchant entry, with every
                    // "teltevan_f" removed to form the dictionary key. For example "teltevan_f12" becomes
                    // "12". A duplicate resulting key makes Add throw, which lands in the catch
                    // and fails the whole load.
                    if (dr["key"].ToString().Trim().Contains("teltevan_f"))
                    {
                        // The dictionary stays null when no per-branch entries exist, and all
                        // three save paths allow for that.
                        if (TigerPay.ls_branch_machs == null)
                        {
                            TigerPay.ls_branch_machs = new Dictionary<string, string>();
                        }
                        TigerPay.ls_branch_machs.Add(dr["key"].ToString().Trim().Replace("teltevan_f", ""), dr["value"].ToString().Trim());
                        continue;
                    }
                    switch (dr["key"].ToString().Trim())
                    {
                        case "middleware_url":
                            // The URL rows also lose carriage returns and line feeds, so a value
                            // stored across several lines becomes a single line.
                            TigerPay.MiddleWareUrl = dr["value"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                            break;
                        case "uburl":
                            TigerPay.BranchMiddleWareUrl = dr["value"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                            break;
                        case "fy_mchid":
                            TigerPay.fy_mchid = dr["value"].ToString().Trim();
                            break;
                        case "teltevan_mchid":
                            TigerPay.teltevan_mchid = dr["value"].ToString().Trim();
                            break;
                        case "teltevan_posid":
                            TigerPay.teltevan_posid = dr["value"].ToString().Trim();
                            break;
                        case "teltevan_branchno":
                            TigerPay.teltevan_branchno = dr["value"].ToString().Trim();
                            break;
                        case "cib_mchkey":
                            TigerPay.cib_mchkey = dr["value"].ToString().Trim();
                            break;
                        case "cib_mchid":
                            TigerPay.cib_mchid = dr["value"].ToString().Trim();
                            break;
                        case "ls_mchid":
                            TigerPay.ls_mchid = dr["value"].ToString().Trim();
                            break;
                        case "first_pay":
                            TigerPay.first_pay = dr["value"].ToString().Trim();
                            break;

                        case "openuse":
                            // IsOpenBranch is true only when the trimmed value is exactly "1";
                            // values such as "0", empty or "true" all give false.
                            TigerPay.IsOpenBranch = (dr["value"].ToString().Trim() != null && dr["value"].ToString().Trim().Equals("1")) ? true : false;
                            break;
                        case "upload_item_no":
                            // nouploaditem is true when the stored value is empty.
                            // SaveTigerPaySetting writes "" for true and "1" for false, so the
                            // flag keeps its value through a save and reload.
                            TigerPay.nouploaditem = (dr["value"].ToString().Trim() != null && dr["value"].ToString().Trim().Equals("")) ? true : false;
                            break;

                    }
                }
                // The teltevan merchant key comes from its own query, not the settings rows. With no
                // result it stays at the object's default.
                object obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar("getChaxunPass");
                if (obj != null)
                {
                    TigerPay.teltevan_mchkey = obj.ToString();
                }


                // Cached only after every earlier step has succeeded.
                this._TigerPay = TigerPay;
                return true;

            }
            catch (Exception exce)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("获取门店授权费配置参数产生异常", "获取门店授权费配置参数产生异常:" + exce.ToString());
                TigerPay = new TigerPaySettingInfo();
                return false;
            }
        }

        /// <summary>
        /// The list always starts with the entry "0", the public account mode that does not
        /// separate branches. Branch rows are added only when the query returns at least two of
        /// them: with one row the list holds just the "0" entry, and with three rows it holds four
        /// entries. On failure message gets the exception text without logging, and branchs keeps
        /// any entries added before the error.
        /// </summary>
        public bool GetBranchList(ref List<ListSource> branchs, ref string message)
        {
            // Replaced before the query runs, so the caller's existing list is never appended to.
            branchs = new List<ListSource>();
            try
            {
                string agentName = "";

                Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // All three cases pick the same query.
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        agentName = "GetBranchListNoHQ";
                        break;
                    case Product.ProductType.branch_lvgc:
                        agentName = "GetBranchListNoHQ";
                        break;
                    default:
                        agentName = "GetBranchListNoHQ";
                        break;
                }
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(agentName);
                branchs.Add(new ListSource { Name = "0", Value = "公共账户模式（不区分门店，统一商户账户）" });
                if (ds.Tables[0].Rows.Count < 2) return true;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    branchs.Add(new ListSource { Name = dr["branch_no"].ToString().Trim(), Value = dr["branch_name"].ToString().Trim() });
                }

                return true;
            }
            catch (Exception exce)
            {
                message = "获取总部授权费配置门店列表时发生异常：" + exce.ToString();
                return false;
            }
        }

        /// <summary>
        /// When IsOpenBranch is set, BranchOpenTigerPay runs first in its own transaction, and a
        /// failure there stops the save with that method's message. That step commits before the
        /// settings are written, so a later failure here does not undo it.
        /// </summary>
        public bool SaveTigerPaySetting(TigerPaySettingInfo tigerpay, ref string message)
        {
            try
            {
                if (tigerpay.IsOpenBranch)
                {
                    if (!BranchOpenTigerPay(tigerpay.BranchMiddleWareUrl, ref message))
                    {
                        return false;
                    }
                }
                StringBuilder sql_sb = new StringBuilder();
                Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Jewellery updates jewellery_price_setting columns directly, while the other
                // products call the createHardTigerPaySetting procedure with named arguments.
                // Every item ends in a comma except the last one, so any added field must follow
                // that pattern or the statement breaks.
                switch (productType)
                {
                    case Product.ProductType.branch_jewellery:
                        sql_sb.AppendLine("update jewellery_price_setting");
                        sql_sb.AppendLine("set").AppendFormat(" ls_mchid='{0}',", SqlText(tigerpay.ls_mchid));
                        sql_sb.AppendFormat(" fy_mchid='{0}',", SqlText(tigerpay.fy_mchid));
                        // Each per-branch entry uses its dictionary key, unescaped, as the column
                        // name; only the value goes through SqlText.
                        foreach (string key in (tigerpay.ls_branch_machs ?? new Dictionary<string, string>()).Keys)
                        {
                            sql_sb.AppendFormat("{0}='{1}',", key, SqlText(tigerpay.ls_branch_machs[key]));
                        }
                        sql_sb.AppendFormat(" teltevan_posid='{0}',", SqlText(tigerpay.teltevan_posid));
                        sql_sb.AppendFormat(" teltevan_mchid='{0}',", SqlText(tigerpay.teltevan_mchid));
                        sql_sb.AppendFormat(" teltevan_mchkey='{0}',", SqlText(tigerpay.teltevan_mchkey));
                        sql_sb.AppendFormat(" teltevan_branchno='{0}',", SqlText(tigerpay.teltevan_branchno));
                        sql_sb.AppendFormat(" cib_mchid='{0}',", SqlText(tigerpay.cib_mchid));
                        sql_sb.AppendFormat(" cib_mchkey='{0}',", SqlText(tigerpay.cib_mchkey));
                        // The open flag is stored as "1" or "0", which matches the "1" check in
                        // GetDatabaseTigerPayInfo.
                        sql_sb.AppendFormat(" branch_openuse='{0}',", (tigerpay.IsOpenBranch ? "1" : "0"));
                        // uburl is written only when branch use is on; otherwise this update
                        // leaves the stored value unchanged.
                        if (tigerpay.IsOpenBranch)
                        {
                            sql_sb.AppendFormat(" uburl='{0}',", SqlText(tigerpay.BranchMiddleWareUrl));
                        }
                        sql_sb.AppendFormat(" middleware_url='{0}',", SqlText(tigerpay.MiddleWareUrl));
                        sql_sb.AppendFormat(" upload_item_no='{0}',", (tigerpay.nouploaditem == true) ? "" : "1");
                        sql_sb.AppendFormat(" first_pay='{0}'", SqlText(tigerpay.first_pay));
                        sql_sb.AppendLine("where seller_branchno=wt_config.branch_no");
                        break;
                    case Product.ProductType.branch_lvgc:
                        sql_sb.Append("/*branch_lvgc*/");
                        sql_sb.Append("\r\n");
                        sql_sb.AppendLine("createHardTigerPaySetting").AppendFormat(" @fy_mchid='{0}',", SqlText(tigerpay.fy_mchid));
                        sql_sb.AppendFormat(" @ls_mchid='{0}',", SqlText(tigerpay.ls_mchid));
                        foreach (string key in (tigerpay.ls_branch_machs ?? new Dictionary<string, string>()).Keys)
                        {
                            sql_sb.AppendFormat("@{0}='{1}',", key, SqlText(tigerpay.ls_branch_machs[key]));
                        }
                        sql_sb.AppendFormat(" @teltevan_posid='{0}',", SqlText(tigerpay.teltevan_posid));
                        sql_sb.AppendFormat(" @teltevan_mchid='{0}',", SqlText(tigerpay.teltevan_mchid));
                        sql_sb.AppendFormat(" @teltevan_mchkey='{0}',", SqlText(tigerpay.teltevan_mchkey));
                        sql_sb.AppendFormat(" @teltevan_branchno='{0}',", SqlText(tigerpay.teltevan_branchno));
                        sql_sb.AppendFormat(" @cib_mchid='{0}',", SqlText(tigerpay.cib_mchid));
                        sql_sb.AppendFormat(" @cib_mchkey='{0}',", SqlText(tigerpay.cib_mchkey));
                        sql_sb.AppendFormat(" @branch_openuse='{0}',", (tigerpay.IsOpenBranch ? "1" : "0"));
                        if (tigerpay.IsOpenBranch)
                        {
                            sql_sb.AppendFormat(" @uburl='{0}',", SqlText(tigerpay.BranchMiddleWareUrl));
                        }
                        sql_sb.AppendFormat(" @tim_wt='{0}',", SqlText(tigerpay.first_pay));
                        sql_sb.AppendFormat(" @middleware_url='{0}',", SqlText(tigerpay.MiddleWareUrl));
                        sql_sb.AppendFormat(" @upload_item_no='{0}'", (tigerpay.nouploaditem == true) ? "" : "1");
                        break;
                    default:
                        sql_sb.AppendLine("createHardTigerPaySetting").AppendFormat(" @fy_mchid='{0}',", SqlText(tigerpay.fy_mchid));
                        sql_sb.AppendFormat(" @ls_mchid='{0}',", SqlText(tigerpay.ls_mchid));
                        if (tigerpay.ls_branch_machs != null && tigerpay.ls_branch_machs.Count > 0)
                        {
                            foreach (string key in tigerpay.ls_branch_machs.Keys)
                            {
                                sql_sb.AppendFormat("@{0}='{1}',", key, SqlText(tigerpay.ls_branch_machs[key]));
                            }
                        }
                        sql_sb.AppendFormat(" @teltevan_posid='{0}',", SqlText(tigerpay.teltevan_posid));
                        sql_sb.AppendFormat(" @teltevan_mchid='{0}',", SqlText(tigerpay.teltevan_mchid));
                        sql_sb.AppendFormat(" @teltevan_mchkey='{0}',", SqlText(tigerpay.teltevan_mchkey));
                        sql_sb.AppendFormat(" @teltevan_branchno='{0}',", SqlText(tigerpay.teltevan_branchno));
                        sql_sb.AppendFormat(" @cib_mchid='{0}',", SqlText(tigerpay.cib_mchid));
                        sql_sb.AppendFormat(" @cib_mchkey='{0}',", SqlText(tigerpay.cib_mchkey));
                        sql_sb.AppendFormat(" @branch_openuse='{0}',", (tigerpay.IsOpenBranch ? "1" : "0"));
                        if (tigerpay.IsOpenBranch)
                        {
                            sql_sb.AppendFormat(" @uburl='{0}',", SqlText(tigerpay.BranchMiddleWareUrl));
                        }
                        // first_pay is passed to the procedure under the name @tim_wt.
                        sql_sb.AppendFormat(" @tim_wt='{0}',", SqlText(tigerpay.first_pay));
                        sql_sb.AppendFormat(" @middleware_url='{0}',", SqlText(tigerpay.MiddleWareUrl));
                        sql_sb.AppendFormat(" @upload_item_no='{0}'", (tigerpay.nouploaditem == true) ? "" : "1");
                        break;
                }

                IDbTransaction trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (trans.Connection)
                using (trans)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql_sb.ToString());
                    // message is set before Commit runs. If Commit throws, the catch block
                    // replaces it with the logged error text.
                    message = "保存成功";
                    trans.Commit();
                }

                return true;
            }
            catch (Exception exce)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("保存授权费设置时", "保存授权费设置时发生异常：" + exce.ToString());
                return false;
            }
        }

        /// <summary>
        /// Doubles every single quote so the value fits inside a '...' SQL literal, for example a'b
        /// becomes a''b. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
