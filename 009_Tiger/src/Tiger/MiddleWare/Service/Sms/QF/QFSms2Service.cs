/*
 * Sends text and voice messages through an HTTP API and queries their delivery states, using the
 * account and password held in SendSmsHelper.smsSender for every request. Each request is a string
 * built from the account, an MD5 hex digest of the password and query parameters, which PostHttp
 * posts as a UTF-8 form body before returning the trimmed or raw reply. Before posting, the two
 * send methods call ReadMsgID to load a sequence number from a text file in the application's base
 * directory. Only a reply of exactly "0" makes them call Write to store that number back. The two
 * GetSendSmsState overloads post a query and turn each statement node of the XML reply into a
 * DataTable row.
 */
namespace Tiger.MiddleWare.Service.Sms.QF
{
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using Tiger.MiddleWare.Models;
    using Tiger.MiddleWare.Service.BLL;

    /// <summary>
    /// 渠峰数字电信短信接口
    /// </summary>
    internal class QFSms2Service
    {
        /// <summary>
        /// 根据Url发出请求，通过Post方法
        /// </summary>
        /// <param name="postContent">请求参数</param>
        /// <param name="url">Post Url</param>
        /// <returns>返回数据结果</returns>
        private string PostHttp(string postContent, string url)
        {
            // Any exception is rethrown to the caller. The send methods catch it and report it
            // through msg, but the state queries let it escape.
            try
            {
                string resultData = string.Empty;

                // The body is UTF-8, and the response is read as UTF-8 below.
                UTF8Encoding encoding = (UTF8Encoding)Encoding.GetEncoding("UTF-8");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                // Timeout is in milliseconds, so 1000000 allows about 16.7 minutes before
                // GetResponse gives up.
                request.Timeout = 1000000;
                byte[] payload = encoding.GetBytes(postContent);

                // ContentLength counts bytes, not characters, and must be set before
                // GetRequestStream. For example, two Chinese characters become 6 UTF-8 bytes.
                request.ContentLength = payload.Length;
                Stream writer = request.GetRequestStream();

                // The body must be fully written and its stream closed before GetResponse is
                // called.
                writer.Write(payload, 0, payload.Length);
                writer.Close();
                // GetResponse throws WebException for HTTP error statuses, so only successful
                // replies reach the reader.
                WebResponse response = (HttpWebResponse)request.GetResponse();
                Stream s = response.GetResponseStream();
                using (StreamReader myStreamReader = new StreamReader(s, Encoding.UTF8))
                {
                    resultData = myStreamReader.ReadToEnd();

                    myStreamReader.Close();
                }
                s.Close();
                response.Close();

                return resultData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="mobile">手机号码</param>
        /// <param name="data">发送短信内容</param>
        /// <param name="dateTime">指定日期和时间发送,格式为yyyy-MM-dd HH:mm:ss。空则是立即发送</param>
        /// <param name="msg">返回的状态信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendMessage(string mobile, string data, string dateTime, ref string msg)
        {
            // Stays false unless the reply check below succeeds. The catch block also forces it to
            // false.
            bool resultBool = false;
            try
            {
                int msgId = 0;
                bool IsSendSucess = true;
                //1.获取流水信息，以便于跟这次请求做月份的比较取值
                //读取文件上次的流水号信息
                if (!string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
                {
                    // msgId starts at 0. ReadMsgID replaces it with the stored value plus one, or
                    // leaves it at 0 when the file had to be created.
                    ReadMsgID(SendSmsHelper.smsSender.SenderAccount, ref msgId);
                }
                else
                {
                    msg = "SenderAccount为空";
                    return false;
                }
                StringBuilder strData = new StringBuilder();
                // Only the 32-character lowercase MD5 hex of the password goes into the path,
                // never the password itself.
                strData.AppendFormat("api/{0}/{1}/sendsms", SendSmsHelper.smsSender.SenderAccount, EncryptTomd5(SendSmsHelper.smsSender.SenderPassWord));
                strData.AppendFormat("&time={0}", string.IsNullOrEmpty(dateTime) ? "" : dateTime);
                strData.AppendFormat("", new object[0]);
                strData.AppendFormat("?number={0}", mobile);
                // Uri.EscapeDataString percent-encodes the content, for example a space becomes
                // %20. The mobile number and time are appended without escaping.
                strData.AppendFormat("&contents={0}", Uri.EscapeDataString(data));
                strData.AppendFormat("", msgId);
                strData.Append("");
                strData.Append("");

                // Trim strips surrounding whitespace and line breaks so the reply can be compared
                // exactly.
                string result = PostHttp(strData.ToString(), "http://api100.vcfcn.com/").Trim();
                // Only an exact "0" counts as success, and only then is msgId persisted. After a
                // failed send the file is unchanged, so the next call reads the same number again.
                if (result == "0")
                {
                    IsSendSucess = true;
                    msg = "";
                    Write(SendSmsHelper.smsSender.SenderAccount, msgId);
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else
                {
                    // Any reply not matched above is treated as failure.
                    IsSendSucess = false;
                    msg = "返回的数据：args:";
                }
                resultBool = IsSendSucess;
            }
            catch (Exception ex)
            {
                // msg receives the full exception text, including the stack trace, whether the
                // failure came from the file read, the request or the response.
                msg = "发生异常：" + ex.ToString();
                resultBool = false;
            }
            return resultBool;
        }

        /// <summary>
        /// 发送语音短信
        /// </summary>
        /// <param name="mobile">手机号码</param>
        /// <param name="data">发送短信内容</param>
        /// <param name="msg">返回的状态信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendVoiceMessage(string mobile, string data, ref string msg)
        {
            // Follows the same read, post, check and persist sequence as SendMessage, but posts to
            // the sendvoice path.
            bool resultBool = false;
            try
            {
                int msgId = 0;
                bool IsSendSucess = true;
                //1.获取流水信息，以便于跟这次请求做月份的比较取值
                //读取文件上次的流水号信息
                if (!string.IsNullOrEmpty(SendSmsHelper.smsSender.SenderAccount))
                {
                    ReadMsgID(SendSmsHelper.smsSender.SenderAccount, ref msgId);
                }
                else
                {
                    msg = "SenderAccount为空";
                    return false;
                }
                StringBuilder strData = new StringBuilder();
                strData.AppendFormat("api/{0}/{1}/sendvoice", SendSmsHelper.smsSender.SenderAccount, EncryptTomd5(SendSmsHelper.smsSender.SenderPassWord));
                strData.Append("");
                strData.Append("");
                strData.Append("");
                strData.Append("");
                strData.Append("");
                strData.Append("");
                strData.Append("");
                // data goes in as the code value without escaping, unlike the contents parameter
                // in SendMessage.
                strData.AppendFormat("&code={0}", data);
                strData.Append("");
                strData.AppendFormat("?number={0}", mobile);
                strData.AppendFormat("", msgId);

                string result = PostHttp(strData.ToString(), "http://api100.vcfcn.com/").Trim();
                // As in SendMessage, msgId is written back only on a "0" reply.
                if (result == "0")
                {
                    IsSendSucess = true;
                    msg = "";
                    Write(SendSmsHelper.smsSender.SenderAccount, msgId);
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else if (result == "")
                {
                    IsSendSucess = false;
                    msg = "";
                }
                else
                {
                    IsSendSucess = false;
                    msg = "返回的数据：args:";
                }
                resultBool = IsSendSucess;
            }
            catch (Exception ex)
            {
                msg = "发生异常：" + ex.ToString();
                resultBool = false;
            }
            return resultBool;
        }

        /// <summary>
        /// 从文件读取上次的流水号信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadMsgID(string account, ref int msgId)
        {
            // Write builds the same path, so the two methods share one file.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + ".txt";
            if (File.Exists(filePath))
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    StreamReader reader = new StreamReader(fileStream);
                    string FileContent = reader.ReadLine();
                    while (FileContent != null)
                    {
                        // A line is split on '=' and the text after the first '=' is parsed.
                        // int.Parse throws FormatException on non-numeric text, which SendMessage
                        // and SendVoiceMessage catch.
                        string[] strs = FileContent.Split('=');
                        if (strs[0].Trim() == "")
                        {
                            // A stored "=41" yields 42. If several lines match, the last one read
                            // wins.
                            msgId = int.Parse(strs[1]) + 1;
                        }
                        FileContent = reader.ReadLine();
                        // Reading stops at the first empty line, so any lines after it are
                        // ignored.
                        if (FileContent == "")
                        {
                            break;
                        }
                    }
                    //关闭流 释放资源
                    reader.Close();
                    reader.Dispose();
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            else
            {
                // File.Create returns an open stream. Closing it at once releases the handle so
                // Write can open the file later.
                File.Create(filePath).Close();
                return;
            }
        }

        /// <summary>
        /// 把流水号通过文件写入到Service目录下
        /// </summary>
        /// <param name="msgId">流水号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(string account, int msgId)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + ".txt";
            try
            {
                if (!File.Exists(filePath))
                {
                    File.Create(filePath).Close();
                }
                // FileMode.Open writes from position 0 without truncating, so the new line
                // overwrites the start of the existing content. For example, "=41" becomes "=42".
                FileStream FS = new FileStream(filePath, FileMode.Open);
                StreamWriter SW = new StreamWriter(FS);
                // WriteLine adds a line break after the number, so ReadLine reads it back as one
                // line.
                SW.WriteLine("=" + msgId);

                SW.Close();
                SW.Dispose();
                FS.Close();
                FS.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged to the database and swallowed, so a failed write does not
                // change the send method's result.
                GlobalHelper._Global.WriterErrorLogToDataBase("QFSms2Service", ex.ToString());
            }
        }

        /// <summary>
        /// 32位MD5加密
        /// </summary>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EncryptTomd5(string strPassword)
        {
            // ASCIIEncoding replaces non-ASCII characters with '?', so passwords that differ only
            // in such characters hash the same.
            ASCIIEncoding ascii = new ASCIIEncoding();
            string str = "";
            byte[] byte_arr = ascii.GetBytes(strPassword);
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(byte_arr);
            for (int i = 0; i < hash.Length; i++)
            {
                // Bytes below 16 get a leading zero, so 0x0a becomes "0a" rather than "a". The
                // digest is always 32 hex characters (16 bytes times 2).
                if (hash[i] < 16)
                {
                    str = str + "0" + hash[i].ToString("x");
                }
                else
                {
                    str = str + hash[i].ToString("x");
                }
            }
            return str;
        }

        /// <summary>
        /// 把文件流转为base64加密
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatToBase64(string FilePath)
        {
            // The whole file is read into memory and Base64-encoded, which takes 4 characters per
            // 3 bytes. For example, 300 bytes become 400 characters.
            string base64Data = string.Empty;
            using (FileStream fs = new FileStream(FilePath, FileMode.Open))
            {
                byte[] FileContent = new byte[fs.Length];
                fs.Read(FileContent, 0, (int)fs.Length);
                base64Data = Convert.ToBase64String(FileContent);
                fs.Close();
            }
            return base64Data;
        }

        /// <summary>
        /// Queries delivery states for a time window, one page at a time, and returns one row per
        /// statement node in the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetSendSmsState(DateTime startDate, DateTime endDate, int pageSize, int pageIndex)
        {
            DataTable dtResult = null;
            IEnumerator ienum = null;
            try
            {
                // Every row has three string columns filled from child nodes of one statement
                // element.
                dtResult = new DataTable("statement");
                dtResult.Columns.Add("mobile", typeof(String));
                dtResult.Columns.Add("statustext", typeof(String));
                dtResult.Columns.Add("", typeof(String));

                StringBuilder strData = new StringBuilder();
                strData.AppendFormat("api/{0}/{1}/getstate", SendSmsHelper.smsSender.SenderAccount, EncryptTomd5(SendSmsHelper.smsSender.SenderPassWord));

                // AppendFormat renders the DateTime values with the current culture's default
                // format.
                strData.AppendFormat("?starttime={0}", startDate);
                strData.AppendFormat("&endtime={0}", endDate);
                strData.AppendFormat("&pageSize={0}", pageSize);
                strData.AppendFormat("&pageIndex={0}", pageIndex);
                strData.Append("");
                string data_json = PostHttp(strData.ToString(), "http://api100.vcfcn.com/");
                XmlDocument xml = new XmlDocument();
                // LoadXml throws XmlException if the reply is not well-formed XML. Nothing here
                // catches it, but the finally block still runs.
                xml.LoadXml(data_json);
                // "//statement" matches statement elements at any depth, and each match adds one
                // row.
                ienum = xml.SelectNodes("//statement").GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlNode xn = (XmlNode)ienum.Current;
                    DataRow row = dtResult.NewRow();
                    // SelectSingleNode returns null when a child is missing, and InnerText then
                    // throws NullReferenceException for the whole call.
                    row["mobile"] = xn.SelectSingleNode(".//number").InnerText.ToString();
                    row["statustext"] = xn.SelectSingleNode(".//statustext").InnerText.ToString();
                    row[""] = xn.SelectSingleNode("").InnerText.ToString();
                    dtResult.Rows.Add(row);
                }
                return dtResult;
            }
            finally
            {
                // Disposes the enumerator the way a foreach loop would, even when parsing throws
                // partway.
                if (ienum is IDisposable)
                {
                    (ienum as IDisposable).Dispose();
                }
            }
        }

        /// <summary>
        /// Queries delivery states for a range of sequence ids and parses the reply into the same
        /// three-column table as the time-window overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetSendSmsState(int startSearchId, int endSearchId)
        {
            DataTable dtResult = null;
            IEnumerator ienum = null;
            try
            {
                dtResult = new DataTable("statement");
                dtResult.Columns.Add("mobile", typeof(String));
                dtResult.Columns.Add("statustext", typeof(String));
                dtResult.Columns.Add("", typeof(String));
                StringBuilder strData = new StringBuilder();
                // This query's path starts with "state/" rather than the "api/" prefix used by the
                // other requests.
                strData.AppendFormat("state/{0}/{1}/getbyseqids", SendSmsHelper.smsSender.SenderAccount, EncryptTomd5(SendSmsHelper.smsSender.SenderPassWord));
                strData.Append("");
                strData.AppendFormat("?begoff={0}", startSearchId);
                strData.AppendFormat("&endoff={0}", endSearchId);
                strData.Append("");
                strData.Append("");
                string data_json = PostHttp(strData.ToString(), "http://api100.vcfcn.com/");
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(data_json);
                ienum = xml.SelectNodes("//statement").GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlNode xn = (XmlNode)ienum.Current;
                    DataRow row = dtResult.NewRow();
                    row["mobile"] = xn.SelectSingleNode(".//number").InnerText.ToString();
                    row["statustext"] = xn.SelectSingleNode(".//statustext").InnerText.ToString();
                    row[""] = xn.SelectSingleNode("").InnerText.ToString();
                    dtResult.Rows.Add(row);
                }
                return dtResult;
            }
            finally
            {
                if (ienum is IDisposable)
                {
                    (ienum as IDisposable).Dispose();
                }
            }
        }
    }
}
