/*
 * Sends SMS messages and queries account state over HTTP for one SMS gateway, using the account
 * and password held in SendSmsHelper.smsSender. Every request puts all parameters, including the
 * password as a lowercase 32-character MD5 hex digest, into the query string of a POST. That POST
 * is made by the one-argument SendMessage, which returns either the response body or the exception
 * text. A send first reads a message id from _mst.txt in the application base directory through
 * ReadMsgID, and only a "000" reply stores that id back through Write. The status methods map the
 * reply's leading code to a bool and a text in the ref msg, leaving the raw reply in msg for codes
 * they do not recognise.
 */
using System;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using System.Web.Security;
using System.Text;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.Sms.KLT
{
    public class KLTShortMessageHelper
    {
        #region 发送组件

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="content"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool SendMessage(string mobileNo, string sendData, string data, string time, bool isTiming, ref string msg)
        {
            // Stays 0 when _mst.txt is missing or has no account line, because ReadMsgID then
            // leaves it unchanged.
            int msgId = 0;
            bool bFlag = true;

            // Without an account the method stops here, before touching the id file or making any
            // request.
            if (string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
            {
                msg = "未配置短信参数";
                bFlag = false;
                return bFlag;
            }

            //本方法用于发送短信，Write用于写入短信接口Id到TXT文件中。
            ReadMsgID(SendSmsHelper.smsSender.SenderAccount, ref msgId);

            string url = "http://sms.example/msg/send";
            string post;

            // The timed form adds sendData, data and time; here sendData is encoded without
            // trimming, while content is always the trimmed text.
            if (!isTiming)
            {
                post = "account=" + UrlEncodeValue(SendSmsHelper.smsSender.SenderAccount.Trim()) + "&pswd=" + MD5_Encrypt(SendSmsHelper.smsSender.SenderPassWord.Trim(), 32) + "&mobile=" + UrlEncodeValue(mobileNo.Trim()) + "&msgId=" + msgId + "&content=" + System.Web.HttpUtility.UrlEncode(sendData.Trim(), System.Text.Encoding.GetEncoding("utf-8"));
            }
            else
            {
                post = "account=" + UrlEncodeValue(SendSmsHelper.smsSender.SenderAccount.Trim()) + "&pswd=" + MD5_Encrypt(SendSmsHelper.smsSender.SenderPassWord.Trim(), 32) + "&mobile=" + UrlEncodeValue(mobileNo.Trim()) + "&msgId=" + msgId + "&sendData=" + UrlEncodeValue(sendData) + "&data=" + UrlEncodeValue(data) + "&time=" + UrlEncodeValue(time) + "&content=" + System.Web.HttpUtility.UrlEncode(sendData.Trim(), System.Text.Encoding.GetEncoding("utf-8"));
            }

            // All parameters travel in the query string, so the POST body stays empty.
            url = url + "?" + post;

            msg = SendMessage(url);
            // The reply is compared exactly as returned, without the trimming or three-character
            // prefix the status methods use, so only a body of exactly "000" counts as success.
            string errorCode = msg;

            switch (errorCode)
            {
                case "000":
                    msg = "手机短信发送成功";
                    bFlag = true;
                    // Example: a file holding "account=41" makes ReadMsgID yield 42, the request
                    // carries msgId=42, and on "000" this stores "account=42".
                    Write(SendSmsHelper.smsSender.SenderAccount, msgId);
                    break;
                case "1":
                    msg = "短信发送失败";
                    bFlag = false;
                    break;
                case "-2":
                    msg = "预定时间超过3天";
                    bFlag = false;
                    break;
                case "-3":
                    msg = "参数不正确";
                    bFlag = false;
                    break;
                case "-4":
                    msg = "短信内容超过500字";
                    bFlag = false;
                    break;
                case "-5":
                    msg = "账号余额不足";
                    bFlag = false;
                    break;
                case "-6":
                    msg = "IP鉴权失败";
                    bFlag = false;
                    break;
                case "-7":
                    msg = "被系统屏蔽的手机号码";
                    bFlag = false;
                    break;
                // Unknown codes, and exception text from a failed request, stay in msg as they
                // are.
                default:
                    bFlag = false;
                    break;
            }
            return bFlag;
        }

        private static string UrlEncodeValue(string value)
        {
            // Null passes through, and string concatenation turns it into an empty value, so a
            // null data gives "&data=" in the query.
            return value == null ? null : System.Web.HttpUtility.UrlEncode(value, System.Text.Encoding.GetEncoding("utf-8"));
        }

        /// <summary>
        /// Immediate send: data and time are null and ignored because isTiming is false.
        /// </summary>
        public bool SendMessage(string mobileNo, string sendData, ref string msg)
        {
            return this.SendMessage(mobileNo, sendData, null, null, false, ref msg);
        }

        /// <summary>
        /// Scheduled send: data and time are passed to the gateway as the data and time parameters.
        /// </summary>
        public bool SendMessageOfDate(string mobileNo, string sendData, string data, string time, ref string msg)
        {
            return this.SendMessage(mobileNo, sendData, data, time, true, ref msg);
        }

        private string SendMessage(string formUrl)
        {
            string r = string.Empty;
            // Any failure, including an HTTP error status that GetResponse raises as a
            // WebException, returns the exception text instead of throwing, so callers see it as
            // an unrecognised code.
            try
            {
                // A new cookie container per call means no cookies carry over from one request to
                // the next.
                CookieContainer cookie = new CookieContainer();
                HttpWebRequest request = WebRequest.Create(formUrl) as HttpWebRequest;
                request.Method = "post";
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = "Mozilla/5.0";
                request.CookieContainer = cookie;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader objReader = new StreamReader(response.GetResponseStream());
                r = objReader.ReadToEnd();
                response.Close();
                objReader.Close();

                return r;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        #endregion 发送组件

        #region 获取状态

        /// <summary>
        /// 获取是否还能发短信
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GetSendSmsStatus(ref string msg)
        {
            bool b = false;
            string errorCode = string.Empty;
            if (string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
            {
                b = false;
                msg = "未配置短信参数";
                return b;
            }
            else
            {
                string post = "http://sms.example/msg/send?action=GETSENDSMSSTATUS&account=" + SendSmsHelper.smsSender.SenderAccount.Trim() + "&pswd=" + MD5_Encrypt(SendSmsHelper.smsSender.SenderPassWord.Trim(), 32);
                msg = SendMessage(post);
                // Only the first three characters of the trimmed reply form the code, and a
                // shorter reply is used whole. So case "1" matches only a reply that trims to
                // exactly "1", while "100" gives "100" and falls to default.
                errorCode = msg.Trim().Length < 3 ? msg.Trim() : msg.Trim().Substring(0, 3);
            }

            switch (errorCode)
            {
                case "1":
                    b = true;
                    msg = "手机短信发送成功";
                    break;
                // Any other code returns false with the raw reply left in msg.
                default:
                    b = false;
                    break;
            }

            return b;
        }

        /// <summary>
        /// 获取是否还能发短信
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GetSendSms(ref string msg)
        {
            bool b = false;
            string errorCode = string.Empty;
            if (string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
            {
                b = false;
                msg = "未配置短信参数";
                return b;
            }
            else
            {
                string post = "http://sms.example/msg/send?action=GETBALANCE&account=" + SendSmsHelper.smsSender.SenderAccount.Trim() + "&pswd=" + MD5_Encrypt(SendSmsHelper.smsSender.SenderPassWord.Trim(), 32);
                msg = SendMessage(post);
                // A reply such as "000,250" yields "000", returns true and replaces msg, so the
                // text after the code no longer reaches the caller.
                errorCode = msg.Trim().Length < 3 ? msg.Trim() : msg.Trim().Substring(0, 3);
            }

            switch (errorCode)
            {
                case "000":
                    b = true;
                    msg = "查询成功";
                    break;
                case "1":
                    b = false;
                    msg = "账户信息错误";
                    break;
                default:
                    b = false;
                    break;
            }


            return b;
        }

        /// <summary>
        /// 检查下账号能否正常发送短信
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool CheckAccountSend(ref string msg)
        {
            bool b = false;
            string errorCode = string.Empty;
            if (string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
            {
                b = false;
                msg = "未配置短信参数";
                return b;
            }
            else
            {
                string post = "http://sms.example/msg/send?action=CheckAccountSend&account=" + SendSmsHelper.smsSender.SenderAccount.Trim() + "&pswd=" + MD5_Encrypt(SendSmsHelper.smsSender.SenderPassWord.Trim(), 32);
                msg = SendMessage(post);
                errorCode = msg.Trim().Length < 3 ? msg.Trim() : msg.Trim().Substring(0, 3);
            }

            switch (errorCode)
            {
                case "000":
                    b = true;
                    break;
                case "1":
                    b = false;
                    msg = "无发送权限";
                    break;
                // Other codes leave b false and the raw reply in msg.
                default:
                    break;
            }

            return b;
        }

        #endregion 获取状态

        #region 辅助方法

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="str">待加密的字符串</param>
        /// <param name="code">表示是16位还是32位</param>
        /// <returns></returns>
        public static string MD5_Encrypt(string str, int code)
        {
            // Any code other than 16 or 32 returns str unhashed; for example MD5_Encrypt("abc", 8)
            // gives "abc".
            if (code == 16)
            {
                //16位MD5加密（取32位加密的9~25字符）
                return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower().Substring(8, 16);
            }
            else if (code == 32)
            {
                //32位加密
                return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower();
            }

            return str;
        }

        /// <summary>
        /// 灵动短信接口专用方法，只有灵动短信才会调用
        /// 接口返回异常时候，需要获取文本的信息，以便运维人员查阅到底是那条短信出现了问题
        /// 文件名格式    _mst.txt
        /// 文件内容格式  account=msgId
        /// </summary>
        /// <param name="account"></param>
        /// <param name="msgId"></param>
        public void ReadMsgID(string account, ref int msgId)
        {
            // The file is shared with Write; each line of the form account=N is read as a stored
            // id.
            String _path = AppDomain.CurrentDomain.BaseDirectory + "_mst.txt";
            if (!File.Exists(_path))
            {
                // A missing file is created empty and msgId keeps the caller's value, which the
                // private SendMessage sets to 0.
                File.Create(_path).Close();
                return;
            }

            FileStream fs = new FileStream(_path, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            string msg = sr.ReadLine();
            if (msg != null)
            {
                do
                {
                    String[] arrMsg = msg.Split('=');
                    // The key matched is the literal text "account", and the last matching line
                    // wins. A non-numeric value makes int.Parse throw, and a bare "account" with
                    // no '=' makes arrMsg[1] throw; either exception leaves this method and the
                    // private SendMessage.
                    if (arrMsg[0].Trim() == "account")
                    {
                        msgId = int.Parse(arrMsg[1]) + 1;
                    }
                    // Reading stops at end of file or at the first empty line, so lines after a
                    // blank one are never read.
                    msg = sr.ReadLine();
                }
                while (msg != null && msg != "");
            }
            sr.Close();
            sr.Dispose();
            fs.Close();
            fs.Dispose();
        }

        /// <summary>
        /// 写入短信接口Id到程序目录_mst.txt文件
        /// </summary>
        /// <param name="account"></param>
        /// <param name="msgId"></param>
        public void Write(string account, int msgId)
        {
            // Errors here are logged rather than thrown, so a failed write after an accepted send
            // still leaves SendMessage reporting success.
            string _path = AppDomain.CurrentDomain.BaseDirectory + "_mst.txt";
            try
            {
                //文件是否已经存在
                if (!File.Exists(_path))
                {
                    //创建文件
                    File.Create(_path).Close();
                }
                //根据指定的路径操作文件
                FileStream fs = new FileStream(_path, FileMode.Open);

                // FileMode.Open starts at position zero, so the line is written over the beginning
                // of the existing content.
                StreamWriter sw = new StreamWriter(fs);
                // The key written is the literal "account", which is the key ReadMsgID looks for.
                sw.WriteLine("account=" + msgId);
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("发送短信", ex.ToString());
            }
        }

        #endregion
    }
}
