namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    /// <summary>
    /// 开放工具（功能模块）类型；同一功能的各种写法取同一个值
    /// </summary>
    public enum OpenToolType
    {
        YunPayment, YunPay = YunPayment, Yunpay = YunPayment,
        UmPay, UMPay = UmPay, Umpay = UmPay,
        Wechat,
        Alipay,
        OnlyMicro, Omc = OnlyMicro,
        TigerWebOrder, Autobuy = TigerWebOrder,
        TigerMobilePay, Mbanklimkautobuy = TigerMobilePay,
        TigerMobileAssistant, Mbanklimk = TigerMobileAssistant,
        LQB, Lqb = LQB,
        Invoice,
        BestPay, Bestpay = BestPay,
        IntegralPay, Integralpay = IntegralPay, Ytx = IntegralPay,
        NHSPay, NaHuaSuan = NHSPay,
        WechatScanCodeBuy, Wechatscanbuy = WechatScanCodeBuy,
        AlipayScanCodeBuy, Alipayscanbuy = AlipayScanCodeBuy,
        MobileApp, App = MobileApp,
        Prize,
        TigerPay, Tigerpay = TigerPay, tigerpay = TigerPay,
        OkPay, Okpay = OkPay,
        DaysumBak,
        SupplierQuery, Supplierquery = SupplierQuery
    }
}
