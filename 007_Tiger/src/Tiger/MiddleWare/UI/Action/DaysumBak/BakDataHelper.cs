/*
 * Reads and writes the backup, shutdown and scheduled-restart settings kept as key/value rows in
 * the SysConfig table, through one shared instance. GetDatabaseSettingInfo turns the rows of
 * modules whose name contains 数据备份设置 into a BakDataInfo. SaveSetting writes a BakDataInfo back as
 * one batch of UPDATE statements inside a transaction, and Close sets the external shutdown flag.
 * All three use the database helper from GlobalHelper._Global and report through a bool return
 * plus a message string. Reload swaps the shared instance for a fresh one, which runs the
 * constructor's loading step again.
 */
using System;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility;
using System.Data;
using System.Security.Principal;
using Microsoft.Win32;
namespace Tiger.MiddleWare.UI.Action.DaysumBak
{
    partial class BakDataHelper
    {
        /// <summary>
        /// Holds the settings last passed to SaveSetting; it is assigned inside the transaction
        /// block before Commit is called.
        /// </summary>
        private object BakData;

        /// <summary>
        /// Each new instance calls LoadBakMenuFile, so both the static initialiser and Reload run
        /// it.
        /// </summary>
        public BakDataHelper()
        {
            //初始化
            LoadBakMenuFile();
        }

        #region 静态部分
        /// <summary>
        /// Created when the class's static fields are initialised; it is stored as object and cast
        /// back to BakDataHelper in the getter.
        /// </summary>
        private static object _bakDataHelper = new BakDataHelper();
        public static BakDataHelper _BakDataHelper
        {
            get
            {
                return (BakDataHelper)_bakDataHelper;
            }
        }
        /// <summary>
        /// Replaces the shared instance; code that already holds the old reference keeps using it,
        /// while later reads of _BakDataHelper get the new one.
        /// </summary>
        public static void Reload()
        {
            _bakDataHelper = new BakDataHelper();
        }
        #endregion

