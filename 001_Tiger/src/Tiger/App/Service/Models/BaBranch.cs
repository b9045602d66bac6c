namespace Tiger.App.Service.Models
{
    public class BaBranch
    {
        public string branch_no { get; set; }

        public string value { get; set; }

        public string text { get; set; }
    }
}
