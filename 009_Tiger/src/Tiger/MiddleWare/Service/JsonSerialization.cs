using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// JSON 文本读为对象（JObject/JArray）
    /// </summary>
    public static class JsonSerialization
    {
        public static object ReadObject(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }
    }
}
