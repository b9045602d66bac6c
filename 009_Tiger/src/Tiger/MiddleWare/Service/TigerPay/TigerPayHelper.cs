// 替身（stand-in）：代替统一支付（TigerPay）各付款通道的下单支付接口（设置 pagesetup 选的默认通道、通道2、通道3）。
// 这些通道是外部支付系统，本机不可达；此替身不联系任何地址，每次都答复“未支付”（State=-1），从不答复成功。
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service
{
    public static class TigerPayHelper
    {
        public static W82OrderResult DefaultChannelPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            return NotPaid();
        }

        public static W82OrderResult SecondChannelPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            return NotPaid();
        }

        public static W82OrderResult ThirdChannelPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            return NotPaid();
        }

        private static W82OrderResult NotPaid()
        {
            return new W82OrderResult() { State = -1, Desc = "统一支付通道不可用，未支付" };
        }
    }
}
