/*
 * Wraps HttpWebRequest for one-shot GET and POST calls. Each public method builds a request from a
 * URL, an optional header, a body encoded to bytes and a content type. It writes the body, reads
 * the whole reply as text and closes the response. Before creating the request, each method sets
 * the process-wide ServicePointManager certificate callback, and all but the HttpWebRequestPost
 * pair may also widen the TLS protocol set. Because those settings are static, every call changes
 * them for all later requests in the process. Most methods rethrow failures; HttpWebRequestPost
 * and PostHttpWithCertificate report them through message and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Tiger.Global
{
    /// <summary>
    /// Static-only helper with no fields. The only state its methods share is ServicePointManager's
    /// global SecurityProtocol and ServerCertificateValidationCallback, which each call rewrites
    /// before it creates its own request, so concurrent callers see whichever value was written
    /// last.
    /// </summary>
    public class HttpHelper
    {
        #region POST请求 带Token
        /// <param name="token">token集合</param>
        /// <param name="httpsTls">是否调用Tls12协议</param>
        public static bool PostWebRequest(string postUrl, string paramData, string token, ref string result, bool httpsTls)
        {
            // Has the same name and shape as the Encoding overload further down. A literal null as
            // the third argument fits both string and Encoding, so such a call does not compile
            // without a cast. This overload posts a UTF-8 form body with a Token header and reads
            // the reply as UTF-8.
            string ret = string.Empty;

            try
            {
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))
                    {
                        // SecurityProtocol is a static flag set. OR-ing Tls, Tls11 and Tls12 lets
                        // the handshake negotiate any of the three, and the value stays for every
                        // later request in the process, not just this one.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    }
                }
                // Replaced on every call. CheckValidationResult accepts the server certificate
                // only when there are no policy errors, so a name mismatch or untrusted chain
                // makes GetRequestStream or GetResponse throw a WebException.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                // new Uri throws UriFormatException for a relative or malformed postUrl before any
                // connection is opened, but after the global protocol and callback have already
                // been set.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // Sends the caller's value in a custom header named Token on this request only.
                request.Headers.Add("Token", token);
                // The body is always UTF-8 here, so ContentLength counts bytes, not characters:
                // "a=中" is 3 characters but 5 bytes. An empty paramData gives a zero-length body.
                byte[] bytes = Encoding.UTF8.GetBytes(paramData);
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = "DefaultClient";
                // Keep-alive lets the connection be reused for a later request to the same host.
                request.KeepAlive = true;
                // ContentLength has to be set before GetRequestStream and has to match the number
                // of bytes written next, because the request sends that length as its header.
                request.ContentLength = bytes.Length;
                Stream resStream = request.GetRequestStream();
                resStream.Write(bytes, 0, bytes.Length);
                // Closing the request stream completes the body so GetResponse can wait for the
                // reply.
                resStream.Close();
                // GetResponse throws a WebException for 4xx and 5xx statuses, so execution only
                // continues past this line with a successful or followed-redirect response.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // The reply is decoded as UTF-8 whatever charset the server declares.
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                result = reader.ReadToEnd();
                reader.Close();

                response.Close();
                resStream.Close();
                request.Abort();
                // Returns true or throws; this overload never returns false, so callers learn of
                // failure only through the exception.
                return true;
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object, so the caller sees the original WebException
                // or UriFormatException type.
                throw ex;
            }
        }
        #endregion


        #region GET请求 带key
        /// <param name="key">请求头中的key</param>
        /// <param name="httpsTls">是否调用Tls12协议</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ZBLGetHttp(string formUrl, string key, bool httpsTls)
        {
            // GET with a key header. request, response and sr are declared outside the try so the
            // finally block can release whichever of them was created when the call fails midway.
            // On success they are closed once in the try and again in finally.
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader sr = null;
            try
            {
                //如果连接采用了SSL  
                if (httpsTls && formUrl.ToLower().Contains("https")) //https证书问题
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                // Method-group form of the same CheckValidationResult delegate the POST methods
                // build with new.
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

                // A fresh CookieContainer per call lets cookies set by a redirect response be sent
                // to the redirect target within this call only. Nothing is kept between calls.
                CookieContainer cookie = new CookieContainer();
                request = WebRequest.Create(formUrl) as HttpWebRequest;
                // Custom header named key carries the caller's value.
                request.Headers.Add("key", key);
                request.Method = "GET";
                // KeepAlive false asks for the connection to be closed after this response instead
                // of being reused.
                request.KeepAlive = false;
                // Redirects are followed automatically, so the returned text is the body of the
                // final target, not of the first URL.
                request.AllowAutoRedirect = true;
                // Sets a Content-Type header even though a GET sends no body.
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = "DefaultClient";
                request.CookieContainer = cookie;

                response = (HttpWebResponse)request.GetResponse();
                // With no encoding given, StreamReader decodes as UTF-8 unless the reply starts
                // with a byte order mark naming another encoding.
                sr = new StreamReader(response.GetResponseStream());
                string res = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                response.Close();
                request.Abort();
 
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success too, so the reader and response get a second Close after the
                // ones in the try.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
        #endregion


        #region POST请求 带key
        /// <summary>
        /// Form-style POST with a key header. The body uses the caller's encoding while the reply
        /// is always read as UTF-8, so a non-UTF-8 encoding only affects the request side.
        /// </summary>
        public static string ZBLPostWebRequest(string postUrl, string key, string paramData, Encoding encoding, bool httpsTls)
        {
            string ret = string.Empty;

            try
            {
                //如果连接采用了SSL  
                if (httpsTls && postUrl.ToLower().Contains("https"))//https证书问题
                {
                    // Same conditional protocol widening as the other methods; it runs before the
                    // encoding is used.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                request.Headers.Add("key", key);
                // encoding must be non-null. A null here throws before any network activity, but
                // after the protocol setting above has already been applied.
                byte[] bytes = encoding.GetBytes(paramData);
                // The content type sent is exactly this string.
                request.ContentType = "application/x-www-url-encoded";
   
                // The callback is installed after the request object is created but before
                // GetRequestStream opens the connection, which is when the server certificate is
                // checked.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request.KeepAlive = false;
                request.ContentLength = bytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                // Throws a WebException for 4xx or 5xx replies, which the catch below rethrows.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader readerRespon = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                ret = readerRespon.ReadToEnd();
                readerRespon.Close();
                response.Close();
                requestStream.Close();
                request.Abort();
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        

        #region POST请求 返回JSON
        /// <summary>
        /// Same POST sequence as ZBLPostWebRequest without the key header, labelled
        /// application/json. paramData is sent as given, so it must already be JSON text. The reply
        /// is read as UTF-8.
        /// </summary>
        public static string SDYBPostWebRequest(string postUrl, string paramData, Encoding encoding, bool httpsTls)
        {
            string ret = string.Empty;

            try
            {
                //如果连接采用了SSL  
                if (httpsTls && postUrl.ToLower().Contains("https"))//https证书问题
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // Bytes come from the caller's encoding, so ContentLength is the encoded byte
                // count, not paramData.Length.
                byte[] bytes = encoding.GetBytes(paramData);
                request.ContentType = "application/json";
   
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request.KeepAlive = false;
                request.ContentLength = bytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader readerRespon = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                ret = readerRespon.ReadToEnd();
                readerRespon.Close();
                response.Close();
                requestStream.Close();
                request.Abort();
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion 
        

        #region 获取URL地址 传入url地址
        /// <summary>
        /// Plain GET with the same request settings and cleanup as ZBLGetHttp, minus the key
        /// header. It returns the body text of the final response after any redirects.
        /// </summary>
        public static string GetHttp(string formUrl, bool httpsTls)
        {
            //GET请求URL地址 传入URL 

            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader sr = null;
            try
            {
                //如果连接采用了SSL  
                if (httpsTls && formUrl.ToLower().Contains("https")) //https证书问题
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                // Validation happens when GetResponse opens the connection, so the callback must
                // be in place before that call.
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

                CookieContainer cookie = new CookieContainer();
                request = WebRequest.Create(formUrl) as HttpWebRequest;
                request.Method = "GET";
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = "DefaultClient";
                request.CookieContainer = cookie;

                // Any 4xx or 5xx status surfaces here as a WebException; finally still releases
                // the request.
                response = (HttpWebResponse)request.GetResponse();
                sr = new StreamReader(response.GetResponseStream());
                string res = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                response.Close();
                request.Abort();

                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
        #endregion


        /// <summary>
        /// contentType为"application/json"时，此接口方法使用
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetHttp(string formUrl, string contentType, bool httpsTls)
        {
            //GET请求URL地址 传入URL 

            HttpWebRequest request = null;
            // Same as the two-argument GetHttp except the Content-Type header comes from the
            // caller. The request still carries no body.
            HttpWebResponse response = null;
            StreamReader sr = null;
            try
            {
                //如果连接采用了SSL  
                if (httpsTls && formUrl.ToLower().Contains("https")) //https证书问题
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

                CookieContainer cookie = new CookieContainer();
                request = WebRequest.Create(formUrl) as HttpWebRequest;
                request.Method = "GET";
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                // The only difference from the other GetHttp overload: the caller's content type
                // is sent instead of the form type.
                request.ContentType = contentType;
                request.UserAgent = "DefaultClient";
                request.CookieContainer = cookie;

                response = (HttpWebResponse)request.GetResponse();
                sr = new StreamReader(response.GetResponseStream());
                string res = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                response.Close();
                request.Abort();

                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// GET that adds an Authcode header whose value is a fixed word, a space, then authcode.
        /// For example, authcode "abc" becomes that word followed by " abc".
        /// </summary>
        public static string _168GetHttp(string formUrl, string authcode, bool httpsTls)
        {
            try
            {
                //GET请求URL地址 传入URL

                if (httpsTls && formUrl.ToLower().Contains("https"))//https证书问题
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                // Set before the request is created, as in the other methods.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                CookieContainer cookie = new CookieContainer();
                HttpWebRequest request = WebRequest.Create(formUrl) as HttpWebRequest;
                request.Method = "GET";
                request.KeepAlive = false;
                // The prefix and its space are added here, so callers pass only the bare code.
                request.Headers.Add("Authcode", "ORACLE " + authcode);
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-url-encoded";
                request.CookieContainer = cookie;
                // The as cast yields an HttpWebResponse for http and https URLs.
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string res = sr.ReadToEnd();
                // Closing the response before the reader is possible here because ReadToEnd has
                // already consumed the whole body.
                response.Close();
                sr.Close();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region 主要方法

        /// <summary>
        /// HTTP Post方法
        /// </summary>
        /// <param name="postUrl">Post请求的URL 文件链接</param>
        /// <param name="paramData">Post的数据 Key=value&key=value</param>
        /// <param name="dataEncode">编码方式 GB2312,UTF8…</param>
        /// <param name="result">post 提交后返回的信息</param>
        /// <returns>返回true/false 表示POST是否执行成功</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PostWebRequest(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
        {
            // Form POST whose reply is returned through result. Errors are not reported through
            // message; this overload returns true on success and otherwise throws.
            string ret = string.Empty;
            HttpWebRequest request = null;
            Stream newStream = null;
            try
            {
                // Encoding the body first means a null dataEncode throws before any global setting
                // is changed.
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security                      
                    }
                }
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                // 设置URI
                request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // Proxy null sends the request straight to the host, bypassing any default system
                // or configuration proxy.
                request.Proxy = null;
                // Expect100Continue false sends the body right after the headers instead of first
                // waiting for an HTTP 100 Continue reply. The setting lives on the ServicePoint,
                // so it applies to every request to the same host.
                request.ServicePoint.Expect100Continue = false;
                // 设置 MIME类型
                request.ContentType = "application/x-www-form-urlencoded";
                //设置Post 数据的长度
                request.ContentLength = bytes.Length;
                // ContentLength was set just above; it must precede this call.
                newStream = request.GetRequestStream();
     
                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The reply is decoded with the same encoding used for the body. For example,
                // GB2312 is used in both directions.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                request.Abort();
                response.Close();
                newStream.Close();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// HTTP Post方法
        /// </summary>
        /// <param name="postUrl">post请求url地址</param>
        /// <param name="paramData">post数据 多参数传过来的时拼接 后如 para1=xx&para2=xx&para3=xx</param>
        /// <param name="dataEncode">post 采用的编码格式 eg:Encoding.UTF8  Encoding.GB2312</param>
        /// <returns>正常为Json返回值</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string PostWebRequest(string postUrl, string paramData, Encoding dataEncode, bool httpsTls)
        {
            // Same steps as the bool overload above, but it returns the reply text directly
            // instead of through ref parameters.
            string ret = string.Empty;
            HttpWebRequest request = null;
            Stream newStream = null;
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                // 设置URI
                request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                request.Proxy = null;

                // As above, this is a host-wide ServicePoint setting, not a per-request one.
                request.ServicePoint.Expect100Continue = false;
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = bytes.Length;
                newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();
                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The reply uses dataEncode, matching the request body's encoding.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                ret = sr.ReadToEnd();
                sr.Close();
                request.Abort();
                response.Close();
                newStream.Close();

                return ret;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// HTTP Post方法
        /// </summary>
        /// <param name="postUrl">post请求url地址</param>
        /// <param name="paramData">post数据 多参数传过来的时拼接 后如 para1=xx&para2=xx&para3=xx</param>
        /// <param name="dataEncode">post 采用的编码格式 eg:Encoding.UTF8  Encoding.GB2312</param>
        /// <returns>正常为Json返回值</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string PostWebRequest(string postUrl, string paramData, string contentType, Encoding dataEncode, bool httpsTls)
        {
            // Form or other POST where the caller picks the content type; paramData must already
            // be in that format.
            HttpWebRequest request = null;
            Stream newStream = null;
            string result = string.Empty;
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);

                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                // 设置URI
                request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));

                // Checked independently of httpsTls: any URL containing "https" is sent with
                // HTTP/1.0 on the request line, while plain http URLs keep the default HTTP/1.1.
                if (postUrl.ToLower().Contains("https"))
                {
                    request.ProtocolVersion = HttpVersion.Version10;
                }
                request.Method = "POST";
                request.Proxy = null;
                request.ServicePoint.Expect100Continue = false;
                // 设置 MIME类型
                request.ContentType = contentType; //"application/x-www-form-urlencoded"
                //设置Post 数据的长度
                request.ContentLength = bytes.Length;
                newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();
                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Decoded with dataEncode, the same encoding used for the body.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                request.Abort();
                response.Close();
                newStream.Close();

                return result;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region HttpWebRequest类 HTTP Post方法
        /// <summary>
        /// HTTP Post方法
        /// </summary>
        /// <param name="post_url">对方接口的URL</param>
        /// <param name="param_data">Post的数据，拼接而成，请使用utf-8编码</param>
        /// <param name="message">输出错误信息</param>
        /// <param name="result">对方接口的返回值</param>
        /// <param name="encoding">编码格式，为空则使用utf8</param>
        /// <returns>返回true/false 表示POST 是否执行成功</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpWebRequestPost(string post_url, string param_data, ref string message, ref string result, Encoding encoding = null, Dictionary<string, string> headers = null)
        {
            // A null encoding falls back to UTF-8, and the same encoding is passed on so the byte
            // overload decodes the reply with it too.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            // This runs outside any try, so a null param_data throws ArgumentNullException to the
            // caller instead of returning false.
            byte[] bytes = encoding.GetBytes(param_data);
            return HttpWebRequestPost(post_url, bytes, ref message, ref result, encoding, headers);
        }
        /// <summary>
        /// HTTP Post方法，传byte值，适用于交易
        /// </summary>
        /// <param name="post_url">对方接口的URL</param>
        /// <param name="data">Post的数据，拼接而成，请使用utf-8编码</param>
        /// <param name="message">输出错误信息</param>
        /// <param name="result">对方接口的返回值</param>
        /// <param name="encoding">编码格式，为空则使用utf8</param>
        /// <param name="headers">传参字典集合</param>
        /// <returns>返回true/false 表示POST 是否执行成功</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpWebRequestPost(string post_url, byte[] data, ref string message, ref string result, Encoding encoding = null, Dictionary<string, string> headers = null)
        {
            // Repeats the UTF-8 default because this overload can be called directly.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            string ret = string.Empty;

            HttpWebRequest httpRequest = null;
            HttpWebResponse httpResponse = null;
            Stream reqStream = null;
            StreamReader reqStreamReader = null;

            try
            {
                byte[] bytes = data;
                // Inline callback with the same rule as CheckValidationResult. Unlike the other
                // methods, SecurityProtocol is not touched here, so the process's current setting
                // decides which TLS versions are offered.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
                httpRequest = (HttpWebRequest)HttpWebRequest.Create(new Uri(post_url));
                httpRequest.Method = "POST";
                // Proxy null bypasses any default proxy.
                httpRequest.Proxy = null;
                // Each pair is added as given. Restricted names such as Content-Type make
                // Headers.Add throw ArgumentException, which the catch turns into a false return.
                if (headers != null && headers.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in headers)
                    {
                        httpRequest.Headers.Add(item.Key, item.Value);
                    }
                }

                httpRequest.ServicePoint.Expect100Continue = false;
                // Nagle's algorithm off sends small writes at once instead of holding them to fill
                // a packet.
                httpRequest.ServicePoint.UseNagleAlgorithm = false;
                // Raises the number of concurrent connections allowed to this host; as a
                // ServicePoint setting it applies to every request to the same host.
                httpRequest.ServicePoint.ConnectionLimit = 65500;
                // With write buffering off, the body goes straight to the connection, which is why
                // ContentLength must be known before GetRequestStream.
                httpRequest.AllowWriteStreamBuffering = false;
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                // A null data array fails here inside the try, so the call returns false with the
                // exception message rather than throwing.
                httpRequest.ContentLength = bytes.Length;
                reqStream = httpRequest.GetRequestStream();

                // 写入 Post Data
                reqStream.Write(bytes, 0, bytes.Length);
                reqStream.Close();
                
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                reqStreamReader = new StreamReader(httpResponse.GetResponseStream(), encoding);
                // result is assigned only after the whole body has been read and decoded with
                // encoding.
                result = reqStreamReader.ReadToEnd();
                reqStreamReader.Close();
                reqStreamReader.Dispose();

                reqStream.Close();
                reqStream.Dispose();

                httpResponse.Close();

                httpRequest.Abort();
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including WebException for 4xx or 5xx statuses and certificate
                // rejections, becomes false plus ex.Message, and result keeps the value the caller
                // passed in.
                message = ex.Message;
                return false;
            }
            finally
            {
                // Runs on both paths and closes whichever objects were created, so a failure
                // partway still releases the reader, stream and response.
                if (reqStreamReader != null)
                {
                    reqStreamReader.Close();
                    reqStreamReader.Dispose();
                }
                if (reqStream != null)
                {
                    reqStream.Close();
                    reqStream.Dispose();
                }
                if (httpResponse != null)
                {
                    httpResponse.Close();
                }
                if (httpRequest != null)
                {
                    httpRequest.Abort();
                }
            }
        }
        #endregion

        /// <summary>
        /// Form POST with keep-alive off that keeps the default proxy and Expect100Continue
        /// behaviour. It returns true or throws and never returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PostWebRequest(string postUrl, string paramData, Encoding dataEncode, ref string result, bool httpsTls)
        {
            try
            {
                // A null dataEncode throws here, before any global setting is changed.
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                // 设置URI
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // 设置 MIME类型
                request.ContentType = "application/x-www-form-urlencoded";
                // 设置Post 数据的长度
                request.ContentLength = bytes.Length;
                // Keep-alive off closes the connection after this reply.
                request.KeepAlive = false;
                Stream newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The reply is decoded with dataEncode, the same encoding as the body.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                newStream.Close();
                response.Close();
                request.Abort();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// JSON POST that returns the reply through result. Unlike SDYBPostWebRequest it decodes
        /// the reply with dataEncode, and it leaves KeepAlive and the proxy at their defaults.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PostWebRequestJSBank(string postUrl, string paramData, Encoding dataEncode, ref string result, bool httpsTls)
        {
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }
                // Certificate rule as elsewhere; it governs the TLS handshake opened by
                // GetRequestStream.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
               
                // 设置URI
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // 设置 MIME类型
                request.ContentType = "application/json";
                // 设置Post 数据的长度
                request.ContentLength = bytes.Length;
                // ContentLength above must be set before this call.
                Stream newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();
  
                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Uses the caller's encoding for the reply rather than a fixed UTF-8.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                newStream.Close();
                response.Close();
                request.Abort();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Same form POST as the bool PostWebRequest overload with message, except the proxy and
        /// Expect100Continue are left at their defaults. message is not written, and failures are
        /// rethrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
        {
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);

                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    }
                }
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                // 设置URI
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // 设置 MIME类型
                request.ContentType = "application/x-www-form-urlencoded";
                // 设置Post 数据的长度
                request.ContentLength = bytes.Length;
                Stream newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Decoded with dataEncode, so the reply must be in the same encoding as the
                // request.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                newStream.Close();
                response.Close();
                request.Abort();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// XML POST that presents a client certificate loaded from client.cer in the application
        /// base directory. The file is read on every call, and a missing or unreadable file throws
        /// from the X509Certificate constructor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool Best2PayPostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
        {
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }

                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);                // 设置URI
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";
                // Installs the same delegate a second time, so the effective certificate rule is
                // unchanged.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                // AppDomain.CurrentDomain.BaseDirectory normally ends with a path separator, so
                // plain concatenation gives the full file path.
                X509Certificate cer = new X509Certificate(AppDomain.CurrentDomain.BaseDirectory + "client.cer"); 
                // The client certificate is offered during the TLS handshake when the server
                // requests one.
                request.ClientCertificates.Add(cer);
                // Redirects are not followed, so the reply comes from postUrl itself.
                request.AllowAutoRedirect = false;
                request.KeepAlive = false;
                request.ContentType = "application/x-www-url-encoded";
                request.UserAgent = "DefaultClient";
                // ContentType is assigned twice; only this last value, application/xml, is sent,
                // while Accept carries the other string.
                request.ContentType = "application/xml";
                request.Accept = "application/x-www-url-encoded";
                request.ContentLength = bytes.Length;
                Stream newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                newStream.Close();
                response.Close();
                request.Abort();
                return true;
            }
            catch (System.Net.WebException weex)
            {
                // When the server sent an error response, its body is read into detail before the
                // same WebException is rethrown, so the caller still sees the WebException.
                if (weex.Response != null)
                {
                    StreamReader reader = new StreamReader(((HttpWebResponse)weex.Response).GetResponseStream());
                    var detail = reader.ReadToEnd();
                }
                throw weex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Form POST without keep-alive or redirect following and without a client certificate. It
        /// returns true or throws.
        /// </summary>
        public static bool Best3PayPostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
        {
            try
            {
                byte[] bytes = dataEncode.GetBytes(paramData);
                if (httpsTls)
                {
                    if (postUrl.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    }
                }

                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);// 设置URI

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
                request.Method = "POST";

                // A redirect status is not followed to another URL.
                request.AllowAutoRedirect = false;
                request.KeepAlive = false;
                request.UserAgent = "DefaultClient";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "application/x-www-url-encoded";
                request.ContentLength = bytes.Length;
                Stream newStream = request.GetRequestStream();

                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                //得到 请求 返回的内容
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Decoded with dataEncode, the same encoding as the body.
                StreamReader sr = new StreamReader(response.GetResponseStream(), dataEncode);
                result = sr.ReadToEnd();
                sr.Close();
                newStream.Close();
                response.Close();
                request.Abort();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Form POST that presents a client certificate from a keystore file in the application
        /// base directory. It reports failures as false with message instead of throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool PostHttpWithCertificate(string url, string paramData, ref string message, ref string result, bool httpsTls)
        {
            try
            {
                // Checked first, so a missing keystore returns false with message set before any
                // global setting or network call.
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/163.keystore"))
                {
                    message = "证书文件不存在";
                    return false;
                }
                if (httpsTls)
                {
                    if (url.ToLower().Contains("https"))//https证书问题
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;                       // 需要新版本System.Net.Security  SSL/TLS通道是安全的，安全套接层（SecureSocketsLayer，缩写：SSL）是一种安全协议，为Netscape所研发，用以保障在Internet上数据传输之安全，利用数据加密（Encryption）技术，确保数据在网络传输过程中不会被截取。   
                    }
                }
                // The body is always UTF-8 here; there is no encoding parameter.
                byte[] bytes = Encoding.UTF8.GetBytes(paramData);
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

                // 设置URI
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The keystore file is loaded as an X509Certificate; a file the constructor cannot
                // parse throws, which the catch reports as false.
                X509Certificate cer = new X509Certificate(AppDomain.CurrentDomain.BaseDirectory + "/163.keystore");
                request.ClientCertificates.Add(cer);
                request.Method = "POST";
                // 设置 MIME类型
                request.ContentType = "application/x-www-form-urlencoded";
                // 设置Post 数据的长度
                request.ContentLength = bytes.Length;

                Stream newStream = request.GetRequestStream();
                // 写入 Post Data
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                // Holds the count of characters returned by each Read; zero marks the end of the
                // reply.
                int opIndex = 0;
                // true enables byte-order-mark detection, so the reply is read as UTF-8 unless it
                // starts with a mark naming another encoding. A 4xx or 5xx status throws from
                // GetResponse here.
                StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream(), true);
                char[] chars = new char[1024];
                StringBuilder content = new StringBuilder();
                // Reads the reply 1024 characters at a time. A 2500-character body takes three
                // reads of 1024, 1024 and 452 before Read returns 0.
                while ((opIndex = reader.Read(chars, 0, 1024)) > 0)
                {
                    content.Append(chars, 0, opIndex);
                    // result is rebuilt after each chunk, so it ends holding the full text. An
                    // empty body never enters the loop and leaves result as the caller passed it.
                    result = content.ToString();
                }
                request.Abort();
                return true;
            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type, message and stack trace, unlike
                // HttpWebRequestPost, which keeps only ex.Message.
                message = ex.ToString();
                return false;
            }
        }
        #region SSL验证
        /// <summary>
        /// Server certificate callback installed by the methods above. It accepts the certificate
        /// only when SslPolicyErrors is None, meaning a certificate was presented, its name matches
        /// and its chain is trusted. Any set flag makes the TLS handshake fail and the request
        /// throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion
    }
}
