/*
 * Builds batches of SQL update statements for the DIS_SYS_MODULE table in memory and runs them
 * later as two commands. OpenLineBranch chooses a set of updates by the current product type. It
 * first reads one module's Url from the database, then appends statement text to _LineBranchSqls.
 * Nothing changes in the table until CommitSql runs the main batch and then the line batch.
 * Callers therefore queue with OpenLineBranch, commit afterwards, and read failures from the ref
 * msg string instead of catching exceptions.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using System.Windows.Forms;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action
{
    public class ActionBase
    {
        /// <summary>
        /// Batch that CommitSql runs first; statements are stored as plain text, each ending with a
        /// semicolon.
        /// </summary>
        public StringBuilder _MainBranchSqls;
        /// <summary>
        /// Batch filled by OpenLineBranch and run second by CommitSql; it keeps growing across
        /// calls because nothing here clears it.
        /// </summary>
        public StringBuilder _LineBranchSqls;

        public ActionBase()
        {
            _MainBranchSqls = new StringBuilder();
            _LineBranchSqls = new StringBuilder();
        }

        /// <summary>
        /// 打开主分支
        /// </summary>
        /// <returns></returns>
        public bool OpenMainBranch()
        {
            return false;
        }

        /// <summary>
        /// 打开独立版本
        /// </summary>
        /// <param name="url">模块地址页面</param>
        /// <param name="key">模块key</param>
        /// <param name="name">模块名称</param>
        /// <param name="msg">返回处理信息</param>
        /// <returns></returns>
        public bool OpenLineBranch(string url,string key, string name,ref string msg)
        {
            try
            {
                string fatherUrlInfo=string.Empty;
                // The branch is chosen from the global product settings, not from the arguments;
                // the voltage product queues nothing and reports success.
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                object retObj;
                if(productType==ProductType.VoltageStabilizer)//如果是调压器
                {
                    // Read now rather than at commit time, so the value copied onto module 36374
                    // below is this Url as it was before any queued update runs; a null result
                    // becomes an empty string.
                    retObj = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select Url from DIS_SYS_MODULE where ModId=34864", new IDbDataParameter[0]);
                    if (retObj != null)
                    {
                        fatherUrlInfo = retObj.ToString();
                    }
                    else
                    {
                        fatherUrlInfo = "";
                    }

                    // Parsed before anything is appended, so a bad key throws into the catch below
                    // and leaves the batch unchanged.
                    string modId = ToModId(key);
                    // Each update is split into the table name and a set clause that starts with a
                    // space, so the two pieces join into one statement.
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    _LineBranchSqls.Append(string.Concat(new string[] { " set Url='Stationary AVR.exe', ModSize='1085,650', FormBottom=false, FormRight=true  where ModId=", modId, ";" }));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    // The whole concatenation becomes a format string for the url argument, so
                    // braces in the name are doubled; a name such as a{b} would otherwise make
                    // string.Format throw.
                    _LineBranchSqls.Append(string.Format(string.Concat(new string[] { " set FatherModId = ", modId, ", ModIcon='", EscapeSql(name).Replace("{", "{{").Replace("}", "}}"), "', ModText='", EscapeSql(name).Replace("{", "{{").Replace("}", "}}"), "' where [Url]='{0}';" }), EscapeSql(url)));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    _LineBranchSqls.Append(string.Format(" set Url='Plugins.PowerElectronics.exe', ModIcon='Plugins.PowerElectronics.exe', FormBottom=true, FormRight=false, IsStationSet=true,ModSize='1003,670' where ModId=36036;", new object[0]));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    // Plain concatenation rather than a format string, so no brace doubling is
                    // needed here.
                    _LineBranchSqls.Append(string.Concat(" set Url='", EscapeSql(fatherUrlInfo), "'  where ModId=36374;"));
                }
                else if(productType == ProductType.Voltage)//如果是电压仪
                {
                    return true;
                }
                else
                {
                    retObj = GlobalHelper._Global.GetDBHelper().ExecuteScalar("select Url from DIS_SYS_MODULE where ModId=37016", new IDbDataParameter[0]);
                    if (retObj != null)
                    {
                        fatherUrlInfo = retObj.ToString();
                    }
                    else
                    {
                        fatherUrlInfo = "";
                    }

                    string modId = ToModId(key);
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    _LineBranchSqls.Append(string.Concat(new string[] { " set Url='Stationary AVR.exe', ModSize='1085,650', FormBottom=false, FormRight=true  where ModId=", modId, ";" }));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    // Unlike the stabilizer branch, this update also moves the row matched by url
                    // to ModId 37570 and sets an icon file instead of ModText.
                    _LineBranchSqls.Append(string.Format(string.Concat(new string[] { " set ModId=37570, FatherModId=", modId, ", ModIcon='", EscapeSql(name).Replace("{", "{{").Replace("}", "}}"), "', IconPath ='Voltage.ico' where Url='{0}';" }), EscapeSql(url)));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    _LineBranchSqls.Append(string.Format(" set Url='Plugins.PowerElectronics.exe', ModIcon='Plugins.PowerElectronics.exe', ModSize='1003,670', FormBottom=true, FormRight=false, IsStationSet=true  where ModId=38066;", new object[0]));
                    _LineBranchSqls.Append("update DIS_SYS_MODULE");
                    _LineBranchSqls.Append(string.Format(" set Url='{0}'  where ModId=36374;", EscapeSql(fatherUrlInfo)));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed query or an unparsable key, is returned as a
                // message with its full text instead of being rethrown.
                msg = "OpenLineBranch出错：" + ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value stays inside its quoted SQL literal, e.g. a'b
            // becomes a''b; null becomes an empty string instead of throwing.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 将模块key转换为数字形式的模块ID
        /// </summary>
        private static string ToModId(string key)
        {
            // The integer style accepts surrounding whitespace and a leading sign, so " +007 "
            // comes back as "7"; a non-numeric key, null, or a value outside the long range
            // throws.
            return long.Parse(key, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// 往系统中提交SQL
        /// </summary>
        /// <returns></returns>
        public bool CommitSql(ref string msg)
        {
            try
            {
                // The main batch runs before the line batch, and if it throws the line batch is
                // not executed; the builders are never cleared, so another call submits the same
                // text again.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(_MainBranchSqls.ToString(), null);
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(_LineBranchSqls.ToString(), null);
                return true;
            }
            catch (Exception ex)
            {
                msg = "CommitSql出错：" + ex.ToString();
                return false;
            }

        }
    }
}
