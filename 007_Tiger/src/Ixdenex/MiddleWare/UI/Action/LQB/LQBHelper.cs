/*
 * Reads, saves and removes the LQB settings, which are spread over t_syoption, t_opentool,
 * t_lqb_setting and t_lqb_settingquery. One shared instance sits in a static field; _LqbHelper
 * reads it and Reload replaces it. SaveLQBSetting rewrites the option rows and the request
 * templates in one transaction. When the branch terminal is enabled, it then passes its statement
 * list to BranchOpenLQB, which replays it in a second transaction with the branch URL and the
 * first branch number added. GetDatabaseLQBInfo reads stored values back into an LQBSettingInfo,
 * and CloseLQB deletes option or open-tool rows depending on product type. Each bool-returning
 * method catches exceptions and reports them through a false return and the ref message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility;
using Tiger.Utility.DbAccess;

namespace Tiger.MiddleWare.UI.Action.LQB {
    internal class LQBHelper {
        /// <summary>
        /// Typed as object and cast back in _LqbHelper; both assignments in this class store a new
        /// LQBHelper, so the cast does not yield null.
        /// </summary>
        private static object _lqbHelper = new LQBHelper();
        private object _Lqb;
        public LQBHelper() {; }

        /// <summary>
        /// Swaps in a fresh instance; code that already holds the previous reference keeps using
        /// that old object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static  void Reload()
        {
            _lqbHelper = new LQBHelper();
        }
public static LQBHelper _LqbHelper {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get
            {
                return _lqbHelper as LQBHelper;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the built SQL,
        /// e.g. a'b becomes a''b; null stays null, and string.Format then writes it as an empty
        /// string.
        /// </summary>
        private static string SqlText(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Appends two updates to the caller's list, so that list grows by two entries on every
        /// call, then runs every statement in one transaction that is committed only after all have
        /// succeeded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool BranchOpenLQB(List<string> sqls, string url, ref string message) {
            try {
                var productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                sqls.Add(string.Format("update t_lqb_setting set middlewareUrl='{0}'", SqlText(url)));
                // Takes whichever branch row the query returns first; when the scalar comes back
                // null, BranchNo is set to an empty string.
                object branchNo = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select branchno from t_branch limit 1", new IDbDataParameter[0]);
                var defaultBranchNo = branchNo == null ? "" : branchNo.ToString();
                sqls.Add(string.Format("update t_lqb_setting set BranchNo='{0}'", SqlText(defaultBranchNo)));
                var transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                // If a statement throws, the transaction is disposed without Commit and none of
                // the batch is kept; the outer using then disposes the connection the transaction
                // was opened on.
                using (transaction.Connection)
                using (transaction) {
                    foreach (var sql in sqls) {
                        // Each statement is sent with a leading assignment of 3 to @currid. Every
                        // lowercase "middlewareurl" in it, including inside string literals,
                        // becomes "@middlewareurl". The replace is case-sensitive, so the column
                        // name middlewareUrl in the first update is left as it is.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, string.Format("set @currid:=" + 3 + ";{0}", sql.Replace("middlewareurl", "@middlewareurl")), null);
                    }
                    transaction.Commit();
                }
                return true;
            } catch (Exception ex) {
                // The message gets a fixed prefix plus the full exception text, and the method
                // returns false instead of throwing.
                message = "下级终端设置失败:" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Picks one delete by product type and runs it on its own, outside any transaction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public  bool CloseLQB(ref string message) {
            try {
                StringBuilder sb = new StringBuilder();
                switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType) {
                    case Tiger.Utility.Product.ProductType.主品牌:
                        sb.Append("delete from t_opentool where opencode=2005");
                        break;
                    case Tiger.Utility.Product.ProductType.B站HG易售宝捷讯版:
                        // For this product type it returns success without touching the database
                        // and without setting message.
                        return true;
                    default:
                        sb.Append("delete from t_syoption where optioncode='LQBSetting'");
                        break;
                }
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sb.ToString(), null);
                message = "零钱宝已关闭！";
                return true;
            } catch (Exception ex) {
                message = ex.ToString();
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public  bool GetDatabaseLQBInfo(out LQBSettingInfo lqb, ref string message) {
            // lqb is created before the try, so the caller gets an object even on failure, holding
            // whatever fields were filled before the exception.
            lqb = new LQBSettingInfo();
            try {
                lqb.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("LQBMiddleWareUrl", "");
                // The two sys options give starting URLs; MiddleWareUrl or BranchMiddleWareUrl
                // rows in t_lqb_setting, read below, overwrite them.
                lqb.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("LQBBranchMiddleWareUrl", "").Replace("middlewareurl", "");
                string sql = "";
                var productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                sql = "select * from t_lqb_setting";
                // t_lqb_setting is read as entity/value rows: the trimmed entity picks the field
                // and value holds its text. Unknown entities are skipped, and for a repeated
                // entity the last row read wins.
                var reader = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null).Tables[0];
                foreach (DataRow dr in reader.Rows) {
                    string entity = dr["entity"].ToString().Trim();
                    switch (entity) {
                        case "LessAmount"://1剔除剩余找零
                            // decimal.Parse throws on an empty or non-numeric value, which leaves
                            // the loop for the catch, so later rows are not read.
                            lqb.LessAmount = decimal.Parse(dr["value"].ToString());
                            break;
                        case "InitAmount"://2初始备用金
                            lqb.InitAmount = decimal.Parse(dr["value"].ToString());
                            break;
                        case "PayMode"://3启用翻牌
                            // Flags are true only for exactly "1" after trimming; "true", "01" or
                            // an empty value give false.
                            lqb.PayMode = dr["value"].ToString().Trim() == "1";
                            break;
                        case "MaxPayAmount"://4最大领取
                            lqb.MaxPayAmount = decimal.Parse(dr["value"].ToString());
                            break;
                        case "StartRewardAmount"://5奖励门槛
                            lqb.StartRewardAmount = decimal.Parse(dr["value"].ToString().Trim());
                            break;
                        case "AllowRewardAmount"://6允许领取最大
                            lqb.AllowRewardAmount = decimal.Parse(dr["value"].ToString().Trim());
                            break;
                        case "AllowRepeatReward"://7重复获取奖励
                            lqb.AllowRepeatReward = dr["value"].ToString().Trim() == "1";
                            break;
                        case "IsOpenBranch"://8是否开启下级终端
                            lqb.IsOpenBranch = dr["value"].ToString().Trim() == "1";
                            break;
                        case "BranchMiddleWareUrl":
                            // Removes the placeholder text wherever it occurs, e.g. a stored
                            // "x/middlewareurl" becomes "x/".
                            lqb.BranchMiddleWareUrl = dr["value"].ToString().Trim().Replace("middlewareurl", "");
                            break;
                        case "MiddleWareUrl":
                            lqb.MiddleWareUrl = dr["value"].ToString().Trim().Replace("middlewareurl", "");
                            break;
                        default:
                            break;
                    }
                }
                return true;
            } catch (Exception ex) {
                // The return value of WriterErrorLogToDataBase becomes the message shown to the
                // caller.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("抓取零钱宝配置失败", "\r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds two groups of SQL. sb holds deletes and option inserts sent as one batch, and
        /// sqls holds setting updates and template inserts run one by one. Both groups run in one
        /// transaction, followed by the optional branch step.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public  bool SaveLQBSetting(LQBSettingInfo lqb, ref string message) {
            try {
                List<string> sqls = new List<string>();
                StringBuilder sb = new StringBuilder();
                // The batch first removes the earlier LQBSetting options, the 2005 open-tool row
                // and every template, so a save replaces the set rather than adding to it.
                sb.Append("delete from t_syoption where optioncode='LQBSetting';");
                sb.Append("delete from t_opentool where opencode=2005;");
                sb.Append("delete from t_lqb_settingquery;");
                // The open-tool id is taken from t_syoption, not t_opentool, and is read before
                // any option is inserted, so it matches the id the url option gets next.
                sb.Append("insert into t_opentool select MAX(optionid)+1,'零钱包','中间件','2005','零钱包','','' from t_syoption;");
                // Each option insert reads max(optionid) when it runs, so ids step from the row
                // added just before. With a prior max of 100, the url gets 101, IsOpenBranch 109,
                // the branch url 119 when present, and the three fixed options 131, 143 and 155;
                // without the branch url they get 121, 133 and 145.
                sb.Append(string.Format("insert into t_syoption select max(optionid)+1,'LQBMiddleWareUrl','零钱包|主机网络地址','{0}' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;", SqlText(lqb.MiddleWareUrl)));

                var productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // These updates go into sqls rather than sb, so they are replayed by
                // BranchOpenLQB; amounts are written unquoted as string.Format renders them, and
                // flags as 1 or 0.
                sqls.Add(string.Format("update t_lqb_setting set LessAmount={0}", lqb.LessAmount));
                sqls.Add(string.Format("update t_lqb_setting set InitAmount={0}", lqb.InitAmount));
                sqls.Add(string.Format("update t_lqb_setting set PayMode={0}", lqb.PayMode ? "1" : "0"));
                sqls.Add(string.Format("update t_lqb_setting set MaxPayAmount={0}", lqb.MaxPayAmount));
                sqls.Add(string.Format("update t_lqb_setting set StartRewardAmount={0}", lqb.StartRewardAmount));
                sqls.Add(string.Format("update t_lqb_setting set AllowRewardAmount={0}", lqb.AllowRewardAmount));
                // optionvalue holds '1' or '0' here; this row is written whether or not the branch
                // terminal is enabled.
                sb.Append(string.Format("insert into t_syoption select max(optionid)+8,'IsOpenBranch','零钱包|是否开下级终端','{0}' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;", lqb.IsOpenBranch ? 1 : 0));
                if (lqb.IsOpenBranch) {
                    sb.Append(string.Format("insert into t_syoption select max(optionid)+10,'LQBBranchMiddleWareUrl','零钱包|下级终端地址','{0}' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;", SqlText(lqb.BranchMiddleWareUrl)));
                }
                sqls.Add(string.Format("update t_lqb_setting set AllowRepeatReward={0}", lqb.AllowRepeatReward ? 1 : 0));
                // These three options are written with fixed values on every save: 15, 3 and an
                // empty string.
                sb.Append("insert into t_syoption select max(optionid)+12,'LQBRewardSaveDay','零钱包|轿箱保留天数','15' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;");
                sb.Append("insert into t_syoption select max(optionid)+12,'OpenToolCloseTimes','中间件|零钱包当天关闭次数','3' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;");
                sb.Append("insert into t_syoption select max(optionid)+12,'OpenToolCloseDate','中间件|零钱包当天关闭次数日期','' as optionvalue,'',1,'零钱包','LQBSetting' from t_syoption;");
                // The listed product types store endpoint paths with gather or query suffixes
                // after the placeholder, while every other type stores the bare placeholder; the
                // last two values of each row are the same in both lists.
                switch (productType) {
                    case Tiger.Utility.Product.ProductType.自有快销系统:
                    case Tiger.Utility.Product.ProductType.优加成卜珂烟酒:
                    case Tiger.Utility.Product.ProductType.优加成烟酒:
                    case Tiger.Utility.Product.ProductType.芹菜烟酒:
                    case Tiger.Utility.Product.ProductType.B站HG商超全能版:
                        // Each template insert takes max(settingId)+1 at execution time, so they
                        // must run one by one, in order; the earlier rows are deleted at the
                        // start of the batch, so repeated saves replace the set.
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'加钱','<gather><gatherBranchNo>branchno</gatherBranchNo><gatherCusName></gatherCusName><callbackUrl>middlewareurl</callbackUrl><gatherSaleNo>saleno</gatherSaleNo><channel>端口</channel><gatherOutTradeNo>校验码</gatherOutTradeNo><gatherMoney>金额</gatherMoney><gatherType>1</gatherType><sign></sign></gather>','middlewareurl/gather/2',1,1 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'付钱','<gather><gatherBranchNo>branchno</gatherBranchNo><gatherCusName></gatherCusName><callbackUrl>middlewareurl</callbackUrl><gatherSaleNo>saleno</gatherSaleNo><channel>端口</channel><gatherOutTradeNo>校验码</gatherOutTradeNo><gatherMoney>金额</gatherMoney><gatherType>2</gatherType><sign></sign></gather>','middlewareurl/gather/2',1,0 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'状态查询','<gatherQuery><gatherCode>校验码</gatherCode></gatherQuery>','middlewareurl/query/0',1,7 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'汇总查询','<gatherQuery><branchNo>branchno</branchNo><saleNo>saleno</saleNo><channel>端口</channel><beginTime>开始时间</beginTime><endTime>结束时间</endTime></gatherQuery>','middlewareurl/query/3',1,3 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'明细查询','<gatherDetail><branchNo>branchno</branchNo><saleNo>saleno</saleNo><channel>端口</channel><gatherType>1</gatherType><beginTime>开始时间</beginTime><endTime>结束时间</endTime></gatherDetail>','middlewareurl/query/4',1,4 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'上级对账','<gatherParentReconciliation><beginTime></beginTime><endTime></endTime><branchNo>branchno</branchNo><passWord>PASSWORD</passWord><timeStamp>时间戳</timeStamp><gatherMoney></gatherMoney></gatherParentReconciliation>','middlewareurl/query/8',1,8 from t_lqb_settingquery");
                        break;
                    default:
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'加钱','<gather><gatherBranchNo>branchno</gatherBranchNo><gatherCusName></gatherCusName><callbackUrl>middlewareurl</callbackUrl><gatherSaleNo>saleno</gatherSaleNo><channel>端口</channel><gatherOutTradeNo>校验码</gatherOutTradeNo><gatherMoney>金额</gatherMoney><gatherType>1</gatherType><sign></sign></gather>','middlewareurl',1,1 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'付钱','<gather><gatherBranchNo>branchno</gatherBranchNo><gatherCusName></gatherCusName><callbackUrl>middlewareurl</callbackUrl><gatherSaleNo>saleno</gatherSaleNo><channel>端口</channel><gatherOutTradeNo>校验码</gatherOutTradeNo><gatherMoney>金额</gatherMoney><gatherType>2</gatherType><sign></sign></gather>','middlewareurl',1,0 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'状态查询','<gatherQuery><gatherCode>校验码</gatherCode></gatherQuery>','middlewareurl',1,7 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'汇总查询','<gatherQuery><branchNo>branchno</branchNo><saleNo>saleno</saleNo><channel>端口</channel><beginTime>开始时间</beginTime><endTime>结束时间</endTime></gatherQuery>','middlewareurl',1,3 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'明细查询','<gatherDetail><branchNo>branchno</branchNo><saleNo>saleno</saleNo><channel>端口</channel><gatherType>1</gatherType><beginTime>开始时间</beginTime><endTime>结束时间</endTime></gatherDetail>','middlewareurl',1,4 from t_lqb_settingquery");
                        sqls.Add("insert into t_lqb_settingquery select max(settingId)+1,'上级对账','<gatherParentReconciliation><beginTime></beginTime><endTime></endTime><branchNo>branchno</branchNo><passWord>PASSWORD</passWord><timeStamp>时间戳</timeStamp><gatherMoney></gatherMoney></gatherParentReconciliation>','middlewareurl',1,8 from t_lqb_settingquery");
                        break;
                }
                // The sb batch runs first so its deletes clear the templates before the inserts in
                // sqls compute max(settingId).
                var transaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (transaction.Connection)
                using (transaction) {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, sb.ToString(), null);
                    foreach (var sql in sqls) {
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(transaction, sql, null);
                    }
                    // message is set before Commit; if Commit throws, the catch overwrites it with
                    // the logged error.
                    message = "零钱宝配置存储成功！";
                    transaction.Commit();
                }
                if (lqb.IsOpenBranch) {
                    // This reuses the same list, so the t_lqb_setting updates and template inserts
                    // run a second time, now with the url substitution applied; the templates
                    // written above are deleted first in that batch, so each is stored once.
                    sqls.Insert(0, "delete from t_lqb_settingquery");
                    // The first transaction is already committed, so a failure here returns false
                    // with BranchOpenLQB's message while the saved options and templates stay. On
                    // success, message keeps the save text, since BranchOpenLQB writes it only on
                    // failure.
                    if (!BranchOpenLQB(sqls, lqb.BranchMiddleWareUrl, ref message)) {
                        return false;
                    }
                }
                return true;

            } catch (Exception ex) {
                // The same log call and title as in GetDatabaseLQBInfo; its return value becomes
                // the message.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("抓取零钱宝配置失败", "\r\n" + ex.ToString());
                return false;
            }
        }
    }
}
