using System;
using System.Collections.Generic;

namespace Tiger.MiddleWare.Models.MonitoerInfo
{
    // OMC 监控/价格屏的数据类型(MonitoerHelper 读出、TigerAppService/OMC 接口以 JSON 返回)

    public class omc_option
    {
        public string option_key { get; set; }
        public string option_name { get; set; }
        public string option_val { get; set; }
        public string val_desc { get; set; }
        public string timestamp { get; set; }
        public string update_time { get; set; }
    }

    public class omc_template
    {
        public string template_key { get; set; }
        public int com_no { get; set; }
        public string template_val { get; set; }
        public string template_name { get; set; }
        public int template_type { get; set; }
        public string timestamp { get; set; }
        public string update_time { get; set; }
    }

    public class omc_template_item
    {
        public int row_no { get; set; }
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public string item_name { get; set; }
        public string class_name { get; set; }
        public DateTime update_time { get; set; }
    }

    public class omc_template_item_full : omc_template_item
    {
    }

    public class ItemClass
    {
        public string class_no { get; set; }
        public string class_name { get; set; }
    }

    public class TemplateProperty
    {
        public int template_no { get; set; }
        public int image1_no { get; set; }
        public int image2_no { get; set; }
        public int image3_no { get; set; }
        public int image4_no { get; set; }
        public int image5_no { get; set; }
        public int item_range_type { get; set; }
        public string item_range_value { get; set; }
        public string caption { get; set; }
    }

    public class ScreenProperty
    {
        public string screen_no { get; set; }
        public int business_license_image_no { get; set; }
        public int head_image_no { get; set; }
        public string merchant_name { get; set; }
        public string booth_no { get; set; }
        public string booth_title { get; set; }
        public int business_star { get; set; }
    }

    public class PageResult
    {
        public object Data { get; set; }
        public int TotalCount { get; set; }
    }

    public class branch_info
    {
        public string branch_no { get; set; }
        public string branch_name { get; set; }
    }

    public class omc_branch_sale
    {
        public string branch_name { get; set; }
        public decimal sale_amount { get; set; }
    }

    public class omc_purchase_order
    {
        public int total_count { get; set; }
        public decimal total_amount { get; set; }
        public int received_count { get; set; }
        public decimal received_amount { get; set; }
        public int incoming_count { get; set; }
        public decimal incoming_amount { get; set; }
    }

    public class omc_pay_way
    {
        public string pay_name { get; set; }
        public decimal pay_amount { get; set; }
    }

    public class omc_guest_total
    {
        public string type { get; set; }
        public int sale_times { get; set; }
        public decimal sale_price { get; set; }
    }

    public class omc_guest_vip_compare_total
    {
        public string type { get; set; }
        public decimal cust_total { get; set; }
        public decimal vip_total { get; set; }
    }

    public class omc_sale_amt_total
    {
        public string type { get; set; }
        public decimal sale_amt { get; set; }
    }

    public class omc_yh_total
    {
        public string type { get; set; }
        public decimal yh_amt { get; set; }
    }

    public class omc_ps_total
    {
        public string type { get; set; }
        public decimal ps_qty { get; set; }
        public decimal yh_qty { get; set; }
    }

    public class omc_ps_amount_total
    {
        public string type { get; set; }
        public decimal ps_amt { get; set; }
        public decimal yh_amt { get; set; }
    }

    public class omc_new_vip_total
    {
        public string type { get; set; }
        public int vip_count { get; set; }
    }

    public class omc_price_show
    {
        public string item_name { get; set; }
        public decimal sale_price { get; set; }
        public decimal spec_price { get; set; }
        public decimal vip_price { get; set; }
    }
}
