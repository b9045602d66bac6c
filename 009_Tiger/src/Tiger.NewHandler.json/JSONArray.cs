using Newtonsoft.Json.Linq;

namespace Tiger.NewHandler.json
{
    /// <summary>一个 JSON 数组：文本不是数组时构造即失败</summary>
    public class JSONArray
    {
        private readonly JArray array;

        public JSONArray(string json)
        {
            array = JArray.Parse(json);
        }
    }
}
