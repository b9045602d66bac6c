using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Globals;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Tiger.DataAccessEx.Params
{
    /// <summary>
    /// Agent 请求的 HTTP 帮助
    /// </summary>
    public static class HttpWebRequestHelper
    {
        /// <summary>
        /// 建立表单请求
        /// </summary>
        public static HttpWebRequest GetWebRequest(string uri, string method)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            webRequest.Method = method;
            webRequest.ContentType = "application/x-www-form-urlencoded";
            return webRequest;
        }

        /// <summary>
        /// 读取应答的全部字节
        /// </summary>
        public static byte[] GetResponseAsByte(this HttpWebResponse response)
        {
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 按给定编码读取应答全文
        /// </summary>
        public static string GetResponseAsString(HttpWebResponse response, Encoding encoding)
        {
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, encoding))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// UTF-8 JSON 字节（compressed 时先 GZip 解压）转为对象
        /// </summary>
        public static T MidBytesToData<T>(this byte[] data, bool compressed)
        {
            if (compressed) data = ZipHelper.GZipCompression(data, CompressionMode.Decompress);
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// 对象转 JSON（日期格式 yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public static string JavaObjectToJson(this object o)
        {
            return JsonConvert.SerializeObject(o, new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" });
        }

        /// <summary>
        /// 字符串的 UTF-8 字节转 Base64
        /// </summary>
        public static string stringToBase64String(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }
    }
}
