namespace Tiger.App.Service.Models
{
    public class m_power
    {
        public string m { get; set; }

        public string power { get; set; }
    }
}
