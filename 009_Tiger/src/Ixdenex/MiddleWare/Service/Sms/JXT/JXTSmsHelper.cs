/*
 * Sends an SMS through an HTTP gateway using the shared sender settings in
 * SendSmsHelper.smsSender, and turns the gateway's reply into a message and a success flag. Both
 * public methods lead to the private object-typed SendMessage: one sends at once, the other passes
 * a date, a time and the timing flag. That method builds the query string, calls the string
 * overload for the HTTP round trip, and then maps the XML reply code. The string overload returns
 * either the response body or the exception text, and msg carries that text or its description
 * back through the ref parameter.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using Tiger.MiddleWare.Service.BLL;
using System.Web;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.Sms.JXT
{
    /// <summary>
    /// 短信接口助手类
    /// </summary>
    public class JXTSmsHelper
    {
        /// <summary>
        /// 向指定的手机号码发送指定的内容
        /// </summary>
        /// <param name="mobileNo">手机号</param>
        /// <param name="sendData">短信内容</param>
        /// <param name="msg">提示信息</param>
        /// <returns>true:成功 false:失败</returns>
        public static bool SendMessage(string mobileNo, string sendData, ref string msg)
        {
            // Null date and time with isTiming false select the immediate query form, so the date
            // and time are never read.
            return SendMessage(mobileNo, sendData, null, null, false, ref msg);
        }
        /// <summary>
        /// 向指定的手机号码发送指定的内容,并且指定发送时间
        /// </summary>
        /// <param name="mobileNo">手机号</param>
        /// <param name="sendData">发送内容</param>
        /// <param name="data">发送日期；日期格式yyyy-mm-dd，如2013-01-04</param>
        /// <param name="time">发送时间；日期格式hh:mm:ss，如13:16：12</param>
        /// <param name="msg">提示消息</param>
        /// <returns>true:成功 false:失败</returns>
        public static bool SendMessageOfDate(string mobileNo, string sendData, string data, string time ,ref string msg)
        {
            // Date and time are copied into the query as given, with no encoding or checking, so
            // they must already be in the gateway's format.
            return SendMessage(mobileNo, sendData, data, time, true, ref msg);
        }
        /// <summary>
        /// 发送短信实现
        /// </summary>
        /// <param name="mobileNo">手机号</param>
        /// <param name="sendData">短信内容</param>
        /// <param name="data">短信时间 日期格式yyyy-mm-dd，如2013-01-04</param>
        /// <param name="time">短信时间 日期时间hh:mm:ss，如13:45:09</param>
        /// <param name="msg">提示消息</param>
        /// <returns>true:成功 false:失败</returns>
        private static bool SendMessage(object mobileNo, object sendData, object data, object time, bool isTiming, ref string msg)
        {
            bool success = false;
            string fUrl = string.Empty;
            string strSendUrl = string.Empty;

            // Without an account no request is made. mobileNo, sendData and the password must be
            // non-null strings, because they are cast and trimmed before the try block.
            if (string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
            {
                msg = "账户为空!";
                return false;
            }

            fUrl = SendSmsHelper.smsSender.ServiceUrl;

            // The timed form puts data and time before Content. The immediate form ends with an
            // empty data parameter, for example Sn=A&Pwd=P&Mobile=M&Content=...&data=.
            if (isTiming)
            {
                // Only Content is URL-encoded, from its GB18030 bytes, so Chinese text becomes
                // percent-escaped byte pairs. Account, password and mobile are only trimmed.
                strSendUrl = "Sn=" + SendSmsHelper.smsSender.SenderAccount.Trim() + "&Pwd=" + SendSmsHelper.smsSender.SenderPassWord.Trim() + "&Mobile=" + ((string)mobileNo).Trim()
                         + "&data=" + (string)data + "&time=" + (string)time + "&Content=" + HttpUtility.UrlEncode(((string)sendData).Trim(), System.Text.Encoding.GetEncoding("GB18030"));
            }
            else
            {
                strSendUrl = "Sn=" + SendSmsHelper.smsSender.SenderAccount.Trim() + "&Pwd=" + SendSmsHelper.smsSender.SenderPassWord.Trim() + "&Mobile=" + ((string)mobileNo).Trim()
                      + "&Content=" + HttpUtility.UrlEncode(((string)sendData).Trim(), System.Text.Encoding.GetEncoding("GB18030")) + "&data=";
            }

            // All parameters travel in the URL query, even though the request is a POST with no
            // body.
            fUrl = fUrl + "?" + strSendUrl;

            try
            {
                //接收返回参数
                msg = SendMessage(fUrl);
                // Any reply containing "Error" ends the call as a failure, with msg holding the
                // raw text, before XML parsing is tried.
                if (msg.IndexOf("Error") > -1)
                {
                    success = false;
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(msg);
                // InnerText joins every text node, so a reply whose root holds only a code yields
                // that code, such as "0".
                string replyCode = doc.InnerText;
                switch (replyCode)
                {
                    case "-1":
                        msg = "序列号错误";
                        success = false;
                        break;
                    case "-2":
                        msg = "提交内容与公众平台模板不匹配";
                        success = false;
                        break;
                    case "-3":
                        msg = "余额不足";
                        success = false;
                        break;
                    case "Error:-9":
                        msg = "必填参数有空值";
                        success = false;
                        break;
                    // Only this case, and a positive number in the default case, return true.
                    case "0":
                        msg = "成功";
                        success = true;
                        break;
                    case "Error:-6":
                        msg = "账户已过期";
                        success = false;
                        break;
                    case "Error:112":
                        msg = "短信内容超长";
                        success = false;
                        break;
                    case "Error:121":
                        msg = "发送内容不能为空";
                        success = false;
                        break;
                    case "Error:-4":
                        msg = "提交错误";
                        success = false;
                        break;
                    case "Error:-8":
                        msg = "账户状态不可用";
                        success = false;
                        break;
                    case "Error:-7":
                        msg = "发送内容和报备信息不相符";
                        success = false;
                        break;
                    case "-10":
                        msg = "IP与申请签名时候IP不对应";
                        success = false;
                        break;
                    default:
                        // An unlisted reply counts as success only when it is a positive number,
                        // the identifier the gateway gives an accepted message; msg keeps the raw
                        // reply.
                        long messageId;
                        success = long.TryParse(replyCode, out messageId) && messageId > 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions such as a reply that is not XML are logged to the database under
                // "g101", and the exception message replaces msg.
                GlobalHelper._Global.WriterErrorLogToDataBase("g101", "P_SendMessageError: " + ex.Message);
                msg = ex.Message;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Performs the HTTP POST and returns the response body. If it fails, it returns the
        /// exception text instead of throwing, so callers can only tell failure from the content.
        /// </summary>
        private static string SendMessage(object formUrl)
        {
            string result = null;
            try
            {
                // A new cookie container for each call means no cookies carry over between sends.
                CookieContainer cookie = new CookieContainer();
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create((string)formUrl);

                req.Method = "POST";

                // Turning off keep-alive closes the connection after each request.
                req.KeepAlive = false;

                //允许使用重定向
                req.AllowAutoRedirect = true;

                // No request body is written, so this only labels an empty POST.
                req.ContentType = "text/xml";

                req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.0; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                req.CookieContainer = cookie;

                //get 返回的网页结果
                HttpWebResponse myResp = (HttpWebResponse)req.GetResponse();

                // The reader decodes as UTF-8 unless a byte order mark says otherwise, whatever
                // charset the response header declares.
                StreamReader stm = new StreamReader(myResp.GetResponseStream());
                result = stm.ReadToEnd();
                myResp.Close();
                stm.Close();
                return result;
            }
            catch (Exception ex)
            {
                String err = ex.ToString();
                return err;
            }
        }
    }
}
