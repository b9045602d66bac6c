using Aop.Api.Response;
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 支付宝交易查询（App 查询接口 TigerAppQuery 用）：按门店查单号，交给 BLL.Alipay 的门店查询单
    /// </summary>
    internal static class AliPayHelper
    {
        public static W82QueryResult TradeQuery(string branchNo, string sheetNo)
        {
            W82QueryResult result = BLL.Alipay.SubmitOrderAndPayHelper.QueryOrder(branchNo, sheetNo);
            // 交易查询的应答里没有退款应答：trade_refund_response 为空，调用处接着查微信
            result.trade_query_response_r = new AlipayTradeQueryResult();
            return result;
        }
    }

    /// <summary>
    /// 支付宝交易查询的应答（W82QueryResult.trade_query_response_r）：其中的退款应答
    /// </summary>
    public class AlipayTradeQueryResult
    {
        public AlipayTradeRefundResponse trade_refund_response;
    }
}
