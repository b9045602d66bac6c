namespace Tiger.MiddleWare.UI.Action.AlipayScanCodeBuy
{
    /// <summary>
    /// 支付宝扫码购设置：与微信扫码购同一套扫码购设置
    /// </summary>
    public class UBaseSet : WechatScanCodeBuy.UBaseSet
    {
    }
}
