using Tiger.Alipay.Trade;

// 代用件（stand-in）：代替拉卡拉官方通道的退款查询处理器（外部网关）。网关不在本机；一律答复未退款（State -1）。
namespace Tiger.MiddleWare.Service.BLL
{
    public static class LKLOfficalRefundQuery
    {
        public static W82QueryResult Query(string sheetNo, string appId, string appName)
        {
            return new W82QueryResult { State = -1, Desc = "拉卡拉通道不可用" };
        }
    }
}
