namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class AlipayShopWidowInfo
    {
        public string address { get; set; }

        public string address_code { get; set; }

        public string alipay_shop_code { get; set; }

        public string brand_id { get; set; }

        public string brand_name { get; set; }

        public string business_time { get; set; }

        public string city_code { get; set; }

        public string district_code { get; set; }

        public System.Guid id { get; set; }

        public string is_online { get; set; }

        public string is_operating { get; set; }

        public string latitude { get; set; }

        public string longitude { get; set; }

        public string store_id { get; set; }

        public string store_name { get; set; }

    }
}
