namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class Invoice_config_data
    {
        public string appid { get; set; }

        public string branch_no { get; set; }

        public string cert_file_path { get; set; }

        public string cert_file_pwd { get; set; }

        public string invoice_head_name { get; set; }

        public string invoice_head_no { get; set; }

        public string invoice_org_code { get; set; }

        public string invoice_type { get; set; }

    }
}
