using Tiger.Alipay.Trade;

// 代用件（stand-in）：代替拉卡拉官方通道的查单处理器（外部网关）。网关不在本机；一律答复未支付（State -1）。
namespace Tiger.MiddleWare.Service.BLL
{
    public static class LKLOfficalQuery
    {
        public static W82QueryResult AlipayOrWxQuery(string sheetNo, int payPlatform, string appId, string appName)
        {
            return new W82QueryResult { State = -1, Desc = "拉卡拉通道不可用" };
        }
    }
}
