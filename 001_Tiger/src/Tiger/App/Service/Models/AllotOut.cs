namespace Tiger.App.Service.Models
{
    public class AllotOut
    {
        public string branch_no { get; set; }

        public string item_no { get; set; }
    }
}
