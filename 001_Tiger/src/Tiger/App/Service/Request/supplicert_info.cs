namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 供应商资料
    /// </summary>
    public class supplicert_info
    {
        /// <summary>
        /// 供应商代码
        /// </summary>
        public string sup_no { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string sup_name { get; set; }
        /// <summary>
        /// 地区代码
        /// </summary>
        public string region_no { get; set; }
        /// <summary>
        /// 结算方式
        /// </summary>
        public string payment_mode { get; set; }
        /// <summary>
        /// 收款方式
        /// </summary>
        public string payment_term { get; set; }
        /// <summary>
        /// 到款天数
        /// </summary>
        public int payment_day { get; set; }
        /// <summary>
        /// 票据类型
        /// </summary>
        public string voucher_type { get; set; }
        /// <summary>
        /// 状态(使用)
        /// </summary>
        public string state_use { get; set; }
        /// <summary>
        /// 状态(付款)
        /// </summary>
        public string state_pay { get; set; }
        /// <summary>
        /// 状态(退货)
        /// </summary>
        public string state_rtn { get; set; }
        /// <summary>
        /// 状态(采购)
        /// </summary>
        public string state_buy { get; set; }
        /// <summary>
        /// Execute writes the request's own oper_id, not this property.
        /// </summary>
        public string oper_id { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public string oper_date { get; set; }
        /// <summary>
        /// 供应商类型
        /// </summary>
        public string sup_type { get; set; }
        /// <summary>
        /// 拼音码
        /// </summary>
        public string pym { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string sup_linkman_b { get; set; }
        public string sup_address_b { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string mobile_no { get; set; }
        /// <summary>
        /// 备用
        /// </summary>
        public string other1 { get; set; }

        /// <summary>
        /// A payload that omits other1 keeps this empty string. An explicit null still overwrites
        /// it, but it is stored as '' either way.
        /// </summary>
        public supplicert_info()
        {
            other1 = "";
        }
    }
}
