namespace Tiger.App.Service.Models
{
    public class PosBatchSale
    {
        public PosBatchSaleDetail[] details { get; set; }

        public string sheet_no { get; set; }
    }
}
