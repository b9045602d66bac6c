using System;
using System.Text;
using Tiger.Global;
using TigerData.ClientModels;

namespace Tiger.NewHandler.Tools
{
    /// <summary>
    /// 云平台的静态调用（服务端使用），地址与 Tiger.MiddleWare.Business.TigerDataHelper 相同，失败时最多请求 4 次
    /// </summary>
    public static class TigerDataHelper
    {
        static ResultInfo Post(string path, object body, int requestNumber)
        {
            try
            {
                string txt = "";
                if (HttpHelper.PostWebRequest(Tiger.MiddleWare.Business.TigerDataHelper.NetWork + path, JsonTools.JavaObjectToJson(body), Encoding.UTF8, ref txt, false))
                {
                    return JsonTools.JavaJsonToObject<ResultInfo>(txt);
                }
                return new ResultInfo(false, "连接服务器失败");
            }
            catch (Exception oe)
            {
                if (requestNumber >= 4)
                    return new ResultInfo(false, oe.Message);
                return Post(path, body, requestNumber + 1);
            }
        }

        /// <summary>
        /// 云平台时间；失败时抛出异常
        /// </summary>
        public static DateTime GetTigerServiceDateTime(int requestNumber)
        {
            ResultInfo result = Post(TigerGlobalConfig.GetTigerServiceDateTime, new { }, requestNumber);
            if (!result.State)
                throw new Exception(result.Message);
            return DateTime.Parse(result.Result);
        }

        /// <summary>
        /// 查询支付宝第三方门店名单，Result 为 ';' 分隔的名单
        /// </summary>
        public static ResultInfo CheckAlipayOtherISVShopPay(string merIds, int requestNumber)
        {
            return Post(TigerGlobalConfig.CheckAlipayOtherISVShopPay, new { mer_ids = merIds }, requestNumber);
        }

        /// <summary>
        /// 线上授权查询
        /// </summary>
        public static ResultInfo GetTigerOnLineRegister(string serialNo, int requestNumber)
        {
            return Post(TigerGlobalConfig.GetTigerOnLineRegister, new { serial_no = serialNo }, requestNumber);
        }

        /// <summary>
        /// 发票登记查询
        /// </summary>
        public static ResultInfo GetInvoiceRegister(string headNo, int requestNumber)
        {
            return Post(TigerGlobalConfig.GetInvoiceRegister, new { head_no = headNo }, requestNumber);
        }

        /// <summary>
        /// 商品上下架条码集合；失败时为空文本
        /// </summary>
        public static string GetItemPluInfo(string itemCode, int supplyCode)
        {
            ResultInfo result = Post(TigerGlobalConfig.GetItemPluInfo, new { item_code = itemCode, supply_code = supplyCode }, 1);
            return result.State ? result.Result ?? "" : "";
        }
    }
}
