namespace Tiger.App.Service.Models
{
    public class TaPickBranch
    {
        public string Branch_no { get; set; }

        public TaPickItemBranch[] ItemBranch { get; set; }
    }
}
