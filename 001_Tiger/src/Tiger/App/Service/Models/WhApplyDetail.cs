namespace Tiger.App.Service.Models
{
    public class WhApplyDetail
    {
        public string sheet_no { get; set; }

        public decimal order_qty { get; set; }
    }
}
