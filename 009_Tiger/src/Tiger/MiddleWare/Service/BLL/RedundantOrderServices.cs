using Tiger.Alipay.Trade;

// 代用件（stand-in）：代替云朵积分与微信服务器承载通道的订单服务（外部服务器）。
// 服务不在本机；查单、退款、预下单一律答复失败（State -1），绝不答复成功。
namespace Tiger.MiddleWare.Service.BLL
{
    public class RedundantOrderServices
    {
        public static readonly RedundantOrderServices Instance = new RedundantOrderServices();

        public W82QueryResult Query(string sheetNo, string tradeNo)
        {
            return new W82QueryResult { State = -1, TradeNO = tradeNo, Desc = "订单服务不可用" };
        }

        public W82RefundResult Refund(string sheetNo, string tradeNo, string remark)
        {
            return new W82RefundResult { State = -1, TradeNO = tradeNo, Desc = "订单服务不可用" };
        }

        public W82PartialOrderResult PartialOrderPayOrder(string sheetNo, string subject, decimal amount, string branchNo, string terminalID, string payTime)
        {
            return new W82PartialOrderResult { State = -1, Desc = "订单服务不可用" };
        }
    }
}
