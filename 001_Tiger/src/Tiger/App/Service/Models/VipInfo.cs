namespace Tiger.App.Service.Models
{
    public class VipInfo
    {
        public string vip_name { get; set; }

        public string vip_no { get; set; }
    }
}
