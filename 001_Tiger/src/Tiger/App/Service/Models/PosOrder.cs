namespace Tiger.App.Service.Models
{
    public class PosOrder
    {
        public string branch_no { get; set; }

        public PosDetails[] details { get; set; }

        public string flow_no { get; set; }

        public string oper_date { get; set; }

        public string oper_name { get; set; }

        public PayResult payment { get; set; }

        public string sale_man { get; set; }

        public string sale_no { get; set; }

        public string shop_name { get; set; }

        public string terminal { get; set; }

        public decimal total_amt { get; set; }

        public decimal total_qty { get; set; }

        public string total_qty2 { get; set; }

        public VipInfo vip { get; set; }
    }
}
