using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.BastPay
{
    /// <summary>
    /// 翼支付其它渠道(WXCustType 为其它值)。报文、签名与网关地址同 Bast1PayHelper(系统参数 SO_BestPay*)，
    /// 退款时终端号不上送。
    /// </summary>
    public class Bast2PayHelper
    {
        public static W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            return Bast1PayHelper.SubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        public static W82QueryResult QueryOrder(string sheetNo)
        {
            return Bast1PayHelper.QueryOrder(sheetNo);
        }

        public static W82RefundResult RefundOrder(string sheetNo, string terminalID, decimal orderAmount)
        {
            return Bast1PayHelper.RefundOrder(sheetNo, orderAmount);
        }
    }
}
