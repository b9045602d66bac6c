namespace Tiger.App.Service.Models
{
    public class WhApplyMaster
    {
        public WhApplyDetail[] Detail { get; set; }

        public string sheet_no { get; set; }

        public decimal total_qty { get; set; }
    }
}
