namespace Tiger.App.Service.Models
{
    public class TaPickItem
    {
        public TaPickItemBranch[] ItemBranch { get; set; }

        public int frist_pick { get; set; }

        public string item_no { get; set; }

        public string load_qty { get; set; }

        public decimal need_qty { get; set; }

        public string pick_qty { get; set; }

        public string sheet_no { get; set; }

        public decimal speed_prog { get; set; }
    }
}
