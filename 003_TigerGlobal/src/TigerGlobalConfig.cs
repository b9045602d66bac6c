namespace Tiger.Global
{
    /// <summary>
    /// 产品云平台接口路径（附加在 TigerDataHelper 的网络地址之后）
    /// </summary>
    public static class TigerGlobalConfig
    {
        public static string GetAlipayUrl = "/api/GetAlipayUrl";
        public static string GetAlipayAuthUrl = "/api/GetAlipayAuthUrl";
        public static string GetTigerSoftUpgradeInfo = "/api/GetTigerSoftUpgradeInfo";
        public static string GetTigerSoftUpgradeContentInfo = "/api/GetTigerSoftUpgradeContentInfo";
        public static string GetTigerAnnounce = "/api/GetTigerAnnounce";
        public static string GetWideAction = "/api/GetWideAction";
        public static string GetTigerAutoAction = "/api/GetTigerAutoAction";
        public static string GetTigerStopFunction = "/api/GetTigerStopFunction";
        public static string GetInvoiceRegister = "/api/GetInvoiceRegister";
        public static string GetTigerServiceDateTime = "/api/GetTigerServiceDateTime";
        public static string CheckAlipayOtherISVShopPay = "/api/CheckAlipayOtherISVShopPay";
        public static string GetTigerOnLineRegister = "/api/GetTigerOnLineRegister";
        public static string GetItemPluInfo = "/api/GetItemPluInfo";
    }
}
