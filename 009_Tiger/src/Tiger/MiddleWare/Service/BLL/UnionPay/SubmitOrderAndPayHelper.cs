// 替身（stand-in）：代替银联在线支付平台（App 银联支付的退款查询）。该平台是外部支付系统，本机不可达；
// 此替身不联系任何地址，每次都答复“未退款/状态未知”（State=-1），从不答复成功。
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.UnionPay
{
    public static class SubmitOrderAndPayHelper
    {
        public static W82QueryResult UnionPayQueryRefundOrder(string orderNo, string refundNo, string customNumber)
        {
            return new W82QueryResult() { State = -1, Desc = "支付平台不可用，未查到退款" };
        }
    }
}
