using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>储值卡各查询的 JSON 结果（与 ConverterHelper.ObjectToJson 相同）</summary>
        private static string JsonSerialize(object obj)
        {
            return ConverterHelper.ObjectToJson(obj);
        }
    }
}
