using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service
{
    // 统一支付（MiddleWareBase.UnifiedPay）所用的两条外部通道：积分卡支付宝/微信（ALipayIII）与微信付款通道（FKPassage）。
    // 代用件（stand-in）：通道不在本机，也不在代码树中；查单答复未支付、退款答复未退款（State -1），绝不答复成功。
    // 手机端的请求头（CurrentReqHead）只在 App 请求中有；SOAP 请求没有，为 null。
    public abstract partial class MiddleWareBase
    {
        public class ReqHead
        {
            public int TerminalID;
        }

        protected ReqHead CurrentReqHead
        {
            get { return null; }
        }

        private static W82QueryResult CardPointAlipayOrWxQuery(string sheetNo, string tradeNo = null)
        {
            return new W82QueryResult { State = -1, Desc = "积分卡支付通道不可用" };
        }

        private static W82RefundResult CardPointAlipayOrWxRefund(string sheetNo, decimal amount)
        {
            return new W82RefundResult { State = -1, Desc = "积分卡支付通道不可用" };
        }

        private static W82QueryResult TigerWechatQueryByOUTRADENO(string sheetNo)
        {
            return new W82QueryResult { State = -1, Desc = "微信付款通道不可用" };
        }

        private static W82RefundResult TigerWechatRefundByOUTRADENO(string sheetNo, decimal amount)
        {
            return new W82RefundResult { State = -1, Desc = "微信付款通道不可用" };
        }

        private static W82QueryResult TigerWechatQueryRefundByOUTRADENO(string sheetNo)
        {
            return new W82QueryResult { State = -1, Desc = "微信付款通道不可用" };
        }
    }
}
