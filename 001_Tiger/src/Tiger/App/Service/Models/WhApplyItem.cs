namespace Tiger.App.Service.Models
{
    public class WhApplyItem
    {
        public WhApplyBranch[] ApplyBranch { get; set; }

        public decimal already_purch_qty { get; set; }

        public string approve_date { get; set; }

        public string item_no { get; set; }

        public decimal wait_purch_qty { get; set; }
    }
}
