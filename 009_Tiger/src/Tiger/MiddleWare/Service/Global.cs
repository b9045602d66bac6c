using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 服务的全局帮助：对象序列化为 JSON 文本
    /// </summary>
    public static class Global
    {
        public static string JsonSerialization(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
