namespace Tiger.App.Service.Models
{
    public class WhInOutDetail
    {
        public string car_weight { get; set; }

        public string gross_weight { get; set; }

        public string remark3 { get; set; }

        public string sheet_no { get; set; }

        public string total_weight { get; set; }

        public decimal sub_amt { get; set; }
    }
}
