namespace Tiger.App.Service.Utility
{
    public class PosPluFreshInfo
    {
        public int PosPluFreshAMT { get; set; }

        public string PosPluFreshNO { get; set; }

        public string PosPluFreshType { get; set; }

        public string PosPluFreshType18 { get; set; }
    }
}
