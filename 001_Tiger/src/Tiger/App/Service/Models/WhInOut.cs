namespace Tiger.App.Service.Models
{
    public class WhInOut
    {
        public WhInOutDetail[] Items { get; set; }

        public string doc_type { get; set; }

        public string sheet_no { get; set; }

        public decimal total_amt { get; set; }
    }
}
