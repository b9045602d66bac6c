using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    partial class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// App 的支付宝退款查询（门店、我方支付单号、我方退款单号），走门店退款查询
        /// </summary>
        public static W82QueryResult AlipayQueryRefundOrder(string customNumber, string refundNo, string orderNo)
        {
            return QueryReFundOrder(customNumber, orderNo, "", refundNo);
        }

        /// <summary>
        /// App（小程序）的支付宝退款查询：未指定退款单号的退款，其退款请求号即支付单号
        /// </summary>
        public static W82QueryResult AlipayQueryRefundOrder(string customNumber, string orderNo, string appid, string appsecret)
        {
            return QueryReFundOrder(customNumber, orderNo, "", orderNo);
        }
    }
}
