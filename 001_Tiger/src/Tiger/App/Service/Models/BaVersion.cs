namespace Tiger.App.Service.Models
{
    public class BaVersion
    {
        public string app_type { get; set; }

        public string state { get; set; }
    }
}
