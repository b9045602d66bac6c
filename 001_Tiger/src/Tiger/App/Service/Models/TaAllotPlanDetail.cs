namespace Tiger.App.Service.Models
{
    public class TaAllotPlanDetail
    {
        public string branch_count { get; set; }

        public string class_no { get; set; }

        public string item_no { get; set; }

        public string pick_gp { get; set; }

        public string pick_name { get; set; }

        public TaAllotPlanPick[] picks { get; set; }

        public decimal speed_prog { get; set; }
    }
}
