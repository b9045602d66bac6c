namespace Tiger.MiddleWare.UI.Action.Alipay
{
    /// <summary>
    /// 口碑门店（门店查询页的一行）
    /// </summary>
    public class AlipayShop
    {
        public string Address { get; set; }

        public string AuditImages { get; set; }

        public string AuthLetter { get; set; }

        public string AvgPrice { get; set; }

        public string BrandName { get; set; }

        public string BusinessCertificate { get; set; }

        public string BusinessCertificateExpires { get; set; }

        public string BusinessTime { get; set; }

        public string Coupon { get; set; }

        public ErrorInfoSTKoubeiMerchantBaseInfoQueryResponse ErrorInfo { get; set; }

        public string Licence { get; set; }

        public string LicenceCode { get; set; }

        public string LicencePhoto { get; set; }

        public string Logo { get; set; }

        public string LongitudeAndlatitude { get; set; }

        public string MainShopName { get; set; }

        public string MainShopPhoto { get; set; }

        public string MobilePhoneNo { get; set; }

        public string NotifyMobile { get; set; }

        public string Parking { get; set; }

        public string ProcessInfo { get; set; }

        public string ProcessInfoView { get; set; }

        public string ShopId { get; set; }

        public string StoreId { get; set; }

        public string StoreName { get; set; }

    }
}
