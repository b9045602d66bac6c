using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 储值卡查询结果转 JSON（与 SaveCardHelper 其它部分的 JsonSerialize 相同）
    /// </summary>
    internal static class linqDataBaseHelper
    {
        public static object _TransformString(object value)
        {
            return ConverterHelper.ObjectToJson(value);
        }
    }
}
