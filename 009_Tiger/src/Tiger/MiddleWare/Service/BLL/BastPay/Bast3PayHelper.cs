namespace Tiger.MiddleWare.Service.BLL.BastPay
{
    /// <summary>
    /// 翼支付门路渠道(WXCustType=MenLu，参数由云端写入系统参数)：报文、签名、网关与退款同 Bast2PayHelper。
    /// </summary>
    public class Bast3PayHelper : Bast2PayHelper
    {
    }
}
