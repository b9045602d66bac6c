/*
 * Holds one row of a logistics sheet's detail, returned without paging. Its line, item, unit,
 * price and quantity values are all kept as strings, while the dates and shelf days are nullable.
 */
using System;
using Newtonsoft.Json;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;
using Tiger.App.Service.InterFace;


namespace Tiger.App.Service.Request
{
    ///<remarks>
    ///查询物流单据明细表,不分页
    ///</remarks>
    public class query_sheet_detail
    {
        public String flow_id { get; set; }
        public string sheet_no { get; set; }
        public string line_no { get; set; }
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public string item_name { get; set; }
        public string item_size { get; set; }
        public string unit_info { get; set; }
        public string unit_factor { get; set; }
        public string price { get; set; }
        public string order_qty { get; set; }
        public string real_qty { get; set; }
        public string other1 { get; set; }
        /// <summary>
        /// Nullable, so a row with no production date keeps null rather than a default date.
        /// </summary>
        public DateTime? produce_date { get; set; }
        public DateTime? valid_date { get; set; }
        /// <summary>
        /// Nullable, so a missing shelf life stays null instead of becoming 0.
        /// </summary>
        public int? shelf_day { get; set; }
      
    }
}
