namespace Tiger.App.Service.Models
{
    public class PoOrderDetail
    {
        public string flow_id { get; set; }

        public string is_end { get; set; }

        public string sheet_no { get; set; }
    }
}
