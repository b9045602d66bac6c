using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>储值卡各查询的 JSON 结果（与 ConverterHelper.ObjectToJson 相同）</summary>
        private static string JsonSerialize(object obj)
        {
            return ConverterHelper.ObjectToJson(obj);
        }

        /// <summary>已安装产品的类型</summary>
        private static ProductType GetProductType(MiddleWareArgs args)
        {
            return args.GetProductType();
        }

        /// <summary>储值卡储值、充值的 JSON 结果（同 JsonSerialize）</summary>
        private static class GlobalUtil
        {
            public static string SerializeObject(object obj)
            {
                return ConverterHelper.ObjectToJson(obj);
            }
        }
    }
}
