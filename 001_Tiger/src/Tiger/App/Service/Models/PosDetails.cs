namespace Tiger.App.Service.Models
{
    public class PosDetails
    {
        public string flow_no { get; set; }

        public string item_no { get; set; }

        public decimal order_qty { get; set; }

        public decimal price { get; set; }

        public decimal sale_amt { get; set; }

        public string sale_man { get; set; }
    }
}
