namespace Tiger.App.Service.Models
{
    public class OcsInfo
    {
        public int Points { get; set; }

        public string ValidateDateTime { get; set; }

        public string Version { get; set; }
    }
}
