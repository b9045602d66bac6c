// Stand-in for the Alipay SDK (Aop.Api.Domain): the data models the program reads from answers.
using System;

namespace Aop.Api.Domain
{
    [Serializable]
    public class TradeFundBill : AopObject
    {
        public string FundChannel { get; set; }
        public string Amount { get; set; }
        public string RealAmount { get; set; }
    }

    [Serializable]
    public class VoucherDetail : AopObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Amount { get; set; }
    }

    [Serializable]
    public class ShopItemType : AopObject
    {
        public string TypeId { get; set; }
        public string OneItemType { get; set; }
        public string TwoItemType { get; set; }
        public string ThreeItemType { get; set; }
        public string Desc { get; set; }
    }

    [Serializable]
    public class ShopSummaryQueryResponse : AopObject
    {
        public string Address { get; set; }
        public string AddressCode { get; set; }
        public string AlipayShopCode { get; set; }
        public string BrandId { get; set; }
        public string BrandName { get; set; }
        public string BusinessTime { get; set; }
        public string CityCode { get; set; }
        public string DistrictCode { get; set; }
        public string IsOnline { get; set; }
        public string IsOperating { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string StoreId { get; set; }
        public string StoreName { get; set; }
    }

    [Serializable]
    public class BizOrderQueryResponse : AopObject
    {
        public string ShopId { get; set; }
        public string AuditState { get; set; }
        public string ResultDesc { get; set; }
        public string _exists { get; set; }
        public string _temporarily { get; set; }
        public string submitTime { get; set; }
        public string areaid { get; set; }
    }
}
