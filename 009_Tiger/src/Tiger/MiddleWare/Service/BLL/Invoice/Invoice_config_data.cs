namespace Tiger.MiddleWare.Service.BLL.Invoice
{
    /// <summary>
    /// 一种发票类型的开票配置(系统参数 invoice_config_datas 的 JSON 数组中的一项)
    /// </summary>
    public class Invoice_config_data
    {
        public string branch_no { get; set; }
        public string invoice_head_no { get; set; }
        public string invoice_head_name { get; set; }
        public string invoice_type { get; set; }
        public string invoice_org_code { get; set; }
        public string appid { get; set; }
        public string cert_file_path { get; set; }
        public string cert_file_pwd { get; set; }
    }
}
