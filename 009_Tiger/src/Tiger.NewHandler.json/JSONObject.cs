using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Tiger.NewHandler.json
{
    /// <summary>一个 JSON 对象：取键的列表、按键取文本</summary>
    public class JSONObject
    {
        private readonly JObject obj;

        public JSONObject(string json)
        {
            obj = JObject.Parse(json);
        }

        public List<string> GetKeys()
        {
            return obj.Properties().Select(p => p.Name).ToList();
        }

        public string getString(string key)
        {
            JToken t = obj[key];
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }
    }
}
