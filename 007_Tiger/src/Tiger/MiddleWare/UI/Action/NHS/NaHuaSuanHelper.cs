/*
 * Loads, saves and clears the 纳华算 tool settings, which are kept as name/content rows in
 * C_Shop_tool_conf. The SQL text is built by hand, with single quotes doubled by EscapeSql. A
 * shared static instance caches the loaded settings: GetBestPayInfo fills the cache once through
 * GetDatabaseSettingInfo, and Reload swaps in a fresh instance so the next read goes back to the
 * database. SaveSetting first calls BranchOpen when branches are enabled, then upserts every
 * setting row and the C_System_OpenTool entries in one transaction. Close removes rows along a
 * path chosen by product type and leaves Cloud products untouched.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.Web;
using Tiger.Utility.DbAccess;
using Tiger.Utility;
using Tiger.MiddleWare.Models.OpenToolInfo;

namespace Tiger.MiddleWare.UI.Action.NHS
{
    /// <summary>
    /// 功能：纳华算
    /// </summary>
    public class NaHuaSuanHelper
    {
        /// <summary>
        /// Process-wide instance handed out by _NaHuaSuanHelper; a caller that keeps its own
        /// reference still sees the old cache after Reload.
        /// </summary>
        static NaHuaSuanHelper _naHuaSuanHelper = new NaHuaSuanHelper();
        /// <summary>
        /// Settings cache for this instance; it is null until GetBestPayInfo first loads it.
        /// </summary>
        private Models.OpenToolInfo.NaHuaSuanSettingInfo bestpay;
        public static void Reload()
        {
            // Replacing the whole instance is what clears the cache, because bestpay is an
            // instance field and a new object starts with it null.
            _naHuaSuanHelper = new NaHuaSuanHelper();
        }
        public static NaHuaSuanHelper _NaHuaSuanHelper
        {
            get { return _naHuaSuanHelper; }
        }

        /// <summary>
        ///开启分店
        /// </summary>
        public bool BranchOpen(string url, ref string message)
        {
            IDbTransaction trans = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                Tiger.Utility.Product.ProductType ptype = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                // Two statements go out as one batch: the first marks branches as open and the
                // second stores the escaped branch URL. Commit is reached only after both
                // statements have run.
                sb.Append("update C_Shop_tool_conf set BizContent='1' where BizName='IsOpenBranch' and ");
                sb.Append(string.Format("ToolType=" + 5 + " and WareHouseType=6;"));
                sb.Append("update C_Shop_tool_conf set BizContent=");
                // A quote in the URL is doubled, so a'b is written as a''b. A null url becomes an
                // empty literal, because string.Format writes null arguments as empty text.
                sb.Append(string.Format("'{0}' where BizName='BranchMiddleWareUrl' and ToolType=" + 5 + " and WareHouseType=6", EscapeSql(url)));
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                // The connection is the outer using, so it is disposed after the transaction. A
                // throw before Commit leaves the transaction disposed uncommitted and lands in the
                // catch.
                using (trans.Connection)
                using (trans)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sb.ToString(), null);
                    trans.Commit();
                }
                return true;
            }
            catch (Exception e)
            {
                // The error is written to the database log, and the text that call returns becomes
                // message, which SaveSetting passes back to its own caller.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanHelper", "开启分店异常:" + e.ToString());
                return false;
            }
        }
        /// <summary>
        /// 获取纳华算设置信息
        /// </summary>
        /// <returns></returns>
        public NaHuaSuanSettingInfo GetBestPayInfo()
        {
            string message = "";
            // GetDatabaseSettingInfo assigns a new object before querying, so bestpay is non-null
            // after the first call even when loading failed. Later calls return that object until
            // Reload, and the load message is discarded.
            if (bestpay == null)
            {
                GetDatabaseSettingInfo(out bestpay, ref message);
            }
            return bestpay;
        }


        /// <summary>
        /// 关闭纳华算
        /// </summary>
        public bool Close(ref string message)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                Tiger.Utility.Product.ProductType ptype = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                object objectid = null;
                string key = "";

                // Each branch reads a key before building its deletes, because a delete of
                // C_Shop_tool_conf rows in the same batch removes the row that key comes from.
                if (ptype == Tiger.Utility.Product.ProductType.ChainStore)
                {
                    // The ShopID setting's content selects which C_Shop_branch rows the last
                    // statement deletes. When no row matches, the scalar is null and key falls
                    // back to empty text.
                    objectid = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select BizContent from C_Shop_tool_conf where ToolType=5 and WareHouseType=6 and BizName='ShopID'", new IDbDataParameter[0]);
                    key = objectid != null ? objectid.ToString() : "";
                    sb.Append("delete from ");
                    sb.Append(string.Format("C_Shop_tool_conf where ToolType=" + 5 + " and WareHouseType=6;"));
                    sb.Append("update C_System_OpenTool set IsOpen=0");
                    sb.Append(" where ToolType=5");
                    sb.Append(" and WareHouseType=6;");
                    sb.Append("delete from ");
                    sb.Append(string.Format("C_Branch_tool_conf where ToolType=" + 5 + " and WareHouseType=6;"));
                    sb.Append("delete from ");
                    sb.Append(string.Concat("C_Shop_branch where ShopID='", EscapeSql(key), "' and ToolType=", 5, " and WareHouseType=6;"));
                }
                else if (ptype == Tiger.Utility.Product.ProductType.Cloud)
                {
                    // Cloud products return success without running any SQL, and message is left
                    // as the caller passed it.
                    return true;
                }
                else
                {
                    // Other products read the ObjectId column of the MerchantId row, not its
                    // BizContent. The final statement then deletes every row that shares that
                    // ObjectId.
                    objectid = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select ObjectId from C_Shop_tool_conf where ToolType=5 and WareHouseType=6 and BizName='MerchantId'", new IDbDataParameter[0]);
                    key = objectid != null ? objectid.ToString() : "";
                    sb.Append("delete from C_Shop_tool_conf where ");
                    sb.Append(string.Format("ToolType=" + 5 + " and WareHouseType=6;"));
                    sb.Append("update C_System_OpenTool set IsOpen=0");
                    sb.Append(" where ToolType=5");
                    sb.Append(" and WareHouseType=6;");
                    sb.Append("delete from C_Shop_tool_conf where ");
                    sb.Append(string.Format("ToolType=" + 5 + " and ObjectType=25268;"));
                    sb.Append("delete from C_Shop_tool_conf where ");
                    sb.Append(string.Format("ObjectId='{0}' and ToolType=" + 5 + " and WareHouseType=6;", EscapeSql(key)));
                }

                // Unlike BranchOpen and SaveSetting, this batch runs without a transaction; the
                // full text of any exception becomes message.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sb.ToString(), null);
                message = "在C_System_AllMessage中你还缺少相应的文字信息!";
                return true;
            }
            catch (Exception ex)
            {
                message = ex.ToString();
                return false;
            }
        }


        /// <summary>
        /// Builds a settings object from two sources: system options give defaults for both URLs,
        /// then rows from C_Shop_tool_conf overwrite fields by BizName. The out value is assigned
        /// even on failure, holding whatever fields were read before the exception; the return
        /// value reports success.
        /// </summary>
        public bool GetDatabaseSettingInfo(out Models.OpenToolInfo.NaHuaSuanSettingInfo nahusauan, ref string message)
        {
            nahusauan = new Models.OpenToolInfo.NaHuaSuanSettingInfo();
            try
            {
                nahusauan.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("MiddleWareUrl", "");
                // Only the .aspx feedback page suffix is stripped from the option value, while the
                // table values below strip the .ashx handler suffixes.
                nahusauan.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("BranchMiddleWareUrl", "").Replace("NaHuaSuan/OrderFeedback.aspx", "");
                string sql = "select BizName,BizContent from C_Shop_tool_conf where ToolType=5  and warehouseType=6  and ObjectType=25268 ";
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null);
                // Rows are applied in result order, so with duplicate BizName rows the last one
                // wins. Names without a case are ignored, and fields with no row keep their
                // defaults.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string key = dr["BizName"].ToString().Trim();
                    switch (key)
                    {
                        case "Version":
                            nahusauan.Version = dr["BizContent"].ToString().Trim();
                            break;
                        case "NotifyUrl":
                            // The NotifyUrl row lands in SyncUrl, and SaveSetting writes SyncUrl
                            // back under NotifyUrl, so the pair round-trips.
                            nahusauan.SyncUrl = dr["BizContent"].ToString().Trim();
                            break;
                        case "MainUrl":
                            nahusauan.MainUrl = dr["BizContent"].ToString().Trim();
                            break;
                        case "MiddleWareUrl":
                            // Both handler suffixes are removed, so a value ending in
                            // NaHuaSuan/OrderFeedback.ashx keeps only the base address before it.
                            nahusauan.MiddleWareUrl = dr["BizContent"].ToString().Trim().Replace("NaHuaSuan/OrderNoFeedBackHandler.ashx", "").Replace("NaHuaSuan/OrderFeedback.ashx", "");
                            break;
                        case "BranchMiddleWareUrl":
                            nahusauan.BranchMiddleWareUrl = dr["BizContent"].ToString().Trim().Replace("NaHuaSuan/OrderNoFeedBackHandler.ashx", "").Replace("NaHuaSuan/OrderFeedback.ashx", "");
                            break;
                        case "MerchantId":
                            nahusauan.MerchantId = dr["BizContent"].ToString().Trim();
                            break;
                        case "Key":
                            nahusauan.Key = dr["BizContent"].ToString().Trim();
                            break;
                        case "ShopID":
                            nahusauan.ShopID = dr["BizContent"].ToString().Trim();
                            break;
                        case "ShopName":
                            nahusauan.ShopName = dr["BizContent"].ToString().Trim();
                            break;
                        case "ShopKey":
                            nahusauan.ShopKey = dr["BizContent"].ToString().Trim();
                            break;
                        case "Encoding":
                            // The stored name comes from Encoding.BodyName in SaveSetting, for
                            // example utf-8, and GetEncoding turns it back into an Encoding. An
                            // unknown name throws, which aborts the loop and returns false.
                            nahusauan.Encoding = System.Text.Encoding.GetEncoding(dr["BizContent"].ToString().Trim());
                            break;
                        case "IsOpenBranch":
                            // Only the exact text 1 after trimming counts as open, matching the 1
                            // or 0 that SaveSetting writes.
                            nahusauan.IsOpenBranch = dr["BizContent"].ToString().Trim() == "1";
                            break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Falls through to return false, with message set to the text returned by the log
                // call.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanHelper", "获取设置信息发生异常" + ex.ToString());
            }
            return false;


        }

        /// <summary>
        /// 保持设置信息
        /// </summary>
        /// <param name="nahusauan">设置信息</param>
        /// <param name="message">返回信息</param>
        /// <returns></returns>
        public bool SaveSetting(Models.OpenToolInfo.NaHuaSuanSettingInfo nahusauan, ref string message)
        {
            StringBuilder sb;
            IDbTransaction trans = null;
            try
            {
                // Branch flags are first set through BranchOpen in its own transaction. If that
                // fails, its message is returned and nothing below runs.
                if (nahusauan.IsOpenBranch)
                {
                    if (!BranchOpen(nahusauan.BranchMiddleWareUrl, ref message)) { return false; }
                }
                sb = new StringBuilder();
                // REPLACE INTO writes twelve rows with ToolType 5, WareHouseType 6 and ObjectType
                // 25268, replacing any existing row that collides on a unique key. These are the
                // same filter values GetDatabaseSettingInfo reads with.
                sb.Append("replace into C_Shop_tool_conf(ToolType,WareHouseType,BizName,BizContent,Remark,ObjectType) values");
                sb.Append("(5,6,");
                sb.Append(string.Format("'MiddleWareUrl','{0}'", EscapeSql(nahusauan.MiddleWareUrl)));
                sb.Append(",'中间件地址',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'MerchantId','{0}'", EscapeSql(nahusauan.MerchantId)));
                sb.Append(",'商户号',25268),");
                sb.Append("(5,6,");
                // A null Encoding throws here, before any SQL runs, and the error is reported
                // through the catch.
                sb.Append(string.Format("'Encoding','{0}'", EscapeSql(nahusauan.Encoding.BodyName)));
                sb.Append(",'编码',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'Key','{0}'", EscapeSql(nahusauan.Key)));
                sb.Append(",'密钥',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'Version','{0}'", EscapeSql(nahusauan.Version)));
                sb.Append(",'版本',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'MainUrl','{0}'", EscapeSql(nahusauan.MainUrl)));
                sb.Append(",'主地址',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'NotifyUrl','{0}'", EscapeSql(nahusauan.SyncUrl)));
                sb.Append(",'通知地址',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'ShopID','{0}'", EscapeSql(nahusauan.ShopID)));
                sb.Append(",'门店编号',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'ShopName','{0}'", EscapeSql(nahusauan.ShopName)));
                sb.Append(",'门店名称',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'ShopKey','{0}'", EscapeSql(nahusauan.ShopKey)));
                sb.Append(",'门店密钥',25268),");
                sb.Append("(5,6,");
                // Written as 1 or 0 without escaping, since the value comes from a bool.
                sb.Append(string.Format("'IsOpenBranch','{0}'", nahusauan.IsOpenBranch ? 1 : 0));
                sb.Append(",'是否开启分店',25268),");
                sb.Append("(5,6,");
                sb.Append(string.Format("'BranchMiddleWareUrl','{0}'", EscapeSql(nahusauan.BranchMiddleWareUrl)));
                // The same batch also registers the tool in C_System_OpenTool with two rows, one
                // with WareHouseType 6 and one with 25268.
                sb.Append(",'分店中间件地址',25268);replace into C_System_OpenTool(ToolType,WareHouseType,ToolName) values");
                sb.Append("(");
                sb.Append("5,6,");
                sb.Append("'纳华算'");
                sb.Append(")");
                sb.Append(",");
                sb.Append("(");
                sb.Append("5,25268,");
                sb.Append("'纳华算分店'");
                sb.Append(")");
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (trans.Connection)
                using (trans)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sb.ToString(), null);
                    // message is set before Commit; if Commit throws, the catch overwrites it with
                    // the logged error.
                    message = "保存成功!";
                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                message = GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanHelper", "保持设置信息异常" + ex.ToString());
                return false;
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value stays inside its quoted literal; for example
            // it's becomes it''s. Null passes through, and the callers' string.Format and
            // string.Concat write it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
