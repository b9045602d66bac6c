using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    // 服务接口与帮助类返回/接收的数据类型。只写调用处用到的成员；
    // 与数据表同名的成员由反射(FillModel/CreateSqlHelper/editColumns)按列名读写。

    /// <summary>储值卡/会员账户信息</summary>
    [DataContract]
    public class W82SaveCardInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
        public string Msg { get { return Message; } set { Message = value; } }
        [DataMember] public string CardNo { get; set; }
        [DataMember] public string CardName { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public string CardType { get; set; }
        [DataMember] public DateTime Birthday { get; set; }
        [DataMember] public string BirthdayYL { get; set; }
        [DataMember] public decimal ResidualIntegral { get; set; }
        [DataMember] public decimal ResidualAmount { get; set; }
        [DataMember] public string AccountNo { get; set; }
        [DataMember] public string VipSex { get; set; }
        [DataMember] public string VipIDNo { get; set; }
        [DataMember] public string BirthdayType { get; set; }
        [DataMember] public string VipTelphone { get; set; }
        [DataMember] public string AcceptMessage { get; set; }
        [DataMember] public string VipAddress { get; set; }
        [DataMember] public string VipZip { get; set; }
        [DataMember] public string VipEmail { get; set; }
        [DataMember] public string SalesManNo { get; set; }
        [DataMember] public string ParentVip { get; set; }
        [DataMember] public string Vehicle { get; set; }
        [DataMember] public string Income { get; set; }
        [DataMember] public string Interests { get; set; }
        [DataMember] public string Workspace { get; set; }
        [DataMember] public string VipStatus { get; set; }
        [DataMember] public decimal VipTax { get; set; }
        [DataMember] public decimal VipConsAmount { get; set; }
        [DataMember] public decimal VipConsCount { get; set; }
        [DataMember] public decimal VipAdjustIntegral { get; set; }
        [DataMember] public decimal InitAmount { get; set; }
        [DataMember] public decimal PaidAmount { get; set; }
        [DataMember] public string AddAmount { get; set; }
        [DataMember] public DateTime LastDate { get; set; }
        [DataMember] public string PassWord { get; set; }
        [DataMember] public decimal Num1 { get; set; }
        [DataMember] public decimal Num2 { get; set; }
        [DataMember] public decimal Num3 { get; set; }
        [DataMember] public string Other1 { get; set; }
        [DataMember] public string Other2 { get; set; }
        [DataMember] public string Other3 { get; set; }
        [DataMember] public string CreateShoptype { get; set; }
        [DataMember] public string CreateBranch { get; set; }
        [DataMember] public string CreateID { get; set; }
        [DataMember] public DateTime CreateDate { get; set; }
        [DataMember] public string LastUpgrade { get; set; }
        [DataMember] public string OperID { get; set; }
        [DataMember] public DateTime OperDate { get; set; }
    }

    /// <summary>储值卡消费流水</summary>
    [DataContract]
    public class W82SaveCardSaleFlow
    {
        [DataMember] public string CardID { get; set; }
        [DataMember] public string FlowNo { get; set; }
        [DataMember] public string BranchNo { get; set; }
        [DataMember] public DateTime SaleDate { get; set; }
        [DataMember] public decimal SaleAmount { get; set; }
        [DataMember] public string Type { get; set; }
    }

    /// <summary>储值卡消费流水(20150410 版接口)</summary>
    [DataContract]
    public class W82NewSaveCardSaleFlow
    {
        [DataMember] public string card_id { get; set; }
        [DataMember] public string card_name { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string oper_date { get; set; }
        [DataMember] public string flow_no { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public decimal pay_amt { get; set; }
        [DataMember] public decimal old_card_amt { get; set; }
        [DataMember] public decimal new_card_amt { get; set; }
    }

    /// <summary>储值卡充值流水</summary>
    [DataContract]
    public class W82SaveCardAddMoneyFlow
    {
        [DataMember] public string card_id { get; set; }
        [DataMember] public string card_name { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string oper_date { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public decimal topUp_money { get; set; }
        [DataMember] public decimal old_card_amt { get; set; }
        [DataMember] public decimal new_card_amt { get; set; }
    }

    /// <summary>换卡记录</summary>
    [DataContract]
    public class W82ReplaceCardLog
    {
        [DataMember] public string oper_date { get; set; }
        [DataMember] public string new_card_ID { get; set; }
        [DataMember] public string old_card_ID { get; set; }
    }

    /// <summary>会员卡积分支付流水</summary>
    [DataContract]
    public class W82VipCardPayFlow
    {
        [DataMember] public string BranchNo { get; set; }
        [DataMember] public string FlowNO { get; set; }
        [DataMember] public string VipNo { get; set; }
        [DataMember] public DateTime PayDate { get; set; }
        [DataMember] public decimal SaleAmount { get; set; }
    }

    /// <summary>公共会员信息(ty_vipcards)</summary>
    [DataContract]
    public class W82PublicVipInfo
    {
        [DataMember] public string card_id { get; set; }
    }

    /// <summary>商品信息(w82_item)</summary>
    [DataContract]
    public class W82ItemInfo
    {
        [DataMember] public string item_no { get; set; }
        [DataMember] public string item_subno { get; set; }
        [DataMember] public string item_name { get; set; }
        [DataMember] public string item_clsno { get; set; }
        [DataMember] public string class_no { get; set; }
        [DataMember] public string brand_no { get; set; }
        [DataMember] public string unit_no { get; set; }
        [DataMember] public DateTime? oper_date { get; set; }
        [DataMember] public string bonded_flag { get; set; }
        [DataMember] public DateTime? create_date { get; set; }
        [DataMember] public string creator { get; set; }
        [DataMember] public int? currentbond { get; set; }
        [DataMember] public string customerid { get; set; }
        [DataMember] public string editor { get; set; }
        [DataMember] public string expirechange { get; set; }
        [DataMember] public int? id { get; set; }
        [DataMember] public string ipluhend { get; set; }
        [DataMember] public string ipluhstart { get; set; }
        [DataMember] public string itemCode { get; set; }
        [DataMember] public string itemID { get; set; }
        [DataMember] public string itemname { get; set; }
        [DataMember] public string itemno { get; set; }
        [DataMember] public bool limitreturn { get; set; }
        [DataMember] public string ManeData { get; set; }
        [DataMember] public int? maxfraction { get; set; }
        [DataMember] public int? maxprior { get; set; }
        [DataMember] public string nativeplace { get; set; }
        [DataMember] public bool needexpire { get; set; }
        [DataMember] public bool needproduce { get; set; }
        [DataMember] public bool _20No { get; set; }
        [DataMember] public string outofbonds { get; set; }
        [DataMember] public string outofexpire { get; set; }
        [DataMember] public string promoteout { get; set; }
        [DataMember] public string pvendorid { get; set; }
        [DataMember] public string showmakeno { get; set; }
        [DataMember] public string status { get; set; }
        [DataMember] public string stock_unit { get; set; }
        [DataMember] public bool stockcheck { get; set; }
        [DataMember] public bool stockcheck2 { get; set; }
        [DataMember] public string svendorid { get; set; }
        [DataMember] public string tariff { get; set; }
        [DataMember] public string TariffDesc { get; set; }
        [DataMember] public string tel { get; set; }
        [DataMember] public string unit { get; set; }
        [DataMember] public int? validperiod { get; set; }
        [DataMember] public string vendorid { get; set; }
        [DataMember] public string vendorname { get; set; }
        [DataMember] public string wear_tax { get; set; }
    }

    /// <summary>商品图片</summary>
    [DataContract]
    public class W82RetItemImageMsg
    {
        [DataMember] public bool State;
        [DataMember] public string Message;
        [DataMember] public bool ExistsImage;
        [DataMember] public string UpdateTime;
        [DataMember] public byte[] Image1Value;
        [DataMember] public byte[] Image2Value;
        [DataMember] public byte[] Image3Value;
        [DataMember] public byte[] Image4Value;
    }

    /// <summary>系统参数</summary>
    [DataContract]
    public class W82ParameterInfo
    {
        [DataMember] public string ParameterNo { get; set; }
        [DataMember] public string ParameterName { get; set; }
    }

    /// <summary>供应商商品进出流水</summary>
    [DataContract]
    public class W82SupItemInOutFlow
    {
        [DataMember] public string ItemNo { get; set; }
        [DataMember] public string ItemName { get; set; }
        [DataMember] public string ItemSize { get; set; }
        [DataMember] public string BatchNo { get; set; }
        [DataMember] public decimal RealQty { get; set; }
        [DataMember] public string TransNo { get; set; }
        [DataMember] public decimal RealPrice { get; set; }
        [DataMember] public string UnitNo { get; set; }
        [DataMember] public decimal Amount { get; set; }
        [DataMember] public string CompanyName { get; set; }
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public string CustomName { get; set; }
        [DataMember] public string CustomAddress { get; set; }
    }

    /// <summary>商品销售流水</summary>
    [DataContract]
    public class W82ItemSaleFlow
    {
        [DataMember] public string FlowNo { get; set; }
        [DataMember] public string ItemNo { get; set; }
        [DataMember] public decimal SalePrice { get; set; }
        [DataMember] public decimal SaleQty { get; set; }
        [DataMember] public decimal SaleAmount { get; set; }
    }

    /// <summary>商户销售流水(上传)</summary>
    [DataContract]
    public class W82ShopsSaleflow
    {
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string counter_no { get; set; }
        [DataMember] public string flow_no { get; set; }
        [DataMember] public string item_no { get; set; }
        [DataMember] public string oper_date { get; set; }
        [DataMember] public string sale_way { get; set; }
    }

    /// <summary>门店库存</summary>
    [DataContract]
    public class W82BranchStock
    {
        [DataMember] public string item_no { get; set; }
        [DataMember] public decimal stock_qty { get; set; }
        [DataMember] public decimal cost_price { get; set; }
    }

    /// <summary>门店销售流水</summary>
    [DataContract]
    public class W82SaleFlow
    {
    }

    /// <summary>门店支付流水</summary>
    [DataContract]
    public class W82PayFlow
    {
    }

    /// <summary>通用类别(V_W82_TYClassInfo)</summary>
    [DataContract]
    public class W82TYClassInfo
    {
    }

    /// <summary>通用单位(V_W82_TYCBUnit)</summary>
    [DataContract]
    public class W82TYUnitInfo
    {
    }

    /// <summary>通用品牌(BrandInfo)</summary>
    [DataContract]
    public class W82TYBrandInfo
    {
    }

    /// <summary>特价信息</summary>
    [DataContract]
    public class W82TYSpecPriceInfo
    {
    }

    /// <summary>供应商(HLSupInfo)</summary>
    [DataContract]
    public class W82HLSupInfo
    {
        [DataMember] public string sup_no { get; set; }
        [DataMember] public DateTime oper_date { get; set; }
    }

    /// <summary>客户(TYCustInfo)</summary>
    [DataContract]
    public class W82CustInfo
    {
    }

    /// <summary>批发(大宗采购)单</summary>
    [DataContract]
    public class W82CoBigBuySheet
    {
        [DataMember] public W82CoBigBuySheetMaster SheetMaster { get; set; }
        [DataMember] public W82CoBigBuySheetDetail[] SheetDetails { get; set; }
    }

    [DataContract]
    public class W82CoBigBuySheetMaster
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public bool approve_flag { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public DateTime oper_date { get; set; }
        [DataMember] public string saleman_no { get; set; }
        [DataMember] public string other3 { get; set; }
    }

    [DataContract]
    public class W82CoBigBuySheetDetail
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string item_no { get; set; }
    }

    /// <summary>基础销售单(co_sale_sheet)</summary>
    [DataContract]
    public class W82CoSaleSheet
    {
        [DataMember] public W82CoSaleSheetMaster Master { get; set; }
        [DataMember] public W82CoSaleSheetDetail[] Details { get; set; }
    }

    [DataContract]
    public class W82CoSaleSheetMaster
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string cust_no { get; set; }
        [DataMember] public bool approve_flag { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public string oper_date { get; set; }
        [DataMember] public string work_date { get; set; }
        [DataMember] public string pay_date { get; set; }
    }

    [DataContract]
    public class W82CoSaleSheetDetail
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string item_no { get; set; }
        [DataMember] public int line_no { get; set; }
        [DataMember] public decimal line_total { get; set; }
        [DataMember] public decimal ext_total { get; set; }
    }

    /// <summary>进货单</summary>
    [DataContract]
    public class W82InOrderInfo
    {
        [DataMember] public W82InOrderMaster OrderMaster { get; set; }
        [DataMember] public W82InOrderDetail[] OrderDetails { get; set; }
    }

    [DataContract]
    public class W82InOrderMaster
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string db_no { get; set; }
        [DataMember] public string supcust_no { get; set; }
        [DataMember] public bool approve_flag { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public DateTime oper_date { get; set; }
        [DataMember] public DateTime work_date { get; set; }
        [DataMember] public DateTime pay_date { get; set; }
    }

    [DataContract]
    public class W82InOrderDetail
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public int line_no { get; set; }
        [DataMember] public string item_no { get; set; }
    }

    /// <summary>退货单</summary>
    [DataContract]
    public class W82ReturnOrderInfo
    {
        [DataMember] public W82ReturnOrderMaster OrderMaster { get; set; }
        [DataMember] public W82ReturnOrderDetail[] OrderDetails { get; set; }
    }

    [DataContract]
    public class W82ReturnOrderMaster
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public string branch_no { get; set; }
        [DataMember] public string db_no { get; set; }
        [DataMember] public string supcust_no { get; set; }
        [DataMember] public bool approve_flag { get; set; }
        [DataMember] public string oper_id { get; set; }
        [DataMember] public DateTime oper_date { get; set; }
        [DataMember] public DateTime work_date { get; set; }
        [DataMember] public DateTime pay_date { get; set; }
    }

    [DataContract]
    public class W82ReturnOrderDetail
    {
        [DataMember] public string sheet_no { get; set; }
        [DataMember] public int line_no { get; set; }
        [DataMember] public string item_no { get; set; }
    }

    /// <summary>ZY 电子钱包登录用户/通用应答</summary>
    [DataContract]
    public class W82ZYLoginUser
    {
        [DataMember] public bool State;
        [DataMember] public string Message;
    }

    /// <summary>乐钱包卡信息</summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Tiger.Alipay.Trade")] // 控制台的客户端副本按此命名空间读取
    public class W82Cardinfo
    {
        [DataMember] public bool State;
        [DataMember] public string Message;
    }

    /// <summary>电子发票开票结果</summary>
    [DataContract]
    public class W82RetInvoic
    {
        [DataMember] public bool State;
        [DataMember] public string Message;
        [DataMember] public string QrImageUrl;
        [DataMember] public byte[] QrImage;
        [DataMember] public byte[] QrPrintData;
    }

    /// <summary>ZBL 会员信息应答</summary>
    public class W82ZBLVipInfo
    {
        public bool state { get; set; }
        public string message { get; set; }
    }

    /// <summary>ZBL 保存订单应答</summary>
    public class W82ZBLSavOrderInfo
    {
        public bool state { get; set; }
        public string message { get; set; }
    }

    /// <summary>ZBL 支付流水(上传用)</summary>
    public class W82ZBLPayBase
    {
        public int comNo { get; set; }
        public int flowId { get; set; }
        public string flowNo { get; set; }
        public string branchNo { get; set; }
        public string counterNo { get; set; }
        public string counterName { get; set; }
        public int shopId { get; set; }
        public string shopName { get; set; }
        public string saleWay { get; set; }
        public string payWay { get; set; }
        public string coinNo { get; set; }
        public decimal coinRate { get; set; }
        public decimal saleAmt { get; set; }
        public decimal payAmt { get; set; }
        public string cardNo { get; set; }
        public string cardNumber { get; set; }
        public string vipName { get; set; }
        public decimal integral { get; set; }
        public string voucherNo { get; set; }
        public string operId { get; set; }
        public string operName { get; set; }
        public string operDate { get; set; }
        public string shiftDate { get; set; }
        public string saleMan { get; set; }
        public string saleManName { get; set; }
        public string memo { get; set; }
        public string other1 { get; set; }
        public string other2 { get; set; }
        public string other3 { get; set; }
    }

    public class W82ZBLPayFlow : W82ZBLPayBase
    {
        public decimal residualAmt { get; set; }
        public decimal vipTotalIntegral { get; set; }
        public int miniProgramPay { get; set; }
        public W82ZBLPayBase giveChange { get; set; }
        public List<W82ZBLSaleFlow> details { get; set; }
    }

    /// <summary>ZBL 销售明细(上传用)</summary>
    public class W82ZBLSaleFlow
    {
        public int comNo { get; set; }
        public int flowId { get; set; }
        public string flowNo { get; set; }
        public string branchNo { get; set; }
        public string counterNo { get; set; }
        public string counterName { get; set; }
        public string itemNo { get; set; }
        public string itemSubno { get; set; }
        public string itemName { get; set; }
        public string itemSubname { get; set; }
        public string itemSize { get; set; }
        public string itemRemark { get; set; }
        public string classNo { get; set; }
        public string className { get; set; }
        public string classNameLv1 { get; set; }
        public string classNameLv2 { get; set; }
        public string classNameLv3 { get; set; }
        public string brandNo { get; set; }
        public string brandName { get; set; }
        public string supNo { get; set; }
        public string supName { get; set; }
        public string unitNo { get; set; }
        public string unitName { get; set; }
        public string productArea { get; set; }
        public decimal basePrice { get; set; }
        public decimal inPrice { get; set; }
        public decimal sourcePrice { get; set; }
        public decimal salePrice { get; set; }
        public decimal currSalePrice { get; set; }
        public decimal vipPrice { get; set; }
        public decimal saleQty { get; set; }
        public decimal saleAmt { get; set; }
        public string saleWay { get; set; }
        public string specFlag { get; set; }
        public string reasonNo { get; set; }
        public string reasonInfo { get; set; }
        public string saleMan { get; set; }
        public string saleManName { get; set; }
        public string operId { get; set; }
        public string operName { get; set; }
        public string operDate { get; set; }
    }
}
