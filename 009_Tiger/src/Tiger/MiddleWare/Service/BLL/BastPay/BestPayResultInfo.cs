namespace Tiger.MiddleWare.Service.BLL.BastPay
{
    /// <summary>翼支付网关的应答</summary>
    public class BestPayResultInfo
    {
        public bool success { get; set; }
        public string errorCode { get; set; }
        public string errorMsg { get; set; }
        public BestPayResult result { get; set; }
    }

    public class BestPayResult
    {
        public string respCode { get; set; }
        public string respDesc { get; set; }
        public string transStatus { get; set; }
    }
}

namespace Tiger.Alipay.Trade
{
    /// <summary>支付方式：WXCustType 取此值时翼支付走 Bast1PayHelper</summary>
    public static class AlipayService
    {
        public const string PayType = "Alipay";
    }
}
