namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayShopInfo
    {
        public string category3 { get; set; }

        public string logo_image { get; set; }

        public string branch_name { get; set; }

        public bool is_wifi { get; set; }

        public bool is_parking { get; set; }

        public bool is_no_smoking { get; set; }

        public bool is_label { get; set; }

        public string Address { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public bool Adname { get; set; }

        public string AuditImages { get; set; }

        public string AuditStatus { get; set; }

        public string AuthLetter { get; set; }

        public decimal AvgPrice { get; set; }

        public string BizVersion { get; set; }

        public string BookTradeLicense { get; set; }

        public bool Box { get; set; }

        public string BranchName { get; set; }

        public string BranchNo { get; set; }

        public string BranchShopName { get; set; }

        public string BrandLogo { get; set; }

        public string BrandName { get; set; }

        public string BusinessCertificate { get; set; }

        public string BusinessCertificateExpires { get; set; }

        public string BusinessTime { get; set; }

        public string Category { get; set; }

        public string CategoryID { get; set; }

        public string CategoryId { get; set; }

        public string City { get; set; }

        public string CityCode { get; set; }

        public string ContactNumber { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string District { get; set; }

        public string DistrictCode { get; set; }

        public string Ext_info { get; set; }

        public string FoodBusinessLicense { get; set; }

        public string Front { get; set; }

        public string GPAvg { get; set; }

        public string GameMachineLicense { get; set; }

        public string HousingLoanLicense { get; set; }

        public string ImplementID { get; set; }

        public string InnerPic1 { get; set; }

        public string InnerPic2 { get; set; }

        public bool InnerPic3 { get; set; }

        public bool IsOperatingOnline { get; set; }

        public string IsvUid { get; set; }

        public string Landmark { get; set; }

        public string Latitude { get; set; }

        public string Licence { get; set; }

        public string LicenceCode { get; set; }

        public string LicenceExpires { get; set; }

        public string LicenceName { get; set; }

        public string LoanLicense { get; set; }

        public string LogoImage { get; set; }

        public string Longitude { get; set; }

        public string MCC { get; set; }

        public string MainBranchName { get; set; }

        public string MainImage { get; set; }

        public string MainShopName { get; set; }

        public string MarketsLicense { get; set; }

        public string Memo { get; set; }

        public bool NoSmoking { get; set; }

        public string NotifyMobile { get; set; }

        public string OnlineUrl { get; set; }

        public string OpRole { get; set; }

        public string OpenDateRange { get; set; }

        public string OperateNotifyUrl { get; set; }

        public string OtherAuthorization { get; set; }

        public bool Parking { get; set; }

        public string ProvCode { get; set; }

        public string ProvinceCode { get; set; }

        public string RequestID { get; set; }

        public string ServiceTel { get; set; }

        public string ShopID { get; set; }

        public string Signboard { get; set; }

        public string Sort { get; set; }

        public bool Status { get; set; }

        public string StoreID { get; set; }

        public string StoreSecurityLicense { get; set; }

        public string TelecomAccessLicense { get; set; }

        public string VATLicense { get; set; }

        public string ValueAdded { get; set; }

        public bool Wifi { get; set; }

        public string address { get; set; }

        public string audit_images { get; set; }

        public string auth_letter { get; set; }

        public decimal avg_price { get; set; }

        public bool box { get; set; }

        public bool box_service { get; set; }

        public string branch_shop_name { get; set; }

        public string brand_logo { get; set; }

        public string brand_name { get; set; }

        public string brandid { get; set; }

        public string brandname { get; set; }

        public string business_certificate { get; set; }

        public string business_certificate_expires { get; set; }

        public string business_license_no { get; set; }

        public string business_time { get; set; }

        public string category_id { get; set; }

        public string city { get; set; }

        public string city_code { get; set; }

        public string contact_number { get; set; }

        public string counter_number { get; set; }

        public string creator { get; set; }

        public string district_code { get; set; }

        public string districtcode { get; set; }

        public string districtname { get; set; }

        public string entry_date { get; set; }

        public bool free_parking { get; set; }

        public System.Guid id { get; set; }

        public string implement_id { get; set; }

        public string invoicename { get; set; }

        public string isConnectedShop { get; set; }

        public bool is_online { get; set; }

        public bool is_operating_online { get; set; }

        public bool is_running { get; set; }

        public string isv { get; set; }

        public string isv_uid { get; set; }

        public string latitude { get; set; }

        public string licence { get; set; }

        public string licence_code { get; set; }

        public string licence_expires { get; set; }

        public string licence_name { get; set; }

        public object longitude { get; set; }

        public string main_image { get; set; }

        public string main_shop_name { get; set; }

        public string max_consumption { get; set; }

        public string min_consumption { get; set; }

        public bool no_smoking { get; set; }

        public string notify_mobile { get; set; }

        public string online_image { get; set; }

        public string opentime { get; set; }

        public string operate_notify_url { get; set; }

        public string operation { get; set; }

        public string other_authorization { get; set; }

        public bool parking { get; set; }

        public string pay_type { get; set; }

        public string province_code { get; set; }

        public string reservation_hotline { get; set; }

        public string shopid { get; set; }

        public string shopname { get; set; }

        public bool smoking { get; set; }

        public bool smoking_area { get; set; }

        public string status { get; set; }

        public string store_id { get; set; }

        public string storecode { get; set; }

        public bool user_wifi { get; set; }

        public string value_added { get; set; }

        public bool wifi { get; set; }

    }
}
