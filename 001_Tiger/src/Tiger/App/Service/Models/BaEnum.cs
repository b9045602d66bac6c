namespace Tiger.App.Service.Models
{
    public class BaEnum
    {
        public string text { get; set; }

        public string value { get; set; }
    }
}
