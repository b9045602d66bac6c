using Tiger.Alipay.Trade;

// 代用件（stand-in）：代替统一支付中经外部网关（支付宝、微信、乾符、融宝、掌上中付、业盛等）的查单与退款处理器。
// 网关不在本机；查单答复“未支付”（State -1），退款答复“未退款”（State -1），绝不答复成功。
namespace Tiger.MiddleWare.Service.BLL
{
    public static class AlipayRefundQueryHandler
    {
        public static W82QueryResult Query(string tradeNo, int payPlatform, string remark)
        {
            return new W82QueryResult { State = -1, TradeNO = tradeNo, Desc = "支付网关不可用" };
        }

        public static W82RefundResult Refund(string tradeNo, int payPlatform, string remark, decimal amount)
        {
            return new W82RefundResult { State = -1, TradeNO = tradeNo, Desc = "支付网关不可用" };
        }
    }
}
