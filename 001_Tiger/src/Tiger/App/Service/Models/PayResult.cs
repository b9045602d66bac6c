namespace Tiger.App.Service.Models
{
    public class PayResult
    {
        public decimal amount { get; set; }

        public string buyer { get; set; }

        public string extend_params { get; set; }

        public string flow_no { get; set; }

        public string msg { get; set; }

        public int pay_state { get; set; }

        public string pay_time { get; set; }

        public string pay_way { get; set; }

        public string trade_no { get; set; }

        public string card_id { get; set; }

        public string vip_name { get; set; }
    }
}
