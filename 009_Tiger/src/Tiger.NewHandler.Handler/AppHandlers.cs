using System;

namespace Tiger.NewHandler.Handler
{
    // 手机App/自助机的几个处理器：源码中没有它们的实现，调用处也推不出其查询与数据，
    // 故它们以异常失败，调用处记日志并答复 {"Success":false,...}。

    /// <summary>手机App重新取商品价格</summary>
    public static class PriceHandler
    {
        public static bool ReGetItemPrice(string barcode, string quantity, string saleUsers, ref object backInfo)
        {
            throw new NotSupportedException("PriceHandler.ReGetItemPrice: not in the source");
        }
    }

    /// <summary>手机App初始化（门店商品）</summary>
    public static class StoreImpl
    {
        public static string InitApp(string barcode, string priceType)
        {
            throw new NotSupportedException("StoreImpl.InitApp: not in the source");
        }
    }

    /// <summary>手机App小工具：记支付流水</summary>
    public static class SamllToolsImpl
    {
        public static string AddPayFlow(string paymentCode, string wxPayCode)
        {
            throw new NotSupportedException("SamllToolsImpl.AddPayFlow: not in the source");
        }
    }

    /// <summary>刷脸支付初始化</summary>
    public static class TigerAppSmileHandler
    {
        public static string Init(string paymentCode, string wxPayCode)
        {
            throw new NotSupportedException("TigerAppSmileHandler.Init: not in the source");
        }
    }

    /// <summary>处理结果：新建即为成功，失败时由处理方置 Success=false 与 Message</summary>
    public class Result
    {
        public Result()
        {
            Success = true;
        }

        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
