namespace Tiger.App.Service.Models
{
    public class TaAllotPlan
    {
        public TaAllotPlanDetail[] details { get; set; }

        public string sheet_no { get; set; }
    }
}
