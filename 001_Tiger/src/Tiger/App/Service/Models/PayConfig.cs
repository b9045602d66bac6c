namespace Tiger.App.Service.Models
{
    public class PayConfig
    {
        public string alipay_p_id { get; set; }

        public string alipay_shopid { get; set; }

        public string wechat_submchid { get; set; }
    }
}
