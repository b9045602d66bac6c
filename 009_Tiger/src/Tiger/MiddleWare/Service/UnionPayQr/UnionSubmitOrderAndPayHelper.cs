// 替身（stand-in）：代替银联扫码支付平台的下单支付接口（EnableSelfTigerPay=3 时自助机的银联支付）。
// 该平台是外部支付系统，本机不可达；此替身不联系任何地址，每次都答复“未支付”（State=-1），从不答复成功。
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service
{
    public static class UnionSubmitOrderAndPayHelper
    {
        public static W82OrderResult UnionSubmitOrderAndPay(string terminalId, string amount, decimal cash, string tradeNo, string payType, string productId, string merchantId, string goodsDetail)
        {
            return new W82OrderResult() { State = -1, Desc = "银联支付平台不可用，未支付" };
        }
    }
}
