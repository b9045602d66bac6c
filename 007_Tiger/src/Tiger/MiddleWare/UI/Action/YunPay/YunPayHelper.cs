/*
 * Stores mobile-payment settings as OPTIONTYPE/OPTIONVALUE rows in a system-option table and moves
 * them to and from a YunPaySettingInfo object. The table is BASE_SYSOPTION for the 剥皮堂 product and
 * SYSOPTION otherwise. Callers reach one shared instance through _YunPayHelper. Loading builds an
 * IN-list query and maps each returned row onto a settings field. Saving concatenates one UPDATE
 * per setting into a single batch run in a transaction, and when the branch flag is set it first
 * runs the enable routine, which commits its own batch. The public bool methods catch every
 * exception and report through the result plus a ref message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.UI.Action;
using Tiger.Utility;
using Tiger.Utility.DbAccess;
using Tiger.Utility.Product;
using System.Data;
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI.Action.YunPay
{
    /// <summary>
    /// Holds one shared instance whose only instance state is the _YunPay cache.
    /// </summary>
    internal class YunPayHelper
    {
        //饿汉式单例模式（必须）
        static YunPayHelper()
        {
        }
        /// <summary>
        /// Replaces the shared instance with a fresh one, which drops the settings cached in
        /// _YunPay. References already taken through _YunPayHelper keep the old instance.
        /// </summary>
        public static void Reload()
        {
            _yunPayHelper = new YunPayHelper();
        }
        /// <summary>
        /// Typed as object, so the getter casts on every read. Both assignments store a new
        /// YunPayHelper, so the cast holds.
        /// </summary>
        static object _yunPayHelper = new YunPayHelper();
        public static YunPayHelper _YunPayHelper
        {
            get
            {
                return (YunPayHelper)_yunPayHelper;
            }
        }

        /// <summary>
        /// Holds the last settings object that GetDatabaseYunPayInfo loaded without error. It is
        /// set only there and is left unchanged when a later load fails.
        /// </summary>
        private object _YunPay;

        /// <summary>
        /// Doubles each single quote so a value fits inside a '...' SQL literal; for example, it's
        /// becomes it''s. A null comes back as null, and string concatenation then turns it into
        /// the empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region 打开移动支付
        /// <summary>
        /// 打开移动支付
        /// </summary>
        /// <param name="url">移动支付服务链接</param>
        /// <param name="message">执行情况</param>
        /// <returns></returns>
        public bool BranchOpenYunPay(string url, ref string message)
        {
            // Sets the branch middleware flag and stores url as the middleware server URL for
            // option group 17, sending both statements in one batch under one transaction.
            try
            {
                StringBuilder strSql = new StringBuilder();
                IDbTransaction trans = null;
                ProductType enumProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                #region 启用标识
                // The table depends on the product: BASE_SYSOPTION for 剥皮堂 and SYSOPTION for the
                // rest. 宠物医院 returns true at once with no database write and message unchanged.
                if (enumProduct == ProductType.剥皮堂)
                {
                    strSql.Append("UPDATE BASE_SYSOPTION");
                }
                else if (enumProduct == ProductType.宠物医院)
                {
                    return true;
                }
                else
                {
                    strSql.Append("UPDATE SYSOPTION");
                }
                strSql.Append(" SET OPTIONVALUE = 'True'");
                // The number 17 is concatenated into the text, giving SYSGROUP = '17'.
                strSql.Append(" WHERE SYSGROUP = '" + 17 + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMidOption + @"'");
                #endregion
                #region 配置中间件移动支付服务链接
                // The second statement repeats the table choice; 宠物医院 has already returned above
                // and never reaches this point.
                if (enumProduct == ProductType.剥皮堂)
                {
                    strSql.Append("UPDATE BASE_SYSOPTION");
                }
                else
                {
                    strSql.Append("UPDATE SYSOPTION");
                }

                // url is quote-escaped, and a null url is written as an empty value.
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(url) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + 17 + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerMidServerUrl + @"'");
                #endregion
                // The using blocks dispose the transaction first and then its connection, on
                // success or on an exception.
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (trans.Connection)
                using (trans)
                {
                    // Both UPDATE statements go to the database as one command text on this
                    // transaction.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, strSql.ToString(), null);
                    // Commit is reached only if the batch ran without throwing; an exception skips
                    // it and goes to the catch.
                    trans.Commit();
                }

                return true;
            }
            catch (Exception ex)
            {
                // The error is written through WriterErrorLogToDataBase, and that call's return
                // value, not the raw exception text, becomes message.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("打开银联支付服务失败！", "打开银联支付服务失败！\r\n\r\n" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region 关闭移动支付
        /// <summary>
        /// 关闭银联支付
        /// </summary>
        /// <param name="message">错误，警告信息</param>
        /// <returns></returns>
        public bool CloseYunPay(ref string message)
        {
            // Clears the flag by writing 'False' for option group 17 and leaves the stored server
            // URL as it is. Unlike the enable path, it runs its single statement without a
            // transaction. For 宠物医院 it returns true with message untouched.
            try
            {
                StringBuilder strSql = new StringBuilder();
                ProductType enumProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                #region 判断品牌
                if (enumProduct == ProductType.剥皮堂)
                {
                    strSql.Append("UPDATE BASE_SYSOPTION");
                }
                else if (enumProduct == ProductType.宠物医院)
                {
                    return true;
                }
                else
                {
                    strSql.Append("UPDATE SYSOPTION");
                }
                strSql.Append(" SET OPTIONVALUE = 'False'");
                strSql.Append(" WHERE SYSGROUP = '" + 17 + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMidOption + @"'");
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(strSql.ToString(), null);
                #endregion

                // The success text is set only on the path that actually ran the update.
                message = "关闭银联支付成功！";
                return true;
            }
            catch (Exception ex)
            {
                // Here the full exception text goes straight into message, without the database
                // error log used elsewhere in this class.
                message = ex.ToString();
                return false;
            }
        }
        #endregion

        #region 获取银联支付信息
        /// <summary>
        /// 获取银联支付信息
        /// </summary>
        /// <param name="YunPay">银联信息</param>
        /// <param name="message">错误信息</param>
        public bool GetDatabaseYunPayInfo(out YunPaySettingInfo YunPay, ref string message)
        {
            // The out parameter is assigned before the try so it is set on every path, and the
            // catch replaces it with a fresh empty object.
            YunPay = new YunPaySettingInfo();

            try
            {
                // Pre-fills both URLs from GetSysOptionValue with "" as the default, so they keep
                // a value when the query returns no row for them. A matching row below overwrites
                // them. Only the branch URL has SerPay stripped at this stage.
                YunPay.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(MiddleWareMessage.SerMidServerUrl, "");
                YunPay.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(MiddleWareMessage.SerSubMidServerUrl, "").Replace(MiddleWareMessage.SerPay, "");
                string strSql = "";
                ProductType enumProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                #region 判断品牌
                if (enumProduct == ProductType.剥皮堂)
                {
                    // The query filters by OPTIONTYPE only, not by SYSGROUP, so a matching row
                    // from any group is read.
                    strSql = "SELECT SYSGROUP,OPTIONTYPE,OPTIONVALUE FROM BASE_SYSOPTION WHERE OPTIONTYPE in (";
                }
                else
                {
                    strSql = "SELECT SYSGROUP,OPTIONTYPE,OPTIONVALUE FROM SYSOPTION WHERE OPTIONTYPE in (";
                }
                #endregion

                #region 添加参数
                // The IN list names exactly the fourteen option types the switch below handles.
                // Each constant is quoted directly without escaping.
                strSql += "'" + MiddleWareMessage.SerMidServerUrl + "',";
                strSql += "'" + MiddleWareMessage.SerSubMidServerUrl + "',";
                strSql += "'" + MiddleWareMessage.SerAccessType + "',";
                strSql += "'" + MiddleWareMessage.SerAccInsCode + "',";
                strSql += "'" + MiddleWareMessage.SerMerCatCode + "',";
                strSql += "'" + MiddleWareMessage.SerMerId + "',";
                strSql += "'" + MiddleWareMessage.SerMerName + "',";
                strSql += "'" + MiddleWareMessage.SerSignCertPath + "',";
                strSql += "'" + MiddleWareMessage.SerSignCertPwd + "',";
                strSql += "'" + MiddleWareMessage.SerSubMerId + "',";
                strSql += "'" + MiddleWareMessage.SerSubMerName + "',";
                strSql += "'" + MiddleWareMessage.SerSubMerAbbr + "',";
                strSql += "'" + MiddleWareMessage.SerSubMidOption + "',";
                strSql += "'" + MiddleWareMessage.SerYunPayUrl + "')";
                #endregion
                // Only the first table of the returned DataSet is read.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(strSql, null);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The option type is trimmed before matching, and the case labels are
                    // compile-time constants. If two rows share a type, the later row in result
                    // order overwrites the earlier one.
                    switch (row["OPTIONTYPE"].ToString().Trim())
                    {
                        case MiddleWareMessage.SerMidServerUrl:
                            // Replace removes every occurrence of SerPay anywhere in the text, not
                            // only a trailing one. For example, base+SerPay becomes base.
                            YunPay.MiddleWareUrl = row["OPTIONVALUE"].ToString().Trim().Replace(MiddleWareMessage.SerPay, "");
                            break;
                        case MiddleWareMessage.SerSubMidServerUrl:
                            YunPay.BranchMiddleWareUrl = row["OPTIONVALUE"].ToString().Trim().Replace(MiddleWareMessage.SerPay, "");
                            break;
                        case MiddleWareMessage.SerAccessType:
                            YunPay.AccessType = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerAccInsCode:
                            YunPay.AccInsCode = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerMerCatCode:
                            YunPay.MerCatCode = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerMerId:
                            YunPay.MerId = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerMerName:
                            YunPay.MerName = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSignCertPath:
                            YunPay.SignCertPath = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSignCertPwd:
                            YunPay.SignCertPwd = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSubMerId:
                            YunPay.SubMerId = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSubMerName:
                            YunPay.SubMerName = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSubMerAbbr:
                            YunPay.SubMerAbbr = row["OPTIONVALUE"].ToString().Trim();
                            break;
                        case MiddleWareMessage.SerSubMidOption:
                            // Only the exact text 1, after trimming, gives true; any other value,
                            // including an empty one, gives false.
                            YunPay.IsOpenBranch = row["OPTIONVALUE"].ToString().Trim() == "1";
                            break;
                        case MiddleWareMessage.SerYunPayUrl:
                            // YunPayUrl has the SerPay suffix that SaveYunPaySetting appends
                            // removed, so it comes back as the base address.
                            YunPay.YunPayUrl = row["OPTIONVALUE"].ToString().Trim().Replace(MiddleWareMessage.SerPay, "");
                            break;
                        default:
                            break;
                    }
                }
                // The object is cached only after every row has been mapped without an exception.
                _YunPay = YunPay;
                return true;
            }
            catch (Exception ex)
            {
                // On failure the error is logged, and the caller receives an empty settings object
                // along with the logged message.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("刷新加载银联配置信息失败！", "刷新加载银联配置信息获取失败！\r\n\r\n" + ex.ToString());
                YunPay = new YunPaySettingInfo();
                return false;
            }
        }
        #endregion

        #region  获取营业点列表
        /// <summary>
        /// 获取营业点列表
        /// </summary>
        /// <param name="branchs">营业点列表</param>
        /// <param name="message">异常消息</param>
        /// <returns></returns>
        public bool GetBranchList(ref List<ListSource> branchs, ref string message)
        {
            // The caller's list is replaced at the start. After an exception, it holds whatever
            // rows were added before the failure, possibly none.
            branchs = new List<ListSource>();

            try
            {
                string strSql = "";
                ProductType enumProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                #region 判断品牌
                // Only 宠物医院 reads T_BASE_BRANCH; 剥皮堂 and every other product read BASE_BRANCH.
                switch (enumProduct)
                {
                    case ProductType.剥皮堂:
                        strSql = "SELECT BRANCHNO,BRANCHNAME FROM BASE_BRANCH";
                        break;
                    case ProductType.宠物医院:
                        strSql = "SELECT BRANCHNO,BRANCHNAME FROM T_BASE_BRANCH";
                        break;
                    default:
                        strSql = "SELECT BRANCHNO,BRANCHNAME FROM BASE_BRANCH";
                        break;
                }
                #endregion

                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(strSql, null);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each row becomes Value = branch number and Name = branch name, both trimmed.
                    // With no ORDER BY, the list keeps the order the database returns.
                    branchs.Add(new ListSource { Value = row["BRANCHNO"].ToString().Trim(), Name = row["BRANCHNAME"].ToString().Trim() });
                }
                return true;
            }
            catch (Exception ex)
            {
                // This failure text is returned without going through the database error log.
                message = "刷新加载联锁门店列表获取失败！\r\n\r\n" + ex.ToString();
                return false;
            }
        }
        #endregion

        #region 保存银联配置
        /// <summary>
        /// 保存银联配置
        /// </summary>
        /// <param name="tigerpay">银联信息</param>
        /// <param name="message">异常警告信息</param>
        public bool SaveYunPaySetting(YunPaySettingInfo tigerpay, ref string message)
        {

            // When IsOpenBranch is set, BranchOpenYunPay runs first with BranchMiddleWareUrl and
            // commits in its own transaction. That step stays applied even if the batch below
            // fails. If it fails, the save stops and passes back its message.
            try
            {
                #region 打开移动支付
                if (tigerpay.IsOpenBranch)
                {
                    if (!BranchOpenYunPay(tigerpay.BranchMiddleWareUrl, ref message))
                    {
                        return false;
                    }
                }
                #endregion

                StringBuilder strSql = new StringBuilder();
                IDbTransaction trans = null;
                ProductType enumProduct = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;

                #region 判断品牌
                // Defaults to SYSOPTION, so 宠物医院 writes here too, unlike the enable and close
                // paths, which skip it.
                string strTable = "SYSOPTION";
                if (enumProduct == ProductType.剥皮堂)
                {
                    strTable = "BASE_SYSOPTION";
                }
                strSql.Append("UPDATE " + strTable);
                #endregion

                #region 参数赋值
                // Each later statement starts with a space, so adjacent UPDATEs stay separated in
                // the batch. All of them target SerSysOptionGroup.
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.MiddleWareUrl) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerMidServerUrl + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.AccessType) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerAccessType + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.AccInsCode) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerAccInsCode + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.MerCatCode) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerMerCatCode + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.MerId) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerMerId + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.MerName) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerMerName + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.SignCertPath) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSignCertPath + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.SignCertPwd) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSignCertPwd + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.SubMerId) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMerId + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.SubMerName) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMerName + @"'");
                strSql.Append(" UPDATE " + strTable);
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.SubMerAbbr) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMerAbbr + @"'");
                strSql.Append(" UPDATE " + strTable);
                // Convert.ToInt32 turns the bool into 1 or 0, the form GetDatabaseYunPayInfo
                // checks with == "1".
                strSql.Append(" SET OPTIONVALUE = '" + Convert.ToInt32(tigerpay.IsOpenBranch) + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMidOption + @"'");
                strSql.Append(" UPDATE " + strTable);
                // SerPay is appended after the escaped YunPayUrl, and GetDatabaseYunPayInfo strips
                // it again. A base address X is stored as X+SerPay and loads back as X.
                strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.YunPayUrl) + MiddleWareMessage.SerPay + @"'");
                strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerYunPayUrl + @"'");
                // The branch URL is written only when branching is on; otherwise the stored value
                // is left as it was.
                if (tigerpay.IsOpenBranch)
                {
                    strSql.Append(" UPDATE " + strTable);
                    strSql.Append(" SET OPTIONVALUE = '" + EscapeSql(tigerpay.BranchMiddleWareUrl) + @"'");
                    strSql.Append(" WHERE SYSGROUP = '" + MiddleWareMessage.SerSysOptionGroup + @"'");
                    strSql.Append(" AND OPTIONTYPE = '" + MiddleWareMessage.SerSubMidServerUrl + @"'");
                }
                #endregion
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (trans.Connection)
                using (trans)
                {
                    // The whole batch runs as one command inside the transaction, so the updates
                    // are committed together.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, strSql.ToString(), null);
                    // message is set before Commit. If Commit throws, the catch overwrites it with
                    // the logged error.
                    message = "保存银联配置成功！";
                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("刷新加载银联配置信息失败！", "保存银联配置失败！\r\n\r\n" + ex.ToString());
                return false;
            }
        }
        #endregion

    }
}
