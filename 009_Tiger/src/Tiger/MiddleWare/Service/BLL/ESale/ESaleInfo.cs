namespace Tiger.MiddleWare.Service.BLL.ESale
{
    /// <summary>易收(逍客)接口地址与门店授权</summary>
    public class ESaleInfo
    {
        public string HXPosUrl = "";
        public string HXLogionUrl = "";
        public string ShopID = "";
        public string ShopAuthCode = "";
    }

    internal static class UpdateConstInfoValue
    {
        /// <summary>易收接口错误日志的标题</summary>
        public const string TantionWxin = "ESale";
    }

    internal static class ConstantValue
    {
        /// <summary>读易收接口地址的查询语句：不在源码中，为 null(读取失败只记日志)</summary>
        public static readonly string pos_getESaleURL = null;
    }
}

namespace Tiger.MiddleWare.Models
{
    /// <summary>逍客计算退货单价格的结果</summary>
    public class CalculatorReturnOrderInfo
    {
        public bool State { get; set; }
        public string Message { get; set; }
    }
}
