using System.Text;
using Newtonsoft.Json;

namespace Tiger.App.Service.Tool
{
    /// <summary>
    /// Json序列化工具
    /// </summary>
    public static class JsonTools
    {
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// 对象转为字节（UTF8的json）
        /// </summary>
        public static byte[] ObjectToByte(object obj)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// 字节（UTF8的json）转为对象
        /// </summary>
        public static T ByteToObject<T>(byte[] data)
        {
            return data == null ? default(T) : JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
        }
    }
}
