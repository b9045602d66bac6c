namespace Tiger.App.Service.Models
{
    public class BaItem
    {
        public string dept3 { get; set; }

        public string file_name { get; set; }

        public string item_attri3 { get; set; }

        public decimal item_amt { get; set; }

        public string item_no { get; set; }

        public string item_type { get; set; }

        public string plu_no { get; set; }

        public decimal? promo_amt { get; set; }

        public decimal qty { get; set; }

        public string set_type { get; set; }

        public string short_name { get; set; }

        public string spec2 { get; set; }

        public decimal stock_qty { get; set; }

        public decimal use_qty { get; set; }
    }
}
