namespace Tiger.App.Service.Models
{
    public class TaPickItemBranch
    {
        public string branch_no { get; set; }

        public string item_no { get; set; }

        public string sheet_no { get; set; }
    }
}
