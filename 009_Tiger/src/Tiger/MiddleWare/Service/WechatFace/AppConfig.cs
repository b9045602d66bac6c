// 替身（stand-in）：代替微信刷脸支付 / 华夏银通微信支付平台的接口（WechatfapigetInit、WechatfapigetPayQr、
// WechatfapigetRefreshPayQr）。该平台是外部支付系统，本机不可达；此替身不联系任何地址，
// 每次都答复“未支付/拒绝”（State=false），从不答复成功。
namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 微信刷脸支付平台的应答（替身）
    /// </summary>
    public class WechatfapiResult
    {
        public bool State { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// 微信刷脸支付平台（替身）：初始化与取支付码都答复拒绝
    /// </summary>
    public static class AppConfig
    {
        private const string Refused = "微信刷脸支付平台不可用，未支付";

        public static WechatfapiResult WechatfapigetInit(string questController, string nonceStr, string appId, string sign)
        {
            return new WechatfapiResult() { State = false, Message = Refused };
        }

        public static WechatfapiResult WechatfapigetPayQr(string payQr)
        {
            return new WechatfapiResult() { State = false, Message = Refused };
        }

        public static WechatfapiResult WechatfapigetRefreshPayQr(string refreshPayQr)
        {
            return new WechatfapiResult() { State = false, Message = Refused };
        }
    }
}
