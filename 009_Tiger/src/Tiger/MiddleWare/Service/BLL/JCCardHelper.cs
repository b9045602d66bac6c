/*
 * Looks up member cards and records card transactions by calling stored procedures, and wraps each
 * outcome in a result object with a state flag and a message. JCGetVipCardID resolves a card
 * number or mobile number to a card number and returns it in RetValue. JCCardFlowInsert runs its
 * procedure inside a transaction and commits or rolls back according to the procedure's output
 * return code. Neither method throws: any exception is logged to the database, and the caller gets
 * a failed result carrying the exception text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Tiger.MiddleWare.Models;
using Tiger.Utility.DbAccess;
using System.Security.Cryptography;
using Tiger.MiddleWare.Business;
using System.Management;
using System.Net.NetworkInformation;


namespace Tiger.MiddleWare.Service.BLL
{
    internal static class JCCardHelper
    {
        /// <summary>
        /// 检查会员是否存在返回卡号
        /// </summary>
        /// <returns></returns>
        public static W82NewRetMsg JCGetVipCardID(object cardIDorMobileNo)
        {
            try
            {
                W82NewRetMsg ret = new W82NewRetMsg();
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // The argument must be a string. A non-string or null value throws here and is
                    // reported through the catch block as a failed result.
                    object result = GlobalHelper._Global.GetDBHelper().ExecuteScalar("Up_WorkFlow_RTJC_JCGetVipCardID", new SqlParameter("@CardIDorMobileNo", ((string)cardIDorMobileNo).Trim()));
                    if (result == null)
                    {
                        ret.State = false;
                        ret.Message = "系统未查询到该会员";
                    }
                    else {
                        // A DBNull result turns into an empty string here, so a DBNull or
                        // all-blank scalar is reported as "not found", just like a null result.
                        if (string.IsNullOrEmpty(result.ToString().Trim()))
                        {
                            ret.State = false;
                            ret.Message = "系统未查询到该会员";
                        }
                        else {
                            ret.State = true;
                            ret.Message = "查询成功";
                            ret.RetValue = result.ToString().Trim();
                        }
                       
                    }
                    conn.Close();
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then returned to the caller as a failed message, so
                // callers must check State instead of catching.
                GlobalHelper._Global.WriterErrorLogToDataBase("JCGetVipCardID", "调用JCGetVipCardID接口，发生异常：" + ex.ToString());
                return new W82NewRetMsg() { State=false,Message="调用JCGetVipCardID接口，发生异常：" + ex.ToString()};
            }
        }
        /// <summary>
        /// 会员卡，流水插入
        /// </summary>
        /// <returns></returns>
        public static W82RetMsg JCCardFlowInsert(object branchNo, object flowNo, object jCCardNo, object itemNo, object actionType, int operNumber,
            object itemNoChange, int changeNum, decimal changePrice,object operName)
        {
            try
            {
                W82RetMsg ret = new W82RetMsg();
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    // The work runs on the transaction's own connection, which is disposed along
                    // with the transaction when this block ends.
                    using (IDbTransaction tran = GlobalHelper._Global.GetDBHelper().GetTransaction())
                    using (IDbConnection tranConn = tran.Connection)
                    {
                    // This output parameter receives the procedure's status, and only "0" counts
                    // as success.
                    SqlParameter ReturnCode = new SqlParameter();
                    ReturnCode.ParameterName = "@ReturnCode";
                    ReturnCode.SqlDbType = System.Data.SqlDbType.Int;
                    ReturnCode.Direction = System.Data.ParameterDirection.Output;

                    // This output parameter receives the procedure's text message. Because it is
                    // fixed-width NChar(100), the value is padded, so it is trimmed before being
                    // returned.
                    SqlParameter ReturnMsg = new SqlParameter();
                    ReturnMsg.ParameterName = "@ReturnMsg";
                    ReturnMsg.SqlDbType = System.Data.SqlDbType.NChar;
                    ReturnMsg.Size = 100;
                    ReturnMsg.Direction = System.Data.ParameterDirection.Output;




                    object result = GlobalHelper._Global.GetDBHelper().ExecuteScalar(tran, "Up_WorkFlow_RTJC_JCCardFlowInsert", 
                        new SqlParameter("@BranchNo",branchNo),
                        new SqlParameter("@FlowNo",flowNo),
                        new SqlParameter("@JCCardNo",jCCardNo),
                        new SqlParameter("@ItemNo",itemNo),
                        new SqlParameter("@ActionType",actionType),
                        new SqlParameter("@OperNumber",operNumber),
                        new SqlParameter("@ItemNoChange",itemNoChange),
                        new SqlParameter("@ChangeNum",changeNum),
                        new SqlParameter("@ChangePrice",changePrice),
                        new SqlParameter("@OperName",operName),
                        ReturnCode, ReturnMsg);

                    // Any code other than "0" rolls back the transaction. A null output also rolls
                    // back, because SqlInt32.Null converts to "Null" rather than "0".
                    if (ReturnCode.SqlValue.ToString() != "0")
                    {
                        ret.State = false;
                        tran.Rollback();
                    }
                    else
                    {
                        ret.State = true;
                        tran.Commit();
                    }
                    // The message is filled in for both outcomes, so on rollback it carries the
                    // procedure's reason for failing.
                    ret.Msg = ReturnMsg.Value.ToString().Trim();
                    }

                }
                return ret;
            }
            catch (Exception ex)
            {
                // If an exception occurs before Commit, the transaction is never committed and is
                // disposed by the using block.
                GlobalHelper._Global.WriterErrorLogToDataBase("JCCardFlowInsert", "调用JCCardFlowInsert接口，发生异常：" + ex.ToString());
                return new W82RetMsg() { State = false, Msg = "调用JCCardFlowInsert接口，发生异常：" + ex.ToString() };
            }
        }
    }
}
