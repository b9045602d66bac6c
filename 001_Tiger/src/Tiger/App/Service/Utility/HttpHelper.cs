/*
 * Sends HTTP GET and POST requests through HttpWebRequest and hands back the response body as a
 * string. There are many near-copies that differ in content type, authorization header, text
 * encoding, client certificate and how failure is reported. Each request method builds one
 * request, writes the encoded body with an exact ContentLength, reads the whole reply and closes
 * it. Before sending, every request method assigns the process-wide ServicePointManager
 * certificate callback to CheckValidationResult, and those taking httpsTls also set
 * SecurityProtocol when it is true; these settings outlive the call and apply to later requests in
 * the application domain. HwjzfPostHttp and both HttpWebRequestPost overloads report failure as
 * false plus a message, while the others return a value or pass the exception on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Tiger.App.Service.Utility
{
   /// <summary>
   /// Holds only static methods and no fields. Because the methods write static ServicePointManager
   /// properties, concurrent calls share and overwrite one another's TLS settings.
   /// </summary>
   public class HttpHelper
   {
      /// <summary>
      /// POSTs paramData as a UTF-8 form body, with the token value in a header named token, and
      /// stores the UTF-8 decoded reply in result. It returns true on success. Any failure is
      /// thrown to the caller, including an HTTP status of 400 or above, which GetResponse raises
      /// as a WebException, so false is never returned.
      /// </summary>
      public static bool PostWebRequest(string postUrl, string paramData, string token, ref string result, bool httpsTls)
      {

         string ret = string.Empty;
         try
         {
            //使用Stream流发送post请求
            #region

            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
               // CheckValidationResult accepts a server certificate only when there are no SSL
               // policy errors. Both branches assign it; only the protocol line depends on
               // httpsTls, and when httpsTls is false the SecurityProtocol left by an earlier call
               // stays in force.
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }
            else
            {
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }

            // new Uri throws for a null, relative or malformed address, before any network work is
            // done.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            // The header name is literally token; the value is sent unchanged.
            httpWebRequest.Headers.Add("token", token);
            byte[] data = Encoding.UTF8.GetBytes(paramData);//把字符串转换为字节         
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";// 请求头的信息 ，内容类型为Form
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.5; rv:37.0) Gecko/20370101 Firefox/37.0";//模拟Mozilla浏览器
            // KeepAlive lets the connection stay open for reuse by a later request to the same
            // host.
            httpWebRequest.KeepAlive = true;//尽可能的保持长连接
            // ContentLength counts encoded bytes, not characters: "a=中" is 3 characters but 2 + 3
            // = 5 UTF-8 bytes. The request fails if the bytes written differ from this value.
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            //   打开请求输入流(Stream流读到程序中)  
            //使用Stream流把请求post上去
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            // GetResponse blocks until the server answers; a 4xx or 5xx status is raised as a
            // WebException rather than returned.
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
            //Encoding.UTF8处理页面的编码   请求及响应的字符编码必须一致
            result = streamReader.ReadToEnd();
            streamReader.Close();
            requestStream.Close();
            httpWebResponse.Close();
            httpWebRequest.Abort();
            #endregion
            return true;
         }
         catch (Exception ex)
         {

            // The catch does no handling; every exception reaches the caller.
            throw ex;
         }
      }




      /// <summary>
      /// GETs formUrl with key placed unchanged in the Authorization header, so the caller must
      /// supply any scheme prefix itself. It returns the body decoded by StreamReader's default,
      /// UTF-8 with byte-order-mark detection. Failures are thrown after the finally block closes
      /// whatever was opened.
      /// </summary>
      public static string ZBLGetHttp(string formUrl, string key, bool httpsTls)
      {
         HttpWebRequest requests = null;
         HttpWebResponse response = null;
         StreamReader reader = null;


         try
         {
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            // Unlike SecurityProtocol, the callback is assigned whatever httpsTls is.
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;



            // A fresh container per call carries cookies set during redirects within this one
            // request chain; nothing is kept between calls.
            CookieContainer cookies = new CookieContainer();

            // formUrl must use http or https. For another scheme the as-cast yields null, and the
            // next line throws NullReferenceException.
            requests = WebRequest.Create(formUrl) as HttpWebRequest;
            requests.Headers.Add("Authorization", key);
            requests.Method = "GET";
            // KeepAlive false sends Connection: close, so each call opens its own connection.
            requests.KeepAlive = false;
            requests.AllowAutoRedirect = true;
            // Only sets the Content-Type header; a GET writes no body.
            requests.ContentType = "application/x-www-form-urlencoded";
            requests.UserAgent = "Mozilla/5.0 (Windows NT 6.5; rv:37.0) Gecko/20370101 Firefox/37.0";
            requests.CookieContainer = cookies;
            // With AllowAutoRedirect on, redirects are followed and the body of the final response
            // is returned; an error status throws WebException.
            response = (HttpWebResponse)requests.GetResponse();
            reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            response.Close();
            requests.Abort();
            return result;
         }
         catch (Exception ex)
         {
            throw ex;

         }
         finally
         {
            // finally runs after the return as well as after a throw. On success these calls
            // repeat closes already done; on failure they release the reader, response and request
            // created before the error. The null checks skip objects never reached.
            if (reader != null)
            {
               reader.Close();
               reader.Dispose();
            }
            if (response != null)
            {
               response.Close();
            }
            if (requests != null)
            {
               requests.Abort();
            }
         }

      }


      /// <summary>
      /// POSTs paramData as JSON, encoded with the caller's encoding, and returns the reply text. A
      /// null encoding makes GetBytes throw before any request is built, and that exception is
      /// rethrown.
      /// </summary>
      public static string ZBLPostWebRequest(string postUrl, string key, string paramData, Encoding encoding, bool httpsTls)
      {
         string ret = string.Empty;
         try
         {
            //使用Stream流发送post请求
            #region

            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }
            else
            {
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            // key is sent as is, so any scheme word in front of the credential must already be
            // part of it.
            httpWebRequest.Headers.Add("Authorization", key);
            byte[] data = encoding.GetBytes(paramData);//把字符串转换为字节         
            httpWebRequest.ContentType = "application/json";// 请求头的信息 ，内容类型为JSON
            httpWebRequest.KeepAlive = false;
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            //   打开请求输入流(Stream流读到程序中)  
            //使用Stream流把请求post上去
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            // The reply is decoded as UTF-8 independent of the encoding argument used for the
            // body.
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
            //Encoding.UTF8处理页面的编码   请求及响应的字符编码必须一致
            ret = streamReader.ReadToEnd();
            streamReader.Close();
            requestStream.Close();
            httpWebResponse.Close();
            httpWebRequest.Abort();
            #endregion
            return ret;
         }
         catch (Exception ex)
         {

            throw ex;
         }
      }

      /// <summary>
      /// Follows the same flow as ZBLGetHttp but sends no Authorization header. It GETs formUrl,
      /// follows redirects with a per-call cookie container and returns the body read with
      /// StreamReader's default UTF-8 decoding. Exceptions go to the caller after the finally block
      /// releases the reader, response and request.
      /// </summary>
      public static string GetHttp(string formUrl, bool httpsTls)
      {
         HttpWebRequest requests = null;
         HttpWebResponse response = null;
         StreamReader reader = null;


         try
         {
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;


            CookieContainer cookies = new CookieContainer();

            requests = WebRequest.Create(formUrl) as HttpWebRequest;
            requests.Method = "GET";
            requests.KeepAlive = false;
            requests.AllowAutoRedirect = true;
            requests.ContentType = "application/x-www-form-urlencoded";
            requests.UserAgent = "Mozilla/5.0 (Windows NT 6.5; rv:37.0) Gecko/20370101 Firefox/37.0";
            requests.CookieContainer = cookies;
            response = (HttpWebResponse)requests.GetResponse();
            reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            response.Close();
            requests.Abort();
            return result;
         }
         catch (Exception ex)
         {
            throw ex;

         }
         finally
         {
            if (reader != null)
            {
               reader.Close();
               reader.Dispose();
            }
            if (response != null)
            {
               response.Close();
            }
            if (requests != null)
            {
               requests.Abort();
            }
         }

      }


      /// <summary>
      /// GETs formUrl with HTTP Basic authentication and returns the body with default UTF-8
      /// decoding. authcode is appended after "Basic " unchanged, so it must already be the Base64
      /// form of user:password. Any failure is thrown, including an error status.
      /// </summary>
      public static string _168GetHttp(string formUrl, string authcode, bool httpsTls)
      {
         CookieContainer cookies;
         HttpWebResponse response;
         string returnvalue = "";

         // SecurityProtocol is set before the try block, so this step runs even if the request
         // setup later throws.
         if (httpsTls)
         { //使用TLS1.2 版本协议
            //开启安全套接字协议  
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
         }
         try
         {
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            cookies = new CookieContainer();
            HttpWebRequest webRequest = WebRequest.Create(formUrl) as HttpWebRequest;
            webRequest.Method = "GET";
            webRequest.KeepAlive = false;
            webRequest.ContentType = "application/json";
            webRequest.Headers.Add("Authorization", "Basic " + authcode);
            webRequest.AllowAutoRedirect = true;
            webRequest.CookieContainer = cookies;

            // An error status surfaces here as WebException and is rethrown by the catch below.
            response = (HttpWebResponse)webRequest.GetResponse();
            StreamReader reader = new StreamReader(response.GetResponseStream());
            returnvalue = reader.ReadToEnd();
            response.Close();
            reader.Close();

            return returnvalue;

         }
         catch (Exception ex)
         {
            throw ex;
         }
      }



      /// <summary>
      /// POSTs a form body encoded with dataEncode and decodes the reply with the same encoding
      /// into result. It returns true on success and throws otherwise.
      /// </summary>
      public static bool PostWebRequest(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
      {
         HttpWebRequest httpWebRequest = null;

         Stream requestStream = null;
         try
         {
            // Encoding happens first, so a null paramData or dataEncode throws before any
            // ServicePointManager setting changes.
            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            {
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }

            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

            httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));

            httpWebRequest.Method = "POST";//  Post请求方式
            // A null Proxy bypasses the system proxy and connects straight to the host.
            httpWebRequest.Proxy = null;
            // The body is sent without first waiting for a 100 Continue reply. ServicePoint is
            // shared by all requests to this host, so the setting applies to them too.
            httpWebRequest.ServicePoint.Expect100Continue = false;
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.ContentLength = data.Length;
            requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();

            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            // The reply is decoded with the body's encoding, so the server must answer in that
            // charset.
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);
            result = streamReader.ReadToEnd();
            streamReader.Close();
            streamReader.Dispose();

            httpWebRequest.Abort();
            httpWebResponse.Close();

            requestStream.Close();
            requestStream.Dispose();
            return true;
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }

      /// <summary>
      /// Form POST with dataEncode used for both the request bytes and the reply text. The
      /// connection is kept alive for reuse; the method returns true on success and throws on
      /// failure.
      /// </summary>
      public static bool PostWebRequest(string postUrl, string paramData, Encoding dataEncode, ref string result, bool httpsTls)
      {

         string ret = string.Empty;
         try
         {
            //使用Stream流发送post请求
            #region

            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }
            else
            {
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";// 请求头的信息 ，内容类型为Form
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            httpWebRequest.KeepAlive = true;//尽可能的保持长连接
            Stream requestStream = httpWebRequest.GetRequestStream();
            //   打开请求输入流(Stream流读到程序中)  
            //使用Stream流把请求post上去
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);
            //请求及响应的字符编码必须一致
            result = streamReader.ReadToEnd();
            streamReader.Close();

            requestStream.Close();
            requestStream.Dispose();

            httpWebRequest.Abort();
            httpWebResponse.Close();

            #endregion
            return true;
         }
         catch (Exception ex)
         {

            throw ex;
         }
      }

      /// <summary>
      /// Takes the same steps as the PostWebRequest overload above, leaving KeepAlive at its
      /// default of true. The form body is written in dataEncode and the reply decoded with
      /// dataEncode into result; the method returns true or throws.
      /// </summary>
      public static bool PostWebRequestJSBank(string postUrl, string paramData, Encoding dataEncode, ref string result, bool httpsTls)
      {

         string ret = string.Empty;
         try
         {
            //使用Stream流发送post请求
            #region

            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";// 请求头的信息 ，内容类型为Form
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            //   打开请求输入流(Stream流读到程序中)  
            //使用Stream流把请求post上去
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);
            //请求及响应的字符编码必须一致
            result = streamReader.ReadToEnd();
            streamReader.Close();

            requestStream.Close();
            requestStream.Dispose();

            httpWebRequest.Abort();
            httpWebResponse.Close();

            #endregion
            return true;
         }
         catch (Exception ex)
         {

            throw ex;
         }
      }

      /// <summary>
      /// Posts paramData as JSON rather than form data, encoded and decoded with dataEncode, and
      /// stores the reply in result. It returns true or throws.
      /// </summary>
      public static bool PostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
      {
         string ret = string.Empty;
         try
         {
            //使用Stream流发送post请求
            #region

            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }
            else
            {
               ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            httpWebRequest.ContentType = "application/json";// 请求头的信息 ，内容类型为JSON
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            //   打开请求输入流(Stream流读到程序中)  
            //使用Stream流把请求post上去
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);
            //请求及响应的字符编码必须一致
            result = streamReader.ReadToEnd();
            streamReader.Close();
            requestStream.Close();
            httpWebResponse.Close();
            httpWebRequest.Abort();
            #endregion
            return true;
         }
         catch (Exception ex)
         {

            throw ex;
         }
      }



      /// <summary>
      /// Form POST that presents a client certificate loaded from a .cer file in the application's
      /// base directory, asks for a JSON reply and does not follow redirects. It returns true once
      /// the reply is stored in result; failures are rethrown.
      /// </summary>
      public static bool Best2PayPostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
      {
         //提交，接收返回值
         //使用Stream流发送post请求
         #region

         try
         {
            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式

            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            // The X509Certificate constructor throws if the file is missing or unreadable, which
            // stops the call before anything is sent.
            X509Certificate cer509 = new X509Certificate(AppDomain.CurrentDomain.BaseDirectory + "*.6pay.com.cer");
            httpWebRequest.ClientCertificates.Add(cer509);


            httpWebRequest.KeepAlive = false;
            httpWebRequest.AllowAutoRedirect = false;
            // This value is replaced two lines below, so the request goes out as
            // application/x-www-form-urlencoded.
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.5; rv:37.0) Gecko/20370101 Firefox/37.0";//模拟Mozilla浏览器
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Accept = "application/json";

            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);

            result = streamReader.ReadToEnd();

            streamReader.Close();
            requestStream.Close();

            httpWebResponse.Close();
            httpWebRequest.Abort();
            #endregion
         }

         catch (System.Net.WebException ex)
         {
            // An error status such as 500 still carries a response. Its body is read to the end
            // here, and then the WebException is rethrown, so the caller sees the exception and
            // not that body.
            if (ex.Response != null)
            {
               StreamReader streamReader = new StreamReader(((HttpWebResponse)ex.Response).GetResponseStream());
               streamReader.ReadToEnd();
            }

            throw ex;
         }

         catch (Exception ex)
         {
            throw ex;
         }
         // Reached only when the try block completes, since both catch blocks rethrow.
         return true;
      }


      /// <summary>
      /// Like Best2PayPostWebRequests but without the client certificate or the WebException
      /// branch. It sends a form body with a JSON Accept header, does not follow redirects and
      /// decodes the reply with dataEncode; it returns true or throws.
      /// </summary>
      public static bool Best3PayPostWebRequests(string postUrl, string paramData, Encoding dataEncode, ref string message, ref string result, bool httpsTls)
      {
         try
         {
            byte[] data = dataEncode.GetBytes(paramData);
            if (httpsTls)
            { //使用TLS1.2 版本协议
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            //  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            httpWebRequest.KeepAlive = false;
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.5; rv:37.0) Gecko/20370101 Firefox/37.0";//模拟Mozilla浏览器
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentLength = data.Length;//设置data的长度
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);//使用 Stream 流写数据（IO）；
            requestStream.Close();
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), dataEncode);

            result = streamReader.ReadToEnd();
            streamReader.Close();
            requestStream.Close();
            httpWebResponse.Close();
            httpWebRequest.Abort();
            return true;
         }
         catch (Exception ex)
         {

            throw ex;
         }
      }

      /// <summary>  
      /// HTTP接口加密测试  
      /// </summary>  
      public static bool HwjzfPostHttp(string url, string paramData, ref string message, ref string result, bool httpsTls)
      {
         // Posts a UTF-8 form body with a client certificate read from a .cer file in the base
         // directory. Unlike most methods here it never throws: a missing file or any exception
         // yields false with message set, and success yields true.
         try
         {
            // The file check comes first, so a missing certificate produces a message and false
            // instead of an exception from the X509Certificate constructor.
            if (!(System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "*.utopaytest.com.cer")))
            {
               // message gets a fixed text for this case, and no request is made.
               message = ("\u8BF7\u590D\u5236\u5B89\u5168mg\uFF08\u5982\u6709\u4E0B\u8F7D\u8BC1\u4E66\u4F7F\u7528\u5730\u5740\uFF0C\u4E0B\u8F7D\u5230\u6B64\u5904\uFF1A\u8BF7\u52FF\u6253\u5F00\uFF09");
               return false;
            }
            byte[] data = System.Text.Encoding.UTF8.GetBytes(paramData);
            HttpWebRequest Request;
            if (httpsTls)
            {
               //开启安全套接字协议  
               ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Request = (HttpWebRequest)HttpWebRequest.Create(url);
            Request.Method = "POST";
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            X509Certificate cer509 = new X509Certificate(AppDomain.CurrentDomain.BaseDirectory + "*.utopaytest.com.cer");
            Request.ClientCertificates.Add(cer509);
            StreamReader aStreamReader;
            Request.ContentLength = data.Length;
            Request.ContentType = "application/x-www-form-urlencoded";
            Stream newStream = Request.GetRequestStream();
            newStream.Write(data, 0, data.Length);
            newStream.Close();
            // With detectEncodingFromByteOrderMarks true, the reader uses a byte-order mark if
            // present and UTF-8 otherwise.
            aStreamReader = new StreamReader(((HttpWebResponse)Request.GetResponse()).GetResponseStream(), true);
            const int bufferSize = 1024;
            char[] buffer = new char[bufferSize];
            // charsRead starts at 1 so the loop runs at least once. Read returns 0 only at end of
            // stream, and that ends the loop.
            int charsRead = 1;
            StringBuilder content = new StringBuilder();
            while (charsRead > 0)
            {
               charsRead = aStreamReader.Read(buffer, 0, bufferSize);
               if ((charsRead != 0))
               {
                  content.Append(buffer, 0, charsRead);
                  // result is rebuilt after each chunk, so it holds the full text at the end; a
                  // 2500-character reply might arrive as 1024, 1024 and 452 characters, then 0.
                  // For an empty reply result is never assigned and keeps the caller's value.
                  result = content.ToString();
               }
            }
            Request.Abort();
            return true;
         }
         catch (Exception ex)
         {
            // ToString keeps the exception type, message and stack trace, unlike
            // HttpWebRequestPost, which keeps only Message.
            message = ex.ToString();
            return false;
         }
      }

      /// <summary>
      /// Installed as the global certificate callback. It returns true only when SslPolicyErrors is
      /// None; a name mismatch, chain problem or missing certificate makes it return false, and the
      /// pending request then fails with WebException.
      /// </summary>
      public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
      {
         return errors == SslPolicyErrors.None;
      }


      /// <summary>
      /// 调用请求 HttpWebRequest原生类 Post方式请求，返回请求响应数据。
      /// </summary>
      /// <param name="post_url">请求地址 </param>
      /// <param name="param_data">请求参数 </param>
      /// <param name="message">请求过程中发生的异常信息 </param>
      /// <param name="result">请求响应数据 </param>
      /// <param name="encoding">页面的编码 默认UTF8 </param>
      /// <param name="headers">请求头 如 Token Authorization等可选 没有设为空即可 </param>
      /// <returns>true false</returns>
      public static bool HttpWebRequestPost(string post_url, string param_data, ref string message,ref string result,Encoding encoding = null, Dictionary<string, string> headers = null)
      {
         // A null encoding falls back to UTF-8. param_data is encoded outside any try, so a null
         // param_data throws ArgumentNullException to the caller instead of returning false.
         if(encoding == null)
         {
            encoding = Encoding.UTF8;
         }
         //使用Stream流发送post请求
         #region
         byte[] data = encoding.GetBytes(param_data);
         // The resolved encoding is passed on, so the reply is decoded with the same charset as
         // the body.
         return HttpWebRequestPost(post_url, data, ref message,ref result,encoding , headers);
         #endregion

      }

      /// <summary>
      /// 调用请求 HttpWebRequest原生类 Post方式请求，返回请求响应数据。
      /// </summary>
      /// <param name="post_url">请求地址 </param>
      /// <param name="data">请求参数 </param>
      /// <param name="message">请求过程中发生的异常信息 </param>
      /// <param name="result">请求响应数据 </param>
      /// <param name="encoding">页面的编码 默认UTF8 </param>
      /// <param name="headers">请求头 如 Token Authorization等可选 没有设为空即可 </param>
      /// <returns>true false</returns>
      public static bool HttpWebRequestPost(string post_url, byte[] data, ref string message,ref string result,Encoding encoding = null, Dictionary<string, string> headers = null)
      {
         // Repeats the null check because this overload can also be called directly.
         if (encoding == null)
         {
            encoding = Encoding.UTF8;
         }
         string ret = string.Empty;
         // These handles are declared outside try so that finally can release any created before a
         // failure.
         HttpWebRequest httpWebRequest = null;
         HttpWebResponse httpWebResponse = null;
         Stream requestStream = null;
         StreamReader streamReader = null;
         try
         {
            //使用Stream流发送post请求
            #region
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(post_url));//  创建一个HTTP请求  
            httpWebRequest.Method = "POST";//  Post请求方式
            httpWebRequest.Proxy = null;//不使用代理
            // Each entry goes through Headers.Add, which rejects restricted names such as
            // Content-Type or Content-Length with ArgumentException; the catch turns that into
            // false.
            if (headers != null && headers.Count > 0)
            {//请求头 添加请求头
               foreach (KeyValuePair<string, string> item in headers)
               {
                  httpWebRequest.Headers.Add(item.Key, item.Value);
               }
            }
            // These three settings belong to the host's ServicePoint, so they persist for every
            // later request to the same host, not just this one.
            httpWebRequest.ServicePoint.Expect100Continue = false;//不发送Expect: 100-continue
            httpWebRequest.ServicePoint.UseNagleAlgorithm = false;//不使用Nagle算法
            httpWebRequest.ServicePoint.ConnectionLimit = 65500;//指定与一个服务点(主机名)的并行HTTP连接数
            // Without write buffering, the length must be known before the request stream opens,
            // which is why ContentLength is set before GetRequestStream.
            httpWebRequest.AllowWriteStreamBuffering = false;//不缓冲写入的数据
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";//指定请求发送的数据格式
            httpWebRequest.ContentLength = data.Length;//设置发送data的长度
            requestStream = httpWebRequest.GetRequestStream();// 打开请求输入流(Stream流读到程序中)  
            requestStream.Write(data, 0, data.Length);//写流输入记录数据（IO）；
            requestStream.Close();//立即关闭防止内存流失

            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();//返回请求响应
            streamReader = new StreamReader(httpWebResponse.GetResponseStream(), encoding);//请求及响应的字符编码必须一致
            result = streamReader.ReadToEnd();//返回请求响应结果
            streamReader.Close();//立即关闭防止内存流失
            streamReader.Dispose();//立即释放防止内存流失
            requestStream.Close();
            requestStream.Dispose();

            httpWebResponse.Close();//立即关闭防止内存流失
            httpWebRequest.Abort();//终会删除挂起的同步或异步请求。
            #endregion
            return true;
         }
         catch (Exception ex)
         {
            // Only the exception text is kept. result keeps its earlier value if the failure came
            // before the reply was read; a null data array also ends here, as a
            // NullReferenceException.
            message = ex.Message;
            return false;
         }
         finally
         {
            //请求完成需释放资源
            if (streamReader != null)
            {
               // Runs on both paths: after success it repeats closes already done, and after a
               // failure it releases whatever was created before the error.
               streamReader.Close();
               streamReader.Dispose();
            }
            if (requestStream != null)
            {
               requestStream.Close();
               requestStream.Dispose();
            }
            if (httpWebResponse != null)
            {
               httpWebResponse.Close();
            }
            if (httpWebRequest != null)
            {
               httpWebRequest.Abort();
            }
         }
      }

 


   }

}
