// 替身（stand-in）：代替银联二维码平台的交易查询（App 查询接口“云闪付”的查单）。该平台是外部支付系统，本机不可达；
// 此替身不联系任何地址，每次都答复“状态未知”（State=-1），从不答复成功。
using Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.UnionPay
{
    public static class QrCodeHelper
    {
        public static W82QueryResult BackTransCard(string orderNo)
        {
            return new W82QueryResult() { State = -1, Desc = "支付平台不可用，未查到交易" };
        }
    }
}