        #region 关闭系统
        /// <summary>
        /// 退出系统
        /// </summary>
        public bool Close(ref string message)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Sets the flag to 1 under the 双码格式设置窗口 module; the method does not wait for or
                // check the shutdown itself, so true only means the UPDATE did not throw.
                sb.Append("update SysConfig set Value=1 where ModuleName='双码格式设置窗口' and KeyName='外部系统关闭标识'");
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sb.ToString());
                message = "程序正在关闭...";
                return true;
            }
            catch (Exception error)
            {
                // On failure the full exception text, stack trace included, becomes the message.
                message = error.ToString();
                return false;
            }
        }
        #endregion

        #region 获取数据库配置信息
        /// <summary>
        /// 获取数据库配置信息
        /// </summary>
        public bool GetDatabaseSettingInfo(out BakDataInfo bakData, ref string message)
        {
            IDataReader idr = null;
            try
            {
                // The LIKE pattern has wildcards on both sides, so it takes rows from every module
                // whose name contains 数据备份设置; a key present in two such modules is read twice and
                // the later row wins.
                String sql = "select * from SysConfig where ModuleName like '%数据备份设置%'";
                idr = GlobalHelper._Global.GetDBHelper().ExecuteReader(sql);
                BakDataInfo bdinfoz = new BakDataInfo();
                // Remove_Ruffix starts as true, so it stays on when no 删除标识 row is found; every
                // other field keeps BakDataInfo's own default when its key is absent.
                bdinfoz.Remove_Ruffix = true;
                bakData = bdinfoz;
                while (idr.Read())
                {
                    // Key names are trimmed before matching; keys not listed in the switch fall
                    // through and are ignored.
                    String kn = idr["keyName"].ToString().Trim();
                    switch (kn)
                    {
                        case "系统关闭时间":
                            bakData.Time = idr["value"].ToString().Trim();
                            break;
                        case "是否定时备份":
                            // Each flag is true only for the exact text "1" after trimming; "0",
                            // "true" or an empty value all give false.
                            bakData.TimeBak = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "是否定时统计":
                            bakData.TimeDaysum = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "数据库路径":
                            bakData.BakPath = idr["value"].ToString().Trim();
                            break;
                        case "备份文件数量":
                            // int.Parse throws on an empty or non-numeric value, which sends
                            // control to the catch and fails the whole read with bakData set to
                            // null.
                            bakData.BakNumber = int.Parse(idr["value"].ToString().Trim());
                            break;
                        case "系统关闭标识":
                            bakData.CloseSystem = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "账号":
                            bakData.Account = idr["value"].ToString().Trim();
                            break;
                        case "密码":
                            bakData.PassWord = idr["value"].ToString().Trim();
                            break;
                        case "重启PC":
                            bakData.Restart_PC = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启软件":
                            bakData.Restart_Soft = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启软件时间":
                            bakData.Restart_Time = idr["value"].ToString().Trim();
                            break;
                        case "重启周1":
                            bakData.Restart_Week1 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周2":
                            bakData.Restart_Week2 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周3":
                            bakData.Restart_Week3 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周4":
                            bakData.Restart_Week4 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周5":
                            bakData.Restart_Week5 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周6":
                            bakData.Restart_Week6 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "重启周7":
                            bakData.Restart_Week7 = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "是否压缩":
                            bakData.BakZip = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                        case "压缩路径":
                            bakData.BakZipPath = idr["value"].ToString().Trim();
                            break;
                        case "删除标识":
                            bakData.Remove_Ruffix = (idr["value"].ToString().Trim() == "1" ? true : false);
                            break;
                    }
                }
                idr.Close();
                idr.Dispose();
                return true;
            }
            catch (Exception error)
            {
                // The caller receives the message string returned by the error logger, not the raw
                // exception text.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("获取数据库配置信息", "错误:" + error.ToString());
                bakData = null;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example it's
        /// becomes it''s; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        //保存设置信息
        public bool SaveSetting(BakDataInfo bakData, ref string message)
        {
            IDbTransaction dt = null;
            try
            {
                // The first seven statements match the module 双码格式设置窗口 by exact name, and the rest
                // match modules containing 数据备份设置, the same filter used when reading.
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName='双码格式设置窗口' and KeyName='系统关闭时间'", SqlText(bakData.Time)));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName='双码格式设置窗口' and KeyName='是否定时备份'", bakData.TimeBak ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName='双码格式设置窗口' and KeyName='是否定时统计'", bakData.TimeDaysum ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName='双码格式设置窗口' and KeyName='备份文件目录'", SqlText(bakData.BakPath)));
                // BakNumber and the boolean flags are written unquoted as an integer or 1/0; only
                // the string fields are quoted and passed through SqlText.
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName='双码格式设置窗口' and KeyName='外部系统保留账套数量'", bakData.BakNumber));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName='双码格式设置窗口' and KeyName='是否压缩标识'", bakData.BakZip ? "1" : "0"));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName='双码格式设置窗口' and KeyName='压缩文件目录'", SqlText(bakData.BakZipPath)));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='系统关闭标识'", bakData.CloseSystem ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName like '%数据备份设置%' and KeyName='账号'", SqlText(bakData.Account)));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName like '%数据备份设置%' and KeyName='密码'", SqlText(bakData.PassWord)));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='删除标识'", bakData.Remove_Ruffix ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启PC'", bakData.Restart_PC ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启软件'", bakData.Restart_Soft ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value='{0}' where ModuleName like '%数据备份设置%' and KeyName='重启软件时间'", SqlText(bakData.Restart_Time)));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周1'", bakData.Restart_Week1 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周2'", bakData.Restart_Week2 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周3'", bakData.Restart_Week3 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周4'", bakData.Restart_Week4 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周5'", bakData.Restart_Week5 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周6'", bakData.Restart_Week6 ? 1 : 0));
                sb.Append(string.Format("update SysConfig set Value={0} where ModuleName like '%数据备份设置%' and KeyName='重启周7'", bakData.Restart_Week7 ? 1 : 0));
                // All the updates are sent as one command on one transaction, so they are
                // committed together.
                dt = GlobalHelper._Global.GetDBHelper().GetTransaction();
                // Disposing the connection and the transaction at the end of these blocks releases
                // both whether the command succeeds or throws.
                using (dt.Connection)
                using (dt)
                {
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(dt, sb.ToString());
                    this.BakData = bakData;
                    message = "保存成功";
                    // Commit is reached only after ExecuteNonQuery returns; an exception skips it
                    // and goes to the catch, leaving the method to return false.
                    dt.Commit();
                }
                return true;
            }
            catch (Exception error)
            {
                // The message passed back is the error logger's return value.
                message = GlobalHelper._Global.WriterErrorLogToDataBase("获取数据库配置信息", "错误:" + error);
                return false;
            }
        }
    }
}
