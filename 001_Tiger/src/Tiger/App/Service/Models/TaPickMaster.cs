namespace Tiger.App.Service.Models
{
    public class TaPickMaster
    {
        public string branch_name_list { get; set; }

        public string branch_no_list { get; set; }

        public TaPickItem[] items { get; set; }

        public string sheet_no { get; set; }

        public string voucher_no { get; set; }
    }
}
