namespace Tiger.App.Service.Tool
{
    public class PriceEle
    {
        public string barcode_format { get; set; }

        public string display { get; set; }

        public int? ele_type { get; set; }

        public string folding { get; set; }

        public string font { get; set; }

        public string font_bold { get; set; }

        public string font_border { get; set; }

        public int font_size { get; set; }

        public string format { get; set; }

        public string founts { get; set; }

        public decimal height { get; set; }

        public int linewidth { get; set; }

        public string member { get; set; }

        public string position { get; set; }

        public string position2 { get; set; }

        public string size { get; set; }

        public string text { get; set; }

        public decimal width { get; set; }

        public decimal x { get; set; }

        public decimal y { get; set; }
    }
}
