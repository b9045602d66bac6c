using Tiger.Alipay.Trade;

// 代用件（stand-in）：代替拉卡拉官方通道的退款处理器（外部网关）。网关不在本机；一律答复未退款（State -1）。
namespace Tiger.MiddleWare.Service.BLL
{
    public static class LKLOfficalRefund
    {
        public static W82RefundResult Refund(string sheetNo, string refundNo, decimal amount, string appId, string appName)
        {
            return new W82RefundResult { State = -1, Desc = "拉卡拉通道不可用" };
        }
    }
}
