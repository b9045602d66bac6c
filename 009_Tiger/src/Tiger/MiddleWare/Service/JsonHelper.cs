using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tiger.MiddleWare.Service.Common
{
    /// <summary>
    /// App 服务读写请求/应答 JSON 的帮助方法（Newtonsoft.Json）。
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>把 JSON 文本解析为动态对象（JObject/JArray）。</summary>
        public static dynamic ToObject(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }

        /// <summary>读取 JSON 对象中某个键的文本值；没有该键时为空串。</summary>
        public static string GetValueString(string json, string key)
        {
            JToken token = JObject.Parse(json)[key];
            return token == null ? "" : token.ToString();
        }

        public static string ObjToJsonString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string OutputJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
