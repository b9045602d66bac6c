/*
 * Manages the prize display settings stored in the database, through one shared PrizeHelper
 * instance. Closing clears the TB_DishPrizeDisplay table and system option row 24, and sets
 * PrizeSystemOpen to 0. Saving rewrites the display rows with a new URL and sets PrizeSystemOpen
 * to 1; it can also call BranchOpen, which writes row 24 in a separate transaction. Reading builds
 * the prize URLs from system options. Each method reports through a ref message and returns false
 * on an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Tiger.Utility;
using Tiger.MiddleWare.Business;
using Tiger.Utility.DbAccess;
using TigerData.Client.Model;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Net.Mail;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI.Action.Prize;
using Tiger.Utility.Product;
namespace Tiger.MiddleWare.UI.Action.Prize
{
    class PrizeHelper
    {
        /// <summary>
        /// Shared instance that callers reach through _prizeHelper; Reload swaps it for a new
        /// object.
        /// </summary>
        private static PrizeHelper _PrizeHelper = new PrizeHelper();
        public static void Reload()
        {
            _PrizeHelper = new PrizeHelper();
        }
        public static PrizeHelper _prizeHelper { get { return _PrizeHelper; } }
        private object _Prize;

        public PrizeHelper()
        {
        }

        /// <summary>
        /// Sets the option before the transaction opens, so PrizeSystemOpen is already 0 if the SQL
        /// later throws; on failure the message holds the full exception text.
        /// </summary>
        public bool ClosePrize(ref string message)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("Delete TB_DishPrizeDisplay;");
                // Option row 24 is the same row that BranchOpen fills, so closing undoes that
                // step.
                sbSql.Append(string.Format("UPDATE TB_SystemOption SET Value = '' WHERE ID = " + 24 + ";"));

                GlobalHelper._Global.SetSysOptionValue("PrizeSystemOpen", "0");

                IDbTransaction sqlTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                // The inner using disposes the transaction first, then the outer one disposes its
                // connection.
                using (sqlTransaction.Connection)
                using (sqlTransaction)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sqlTransaction, sbSql.ToString());

                    sqlTransaction.Commit();
                }

                message = Global.Prize_Close_Success;
                return true;
            }
            catch (Exception ex)
            {
                message = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// On success message is left as passed in; only url and branch_url are set.
        /// </summary>
        public bool GetDatabasePrizeInfo(ref string url, ref string branch_url, ref string message)
        {
            try
            {
                string prizeUrl = GlobalHelper._Global.GetSysOptionValue("PrizeSystemURL", "");

                // Placeholders are removed, not filled: a template
                // "open?sys={SystemID}&tx={TransactionNumber}" becomes "open?sys=&tx=".
                url = GlobalHelper._Global.GetSysOptionValue("PrizeSystemOpenURL_", "").Replace("{SystemID}", "").Replace("{TransactionNumber}", "");

                // Falls back to PrizeSystemURL only when the open URL option is missing or empty
                // after removing the placeholders.
                if (string.IsNullOrEmpty(url))
                {
                    url = prizeUrl;
                }

                // Only {SystemID} is removed here; any other placeholder stays in branch_url.
                branch_url = GlobalHelper._Global.GetSysOptionValue("PrizeSystemBranchURL", "").Replace("{SystemID}", "");
                return true;
            }
            catch (Exception ex)
            {
                // The message is the value returned by the error logger, not the raw exception
                // text.
                message = GlobalHelper._Global.WriterErrorLogToDataBase(Global.Prize_Get_Error, "Prize.GetDatabasePrizeInfo" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 保存Prize
        /// </summary>
        /// <param name="url"></param>
        /// <param name="branch_open"></param>
        /// <param name="branch_url"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool SavePrizeSetting(string url, bool branch_open, string branch_url, ref string message)
        {
            bool flag = false;
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(string.Format("delete from TB_DishPrizeDisplay;"));
                sbSql.Append(string.Format("delete from TB_DishPrizeDisplay where PrizeID != '组织部'"));
                sbSql.Append(string.Format("delete from TB_DishPrizeDisplay where PrizeID = '组织部'"));
                sbSql.Append(" ");
                sbSql.Append(string.Format(@"delete from TB_DishPrizeDisplay where Branch = '1' AND PrizeID IN(SELECT PrizeID FROM TB_DishPrizeDisplay WHERE Branch = '0') ;"));
                sbSql.Append(" ");
                sbSql.Append(string.Format(@"insert into TB_DishPrizeDisplay 
                                            ([PrizeID],[Url])
                            select distinct PrizeID,Url from TB_DishPrizeDisplay where Branch = '0';"));
                sbSql.Append(" ");
                sbSql.Append(string.Format(@"update TB_DishPrizeDisplay set Branch = '1' where  Branch = '0';"));
                sbSql.Append(" ");
                sbSql.Append(string.Format(" "));
                sbSql.Append(" ");
                // Single quotes are doubled so the URL stays inside the SQL literal, e.g. O'Neil
                // becomes O''Neil; null becomes an empty URL. This statement has no WHERE, so
                // every row gets this Url and Branch = '0'.
                sbSql.Append(string.Format(@"update TB_DishPrizeDisplay set Url = '{0}', Branch = '0';", (url ?? "").Replace("'", "''")));

                // Set before the transaction runs, so the option stays 1 even when the SQL or
                // BranchOpen fails and the method returns false.
                GlobalHelper._Global.SetSysOptionValue("PrizeSystemOpen", "1");

                IDbTransaction sqlTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (sqlTransaction.Connection)
                using (sqlTransaction)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sqlTransaction, sbSql.ToString());

                    // BranchOpen opens and commits its own transaction. If it fails, this method
                    // rolls back sqlTransaction, closes its connection and returns.
                    if (branch_open && !BranchOpen(ref message))
                    {
                        IDbConnection connection = sqlTransaction.Connection;
                        sqlTransaction.Rollback();
                        sqlTransaction.Dispose();
                        connection.Dispose();
                        return false;
                    }

                    // Set before Commit; if Commit throws, the catch replaces it with the logged
                    // error message.
                    message = "保存成功";
                    sqlTransaction.Commit();
                }

                flag = true;

            }
            catch (Exception ex)
            {
                // Any exception, including one from Commit, is logged and its message returned,
                // with flag false.
                message = GlobalHelper._Global.WriterErrorLogToDataBase(Global.Prize_Get_Error, "调用PrizeSavePrizeSetting是错误:" + ex.ToString());
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 判断是否有分支系统
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool BranchOpen(ref string message)
        {
            try
            {
                // Each entry in the list becomes one UPDATE, and all of them run in the same
                // transaction, which commits only after every statement succeeds.
                List<string> listSql = new List<string>();
                listSql.Add(string.Format("COUNT_BRANCH"));

                IDbTransaction sqlTransaction = GlobalHelper._Global.GetDBHelper().GetTransaction();
                using (sqlTransaction.Connection)
                using (sqlTransaction)
                {
                    foreach (string str in listSql)
                    {
                        // Writes the literal value COUNT_BRANCH into option ID 24, the same row that
                        // ClosePrize clears. The &gt; replacement has no effect on this value.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sqlTransaction, string.Format("UPDATE TB_SystemOption SET Value = '{0}' WHERE ID = " + 24 + ";", str.Replace("&gt;", ">")));
                    }

                    sqlTransaction.Commit();
                }

                // On success message is untouched, so the caller keeps whatever text it already
                // held.
                return true;

            }
            catch (Exception ex)
            {
                message = "检查分支系统异常," + ex.ToString();
                return false;
            }
        }
    }
}
