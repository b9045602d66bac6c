/*
 * Two static helpers of SaveCardHelper. The first reads card-replacement log rows for an inclusive
 * date range from SQL Server and returns them as JSON inside a State/Message/RetValue envelope.
 * The second charges a stored-value card through a remote CRM HTTP gateway. It reads connection
 * parameters from a text file, obtains a token, queries the member, and posts the payment. Those
 * three requests must run in that order, because the later ones reuse the token, user and ccid
 * from earlier steps, and the member query supplies the balance used for the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;//添加SQL命名空间
using System.IO;

using Tiger.Global;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Models;
using System.Threading;//主要是线程Thread
using System.Web;



namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>
        /// 获取会员卡换卡日志
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetVipAccounReplaceLog(object startDate, object endDate)
        {
            IDataReader dr = null;
            List<W82ReplaceCardLog> ats = null;
            string msg = string.Empty;
            // This initial instance is only a placeholder; each row read below gets its own fresh
            // object.
            W82ReplaceCardLog replaceCardLog = new W82ReplaceCardLog();
            W82NewRetMsg retMsg = new W82NewRetMsg();  // 返回对象状态、错误信息、返回值
            try
            {
                // The using block disposes the connection on every exit path, including when an
                // exception jumps to the catch block.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    // Both bounds are inclusive, and the dates arrive as strings that SQL Server
                    // converts when comparing against oper_date.
                    string sql = "select oper_date,oper_type,new_card_ID,old_card_ID from VIPAccount.dbo.card_replace_log where oper_date >=@startDate and oper_date <=@endDate";
                    // 检查查询日期是否为空
                    if (String.IsNullOrEmpty((string)startDate) || String.IsNullOrEmpty((string)endDate))
                    {
                        // 传入的日期为空,返回False
                        retMsg.State = false;
                        retMsg.Message = "传入的客户编号不存在！";
                        msg = JsonTools.ObjectToJson(retMsg);
                    }
                    else
                    {
                        // Reached only when both arguments are non-empty strings; a non-string
                        // argument fails the cast in the check above and ends in the catch block
                        // instead.
                        IDbDataParameter[] parameters = new IDbDataParameter[]
                        {
                            new SqlParameter("@startDate", (string)startDate),
                            new SqlParameter("@endDate", (string)endDate)
                        };
                        // The reader runs on the connection opened above, so it must be consumed
                        // before the using block closes that connection.
                        dr = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, sql, parameters);
                        ats = new List<W82ReplaceCardLog>();
                        while (dr.Read())
                        {
                            // A new object per row is required; reusing one instance would make
                            // every list entry reference the same last row.
                            replaceCardLog=new W82ReplaceCardLog();
                            // A NULL date leaves oper_date unset; otherwise it is formatted with a
                            // 24-hour clock.
                            if (!dr.IsDBNull(0))
                                replaceCardLog.oper_date = dr.GetDateTime(0).ToString(@"yyyy-MM-dd HH:mm:ss");
                            // new_card_ID has no null check, so a NULL here throws and the whole
                            // call returns the generic failure JSON.
                            replaceCardLog.new_card_ID = dr.GetString(2).Trim();   //新卡
                            if (!dr.IsDBNull(3))       //旧卡为空时不赋值
                                replaceCardLog.old_card_ID = dr.GetString(3).Trim();  //旧卡
                            ats.Add(replaceCardLog);
                        }
                        dr.Close();
                        retMsg.State = true;
                        // RetValue is itself a JSON string, so callers must parse the outer
                        // envelope and then parse RetValue again to get the list.
                        retMsg.RetValue = JsonTools.ObjectToJson(ats);
                        msg = JsonTools.ObjectToJson(retMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the database log; the caller sees just a
                // generic message.
                GlobalHelper._Global.WriterErrorLogToDataBase("GetVipAccounReplaceLog", "错误信息:" + ex.ToString().Trim());
                retMsg.State = false;
                retMsg.Message = "查询过程获取业务逻辑层对象失败！";
                msg = JsonTools.ObjectToJson(retMsg);
            }
            // The result is a JSON string in every path: empty dates, success or exception.
            return msg;
        }



        /// <summary>
        /// 会员储值卡消费支付(成功时返回剩余金额)
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="payDate"></param>
        /// <param name="voucherNo"></param>
        /// <param name="cashierNo"></param>
        /// <param name="payAmt"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RetMsg ICRMSavePay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd)
        {
            //登录指定地址
            string user = "YOUR_USER_ID";
            string AppId = "YOUR_APP_ID";
            // These defaults are overwritten from the parameter file; if the file has fewer lines,
            // ReadLine yields null for the missing values.
            string ccid = "";
            string poscode = "";
            string secretKey = "";
            string URL = "http://icrm.example:8099/apigateway/systemgw/CEServices";
            string ErrorMessage = string.Empty;
            string json = "";
            string tokenjson = "";

            W82RetMsg msg = new W82RetMsg();
            try
            {
                // The parameter file lives in a fixed subfolder of the application base directory,
                // so it must be deployed alongside the binaries.
                string fullPath = AppDomain.CurrentDomain.BaseDirectory + @"方正API\数字化学中心资产运营系统对接参数.txt";
                if (!File.Exists(fullPath))
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "数字化学中心资产运营系统对接参数文件不存在！";
                    return msg;
                }

                // FileShare.ReadWrite lets the file be read even while another process holds it
                // open for writing.
                FileStream fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader sr = new StreamReader(fileStream, Encoding.Default);
                // The file is read positionally: user, AppId, ccid, poscode, secretKey, one per
                // line. Each key= prefix is stripped when present, and a line without it is used
                // as-is.
                user = sr.ReadLine();
                if (!String.IsNullOrEmpty(user) && user.StartsWith("user="))
                    user = user.Replace("user=", "");

                AppId = sr.ReadLine();
                if (!String.IsNullOrEmpty(AppId) && AppId.StartsWith("AppId="))
                    AppId = AppId.Replace("AppId=", "");

                ccid = sr.ReadLine();
                if (!String.IsNullOrEmpty(ccid) && ccid.StartsWith("ccid="))
                    ccid = ccid.Replace("ccid=", "");

                poscode = sr.ReadLine();
                if (!String.IsNullOrEmpty(poscode) && poscode.StartsWith("poscode="))
                    poscode = poscode.Replace("poscode=", "");

                secretKey = sr.ReadLine();
                if (!String.IsNullOrEmpty(secretKey) && secretKey.StartsWith("secretKey="))
                    secretKey = secretKey.Replace("secretKey=", "");

                //至此关闭关闭流
                sr.Close();
                sr.Dispose();
                fileStream.Close();
                fileStream.Dispose();

                //获取Token
                json = "{\"REQ_HEAD\":{\"action\":\"getToken\",\"user\":\"" + user + "\",\"authCode\":\"" + CryptHelper.GetMD5(user + CryptHelper.GetMD5(AppId)) + "\"},\"REQ_BODY\":{}}";
                // The token request's authCode is MD5(user + MD5(AppId)), so user and AppId must
                // match what the gateway has registered.
                tokenjson = "";
                ErrorMessage = "";
                // PostWebRequests fills tokenjson through the ref argument; the token response is
                // parsed without a prefix check.
                HttpHelper.PostWebRequests(URL, json, Encoding.GetEncoding("utf-8"), ref ErrorMessage, ref tokenjson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);

                // A code of "0" means success, and any other code stops here with the gateway's
                // message.
                ICRMGetTokenResult tokenResult = JsonTools.JavaJsonToObject<ICRMGetTokenResult>(tokenjson);
                if (tokenResult.code != "0")
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "获取Token失败:" + tokenResult.message;
                    return msg;
                }

                //查询会员储值账户
                json = "{\"REQ_HEAD\":{\"action\":\"queryMember\",\"user\":\"" + HttpUtility.JavaScriptStringEncode(user) + "\",\"token\":\"" + HttpUtility.JavaScriptStringEncode(tokenResult.token) + "\",\"ccid\":\"" + HttpUtility.JavaScriptStringEncode(ccid) + "\"},\"REQ_BODY\":{\"cardId\":\"" + HttpUtility.JavaScriptStringEncode(cardId) + "\"}}";
                // The member query response is deserialized into the same result type, since it
                // carries code, message and memberList.
                tokenjson = "";
                HttpHelper.PostWebRequests(URL, json, Encoding.GetEncoding("utf-8"), ref ErrorMessage, ref tokenjson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // The prefix check rejects anything that is not JSON starting with a code field,
                // and that raw text is returned verbatim in Msg.
                if (!tokenjson.StartsWith("{\"code\""))
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "HttpHelper.PostWebRequests请求失败" + tokenjson;
                    return msg;
                }

                ICRMGetTokenResult memberResult = JsonTools.JavaJsonToObject<ICRMGetTokenResult>(tokenjson);
                // A nonzero code, a missing list or an empty list are all treated as the account
                // not existing.
                if (memberResult.code != "0" || memberResult.memberList == null || memberResult.memberList.Count == 0)
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "会员的教育储值账户不存在!";
                    return msg;
                }

                //储值卡支付
                json = "{\"REQ_HEAD\":{\"action\":\"salesPayment\",\"user\":\"" + HttpUtility.JavaScriptStringEncode(user) + "\",\"token\":\"" + HttpUtility.JavaScriptStringEncode(tokenResult.token) + "\",\"ccid\":\"" + HttpUtility.JavaScriptStringEncode(ccid) + "\"},\"REQ_BODY\":{\"secretKey\":\"" + HttpUtility.JavaScriptStringEncode(secretKey) + "\",\"poscode\":\"" + HttpUtility.JavaScriptStringEncode(poscode) + "\",\"payDate\":\"" + HttpUtility.JavaScriptStringEncode(payDate) + "\",\"cardId\":\"" + HttpUtility.JavaScriptStringEncode(cardId) + "\",\"authCode\":\"" + CryptHelper.GetMD5(pwd) + "\",\"fee\":\"" + payAmt + "\",\"voucherNo\":\"" + HttpUtility.JavaScriptStringEncode(voucherNo) + "\",\"cashierNo\":\"" + HttpUtility.JavaScriptStringEncode(cashierNo) + "\"}}";
                // The password is sent only as its MD5 hash. The fee is payAmt converted with the
                // current culture, so 12.50 becomes "12.50", or "12,50" under a comma-decimal
                // culture.
                tokenjson = "";
                HttpHelper.PostWebRequests(URL, json, Encoding.GetEncoding("utf-8"), ref ErrorMessage, ref tokenjson, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                // A successful payment response must begin with the salesTradeNo field; anything
                // else is reported as a failed request.
                if (!tokenjson.StartsWith("{\"salesTradeNo\""))
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "HttpHelper.PostWebRequests请求失败" + tokenjson;
                    return msg;
                }

                ICRMPayResult result = JsonTools.JavaJsonToObject<ICRMPayResult>(tokenjson);
                // A trade number below 1 is treated as failure even when the response parsed.
                if (result.salesTradeNo < 1L)
                {
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "HttpHelper.PostWebRequests请求失败" + tokenjson;
                    return msg;
                }

                msg = new W82RetMsg();

                msg.State = true;
                // The remaining balance is computed locally from the balance queried before
                // paying, using only the first member entry; for example, 100.00 - 12.50 gives
                // "87.50".
                msg.Msg = (memberResult.memberList[0].balance - payAmt).ToString();
            }
            catch (Exception ex)
            {
                // Any exception, including file, network or parse errors, yields State false with
                // the full exception text appended.
                msg = new W82RetMsg();
                msg.State = false;
                msg.Msg = "调用数字化学中心会员消费接口失败！" + ex.ToString();
            }
            return msg;
        }
    }
}
