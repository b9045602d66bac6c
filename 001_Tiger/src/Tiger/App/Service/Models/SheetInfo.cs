namespace Tiger.App.Service.Models
{
    public class SheetInfo
    {
        public SheetDetail[] Details { get; set; }

        public string approve_flag { get; set; }

        public string branch_no { get; set; }

        public string cust_no { get; set; }

        public string d_branch_no { get; set; }

        public string oper_date { get; set; }

        public string oper_id { get; set; }

        public string remark { get; set; }

        public string sale_man { get; set; }

        public string sheet_no { get; set; }

        public SheetType sheet_type { get; set; }

        public string sup_no { get; set; }

        public string supcust_no { get; set; }

        public string terminal { get; set; }

        public string valid_date { get; set; }

        public string voucher_no { get; set; }

        public string work_date { get; set; }
    }
}
