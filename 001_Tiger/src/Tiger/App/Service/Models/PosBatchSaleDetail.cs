namespace Tiger.App.Service.Models
{
    public class PosBatchSaleDetail
    {
        public decimal? real_price { get; set; }

        public decimal sale_price { get; set; }

        public string sheet_no { get; set; }
    }
}
