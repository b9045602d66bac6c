using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    // 加盟商(中台)数据上传：请求与应答(JMDUploadDataHelper / MiddleWareBase.Upload*)

    /// <summary>上传结果代码；Description 为返回给调用方的说明</summary>
    public enum DCResultCode
    {
        [Description("成功")]
        Success = 0,
        [Description("参数错误")]
        Param = 1,
        [Description("认证失败")]
        AuthenFail = 2,
        [Description("无数据")]
        NoData = 3,
        [Description("数据库错误")]
        BadDb = 4
    }

    /// <summary>上传结果</summary>
    [DataContract]
    public class DCResult
    {
        [DataMember] public int RtnNO { get; set; }
        [DataMember] public string RtnCode { get; set; }
        [DataMember] public string Msg { get; set; }
    }

    [DataContract]
    public class AuthInfo
    {
        [DataMember] public string AffiliateNo { get; set; }
        [DataMember] public string Password { get; set; }
    }

    [DataContract]
    public class AffiliateClass
    {
        [DataMember] public string class_no { get; set; }
        [DataMember] public string class_name { get; set; }
    }

    [DataContract]
    public class AffiliateSupplier
    {
        [DataMember] public string sup_no { get; set; }
        [DataMember] public string sup_name { get; set; }
    }

    [DataContract]
    public class AffiliateItem
    {
        [DataMember] public string item_no { get; set; }
        [DataMember] public string barcode_no { get; set; }
        [DataMember] public string unit_no { get; set; }
        [DataMember] public string item_name { get; set; }
        [DataMember] public string class_no { get; set; }
        [DataMember] public string sup_no { get; set; }
        [DataMember] public decimal in_price { get; set; }
        [DataMember] public decimal sale_price { get; set; }
        [DataMember] public decimal vip_price { get; set; }
    }

    [DataContract]
    public class JxcFlow
    {
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string item_no { get; set; }
        [DataMember] public string trans_type { get; set; }
        [DataMember] public string supcust_no { get; set; }
        [DataMember] public decimal trans_qty { get; set; }
        [DataMember] public decimal trans_price { get; set; }
        [DataMember] public decimal trans_amt { get; set; }
        [DataMember] public DateTime trans_date { get; set; }
        [DataMember] public decimal current_costpx { get; set; }
        [DataMember] public decimal current_inpx { get; set; }
        [DataMember] public decimal current_salepx { get; set; }
        [DataMember] public decimal current_stockqty { get; set; }
        [DataMember] public int original_com_no { get; set; }
    }

    [DataContract]
    public class UnapprovedJxcFlow : JxcFlow
    {
    }

    [DataContract]
    public class pt_affiliate_stock
    {
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string item_no { get; set; }
        [DataMember] public decimal stock_qty { get; set; }
    }

    [DataContract]
    public class ClassRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public AffiliateClass[] ItemClasses { get; set; }
    }

    [DataContract]
    public class SupplierRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public AffiliateSupplier[] Suppliers { get; set; }
    }

    [DataContract]
    public class ItemRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public AffiliateItem[] Items { get; set; }
    }

    [DataContract]
    public class JxcflowRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public JxcFlow[] JxcFlows { get; set; }
    }

    [DataContract]
    public class JxcflowUnapproveRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public UnapprovedJxcFlow[] UnapprovedJxcFlows { get; set; }
    }

    [DataContract]
    public class StockRequest
    {
        [DataMember] public AuthInfo Auth { get; set; }
        [DataMember] public pt_affiliate_stock[] Stocks { get; set; }
    }
}
