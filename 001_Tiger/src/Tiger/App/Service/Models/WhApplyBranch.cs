namespace Tiger.App.Service.Models
{
    public class WhApplyBranch
    {
        public string approve_date { get; set; }

        public string item_no { get; set; }
    }
}
