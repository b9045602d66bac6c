namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 统一支付（TigerPay）按交易号前缀或设置 ZhiFuPT:PayPlatform 选择的支付平台。
    /// 各平台的编号不在代码树中：此处按名称排列，只在本程序内部一致（前缀→平台→处理）。
    /// </summary>
    public enum PayPlatform
    {
        Alipay, ALipayII, ALipayIII, ALipayIV,
        Wechatpay, WechatpayII, WechatpayIII, WechatpayIV, Wechatpay_vsPassage, Wechatpay_QFPay, wechatpay_FKPassage,
        UnionPay, UnionPayOld, UnionPayIV, UnionPay_ALipay, UnionPay_Wechatpay,
        LeShua, QFPay, RBPay, YeSoft, Yunduojifen, ZSZPay
    }
}
