using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace Tiger.Global
{
    /// <summary>
    /// JSON 与字节流转换工具（Newtonsoft.Json；字节流为 UTF-8 JSON，可选 GZip 压缩）
    /// </summary>
    public static class JsonTools
    {
        /// <summary>
        /// 对象转 JSON 字符串
        /// </summary>
        public static string JavaObjectToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// JSON 字符串转对象
        /// </summary>
        public static T JavaJsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// UTF-8 JSON 字节（可为 GZip 压缩）转对象
        /// </summary>
        public static T JavaJsonToObject<T>(byte[] data, bool isCompress)
        {
            if (isCompress)
                data = Compression(data, CompressionMode.Decompress);
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
        }

        public static T DeserializeJsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// 对象序列化为 UTF-8 JSON 字节，isCompress 时再 GZip 压缩
        /// </summary>
        public static byte[] ObjectToByte(object obj, bool isCompress = false)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
            return isCompress ? Compression(data, CompressionMode.Compress) : data;
        }

        /// <summary>
        /// ObjectToByte 的逆操作
        /// </summary>
        public static T ByteToObject<T>(byte[] data, bool isCompress)
        {
            if (isCompress)
                data = Compression(data, CompressionMode.Decompress);
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// GZip 压缩/解压
        /// </summary>
        public static byte[] Compression(byte[] data, CompressionMode mode)
        {
            return Globals.ZipHelper.GZipCompression(data, mode);
        }

        public static string Base64StringToString(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// 简单 XML（根下一层元素）转字典，如微信接口应答
        /// </summary>
        public static SortedDictionary<string, object> FromXml(string xml)
        {
            SortedDictionary<string, object> dic = new SortedDictionary<string, object>();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node is XmlElement)
                    dic[node.Name] = node.InnerText;
            }
            return dic;
        }

        /// <summary>
        /// 按键取配置文本。键对应的文本表不在本树中（与混淆字符串表同类），始终返回 null。
        /// </summary>
        public static string GetEnum(string key)
        {
            return null;
        }
    }
}
