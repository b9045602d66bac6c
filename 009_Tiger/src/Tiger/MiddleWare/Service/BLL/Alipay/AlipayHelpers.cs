namespace Tiger.Utility
{
    internal static class JsonHelper
    {
        /// <summary>对象的 JSON 文本(公共属性与字段)</summary>
        public static string AllToJson(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        }
    }
}

namespace Tiger.Global
{
    /// <summary>支付宝结果代码</summary>
    internal static class E
    {
        /// <summary>网关无应答(客户端未建成或参数不全)</summary>
        public const string AliPayConfigErr = "-1";
        public const string AliPayConfigErrDesc = "支付宝参数配置错误，网关无应答";
    }
}

namespace Tiger.MiddleWare.Service.Resources
{
    /// <summary>Localized text table that is not in the tree (hidden strings): every entry is null.</summary>
    internal static class TigerResource
    {
        public static string ID_NET_INTERNET_DISCONNECTED { get { return null; } }
        public static string ID_NET_INTERNET_DISCONNECTED_SUFFIX { get { return null; } }
    }
}

namespace Tiger.Global.T4
{
    internal static class ObjectUtil
    {
        /// <summary>有值：不为 null 且文本不为空</summary>
        public static bool HasObjectValue(object value)
        {
            return value != null && value.ToString() != "";
        }
    }
}
