using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace Tiger.MiddleWare.Service
{
    public static class JsonFormExtensions
    {
        /// <summary>
        /// 把扁平的 JSON 对象读成键值集合（NameValueCollection），值取其文本
        /// </summary>
        public static object FromJson(this string json)
        {
            NameValueCollection nvc = new NameValueCollection();
            foreach (JProperty property in JObject.Parse(json).Properties())
            {
                nvc.Add(property.Name, property.Value.Type == JTokenType.Null ? null : property.Value.ToString());
            }
            return nvc;
        }
    }
}
