namespace Tiger.App.Service.Models
{
    public class ItemCreate
    {
        public int arrive_cycle { get; set; }

        public string base_price { get; set; }

        public string bind_flag { get; set; }

        public string branch_buy { get; set; }

        public string brand_no { get; set; }

        public int buy_cycle { get; set; }

        public decimal buy_tax { get; set; }

        public string changepx_flag { get; set; }

        public string class_no { get; set; }

        public string counter_no { get; set; }

        public string flag1 { get; set; }

        public string flag2 { get; set; }

        public string grade { get; set; }

        public string in_price { get; set; }

        public decimal init_qty { get; set; }

        public string item_name { get; set; }

        public string item_no { get; set; }

        public string item_size { get; set; }

        public string item_son_no { get; set; }

        public decimal item_son_qty { get; set; }

        public string item_subname { get; set; }

        public string item_subno { get; set; }

        public decimal num1 { get; set; }

        public decimal num2 { get; set; }

        public decimal num3 { get; set; }

        public decimal num4 { get; set; }

        public decimal num5 { get; set; }

        public string other1 { get; set; }

        public string other2 { get; set; }

        public string product_area { get; set; }

        public string sale_price { get; set; }

        public decimal sale_tax { get; set; }

        public string sale_type { get; set; }

        public int shelf_day { get; set; }

        public string state { get; set; }

        public string stock_flag { get; set; }

        public string sub_price_flag { get; set; }

        public string sup_no { get; set; }

        public string unit_no { get; set; }

        public string vip_price { get; set; }

        public string weight_flag { get; set; }
    }
}
