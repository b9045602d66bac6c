// Stand-in for the Alipay SDK (Aop.Api.Response): the answers the program reads, with the members it reads.
using System;
using System.Collections.Generic;
using Aop.Api.Domain;

namespace Aop.Api.Response
{
    public class AlipayTradePayResponse : AopResponse
    {
        public string TradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string BuyerLogonId { get; set; }
        public string BuyerUserId { get; set; }
        public List<TradeFundBill> FundBillList { get; set; }
    }

    public class AlipayTradePrecreateResponse : AopResponse
    {
        public string OutTradeNo { get; set; }
        public string TradeNo { get; set; }
        public string QrCode { get; set; }
    }

    public class AlipayTradeQueryResponse : AopResponse
    {
        public string TradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string BuyerLogonId { get; set; }
        public string BuyerUserId { get; set; }
        public string TradeStatus { get; set; }
        public List<TradeFundBill> FundBillList { get; set; }
    }

    public class AlipayTradeCancelResponse : AopResponse
    {
        public string TradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string RetryFlag { get; set; }
        public string Action { get; set; }
    }

    public class AlipayTradeRefundResponse : AopResponse
    {
        public string TradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string BuyerLogonId { get; set; }
        public string BuyerUserId { get; set; }
        public string BuyerOpenId { get; set; }
    }

    public class AlipayTradeFastpayRefundQueryResponse : AopResponse
    {
        public string TradeNo { get; set; }
        public string OutTradeNo { get; set; }
        public string OutRequestNo { get; set; }
        public string RefundReason { get; set; }
    }

    public class ZolozAuthenticationCustomerSmilepayInitializeResponse : AopResponse
    {
        public string Result { get; set; }
    }

    public class AlipayOfflineMaterialImageUploadResponse : AopResponse
    {
        public string ImageId { get; set; }
    }

    public class AlipayOfflineMarketShopCreateResponse : AopResponse
    {
        public string ShopId { get; set; }
        public string ApplyId { get; set; }
    }

    public class AlipayOfflineMarketShopModifyResponse : AopResponse
    {
        public string ApplyId { get; set; }
    }

    public class AlipayOfflineMarketShopBatchqueryResponse : AopResponse
    {
        public string CurrentPage { get; set; }
        public string SumPage { get; set; }
        public List<string> ShopIds { get; set; }
        public string CurrentPageno { get; set; }
        public string TotalPageno { get; set; }
        public List<ShopSummaryQueryResponse> ShopBaseInfos { get; set; }
    }

    public class AlipayOfflineMarketShopAuditQueryResponse : AopResponse
    {
    }

    public class AlipayOfflineMarketShopItemtypeBatchqueryResponse : AopResponse
    {
        public List<ShopItemType> ShopItemtypes { get; set; }
    }

    public class AlipayOfflineMarketApplyorderBatchqueryResponse : AopResponse
    {
        public List<BizOrderQueryResponse> BizOrderInfos { get; set; }
        public long SumPage { get; set; }
    }

    public class AlipayOfflineMarketShopQuerydetailResponse : AopResponse
    {
        public string ShopId { get; set; }
        public string ShopName { get; set; }
        public string BrandId { get; set; }
        public string BrandName { get; set; }
        public string BrandLogo { get; set; }
        public string ServiceTel { get; set; }
        public string Memo { get; set; }
        public string AvgPrice { get; set; }
        public string Status { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string CountryCode { get; set; }
        public string ProvCode { get; set; }
        public string ProvinceCode { get; set; }
        public string CityCode { get; set; }
        public string DistrictCode { get; set; }
        public string DistrictName { get; set; }
        public string Category { get; set; }
        public string CategoryId { get; set; }
        public string Address { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Landmark { get; set; }
        public string Adname { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string Country { get; set; }
        public string OpenDateRange { get; set; }
        public string Front { get; set; }
        public string Signboard { get; set; }
        public string InnerPic1 { get; set; }
        public string InnerPic2 { get; set; }
        public string InnerPic3 { get; set; }
        public string BusinessTime { get; set; }
        public string ContactNumber { get; set; }
        public string NotifyMobile { get; set; }
        public string MainShopName { get; set; }
        public string BranchShopName { get; set; }
        public string Licence { get; set; }
        public string LicenceCode { get; set; }
        public string LicenceName { get; set; }
        public string LicenceExpires { get; set; }
        public string Parking { get; set; }
        public string Wifi { get; set; }
        public string Box { get; set; }
        public string NoSmoking { get; set; }
        public string IsRunning { get; set; }
        public string InvoiceName { get; set; }
        public string StoreCode { get; set; }
        public string StoreId { get; set; }
        public string buildingName { get; set; }
        public string EntryDate { get; set; }
        public string reservation_hotline { get; set; }
        public string openTime { get; set; }
        public string BusinessLicenseNo { get; set; }
        public string MaxConsumption { get; set; }
        public string MinConsumption { get; set; }
        public string user_wifi { get; set; }
        public string counter_number { get; set; }
        public string GPAvg { get; set; }
        public string IsConnectedShop { get; set; }
        public string MCC { get; set; }
        public string Isv { get; set; }
        public string IsvUid { get; set; }
        public string ValidateStatus { get; set; }
        public string free_parking { get; set; }
        public string StoreSecurityLicense { get; set; }
        public string MarketsLicense { get; set; }
        public string GameMachineLicense { get; set; }
        public string LoanLicense { get; set; }
        public string box_service { get; set; }
        public string HousingLoanLicense { get; set; }
        public string TelecomAccessLicense { get; set; }
        public string VATLicense { get; set; }
        public string BookTradeLicense { get; set; }
        public string FoodBusinessLicense { get; set; }
        public string smoking { get; set; }
        public string smoking_area { get; set; }
        public string AuditImages { get; set; }
        public string AuthLetter { get; set; }
        public string BusinessCertificate { get; set; }
        public string BusinessCertificateExpires { get; set; }
        public string CreateChannel { get; set; }
        public string ImplementId { get; set; }
        public string IsOperatingOnline { get; set; }
        public string MainImage { get; set; }
        public string OnlineImage { get; set; }
        public string OperateNotifyUrl { get; set; }
        public string OtherAuthImages { get; set; }
        public string PayType { get; set; }
        public string ValueAdded { get; set; }
        public string IsOnline { get; set; }
    }
}
