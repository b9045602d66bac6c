namespace Tiger.App.Service.Models
{
    public class AllotBranchItem
    {
        public string branch_no { get; set; }

        public AllotOut[] detail { get; set; }

        public string item_no { get; set; }
    }
}
