namespace Tiger.App.Service.Models
{
    public class ReviewFlagEntity
    {
        public string sheet_type { get; set; }

        public string review_flag { get; set; }
    }
}
