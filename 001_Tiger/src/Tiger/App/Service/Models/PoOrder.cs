namespace Tiger.App.Service.Models
{
    public class PoOrder
    {
        public PoOrderDetail[] Items { get; set; }

        public string sheet_no { get; set; }
    }
}
