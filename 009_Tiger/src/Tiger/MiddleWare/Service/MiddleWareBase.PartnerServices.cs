using System;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.Common;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Newtonsoft.Json;
using Tiger.Global;
using System.ServiceModel;
using System.Web.Services.Protocols;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Service.BLL.OkPaySDK;
using Tiger.MiddleWare.Service.BLL.ESale;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.BLL.BastPay;
using Tiger.MiddleWare.Service.BLL.UMPay;
using Tiger.MiddleWare.Service.BLL.NaHuaSuan;
using TigerData.Client.Model;
using System.Data.SqlClient;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 老版本软件服务基础类
    /// </summary>
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        #region 优易付通联SDK
        /// <summary>
        /// 提交订单并支付
        /// </summary>
        /// <param name="userMoneyCode">付款码</param>
        /// <param name="storeCode">店铺编码</param>
        /// <param name="sheetAmt">小票金额</param>
        /// <param name="payChannel">支付渠道</param>
        /// <param name="saleflowCode">收款流水号</param>
        /// <param name="clientCode">段位号</param>
        /// <param name="payMethodItems">支付方式</param>
        public W82OrderResult SubmitOrderAndPay(string userMoneyCode,string storeCode, decimal sheetAmt, string payChannel, string saleflowCode, string clientCode,  params string[] payMethodItems)
        {
            // payMethodItems is a params array, so a call that lists no methods forwards an empty
            // array, and only an explicit null forwards null. Every member in this part delegates
            // directly to a helper, so no checks or state live here.
            return SubmitOrderAndPayHelper.SubmitOrderAndPay(userMoneyCode, storeCode, sheetAmt, payChannel, saleflowCode, clientCode , payMethodItems);
        }
        /// <summary>
        /// 查询单据状态
        /// </summary>
        /// <param name="storeCode">商户编号</param>
        /// <param name="saleflowCode">收款流水号(唯一)</param>
        public W82QueryResult QuerySheetState(string storeCode, string saleflowCode)
        {
            // The lookup key here is the pair storeCode and saleflowCode. The BastPay, UMPay and
            // NaHuaSuan queries take saleflowCode alone.
            return SubmitOrderAndPayHelper.QuerySheetState( storeCode,saleflowCode);
        }
        #endregion


        #region 关于优易付电子钱包

        /// <summary>
        /// 判断是否拥有优易付权限
        /// </summary>
        /// <param name="rightInfo"></param>
        /// <returns></returns>
        bool CheckHasYESale(RightsInfo rightInfo)
        {
            // Reads the flag with no null check, so a null rightInfo throws
            // NullReferenceException. The method is private by default, so it cannot implement an
            // IMiddleWare member.
            return rightInfo.ZYESale;
        }


        /// <summary>
        /// 登录优易付客户端
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="cashierCode"></param>
        /// <returns></returns>
        public W82ZYLoginUser LoginIn(string UUID, string SaleCode, string Password, string storageCode, string cashierCode)
        {
            // This class holds no session. Each e-wallet call below re-sends UUID, SaleCode,
            // Password and the store and cashier codes.
            return ESaleHelper.LoginIn(UUID, SaleCode, Password, storageCode, cashierCode);
        }

        /// <summary>
        ///  退出优易付客户端
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="cashierCode"></param>
        /// <returns></returns>
        public W82RetMsg LoginOut(string UUID, string SaleCode, string Password, string storageCode, string cashierCode)
        {
            return ESaleHelper.LoginOut(UUID, SaleCode, Password, storageCode, cashierCode);
        }

        /// <summary>
        ///  优易付交易数据提交服务
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="sheetInfo"></param>
        /// <param name="goodsInfo"></param>
        /// <returns></returns>
        public W82RetMsg SubmitTrade(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string sheetInfo, string goodsInfo
            , string allPayhandleInfo, string discountInfo, string SZYOtherInfo
            , string MeberCashierCode)
        {
            // Every trade part arrives as a string and is forwarded unparsed. Keep the argument
            // order aligned with the helper's, since all eleven are strings and a misordered pair
            // compiles silently.
            return ESaleHelper.SubmitTrade(UUID, SaleCode, Password, storageCode, CashierCode, sheetInfo, goodsInfo, allPayhandleInfo, discountInfo, SZYOtherInfo, MeberCashierCode);
        }

        /// <summary>
        ///  POS机进行注册
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <returns></returns>
        public W82RetMsg RegeditUser(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string sUserSex, string tSex, string tUserName, string tDutyNum
            , string tCardNum, string tMobile)
        {
            // Eleven string arguments go in a fixed order. A swapped pair such as sUserSex and
            // tSex would still compile, so this call must stay aligned with the helper's
            // signature.
            return ESaleHelper.RegeditUser(UUID, SaleCode, Password, storageCode, CashierCode, sUserSex, tSex, tUserName, tDutyNum, tCardNum, tMobile);
        }

        /// <summary>
        /// 获取优易付用户信息
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="tUserName"></param>
        /// <param name="tDutyNum"></param>
        /// <param name="tCardNum"></param>
        /// <returns></returns>
        public W82RetMsg GetEUserInfo(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string tUserName, string tDutyNum, string tCardNum)
        {
            return ESaleHelper.GetEUserInfo(UUID, SaleCode, Password, storageCode, CashierCode, tUserName, tDutyNum, tCardNum);
        }


        /// <summary>
        /// 客户端重置会员密码
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="tDutyNum"></param>
        /// <returns></returns>
        public W82RetMsg ResCustomerPwd(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string tDutyNum)
        {
            return ESaleHelper.ResCustomerPwd(UUID, SaleCode, Password, storageCode, CashierCode, tDutyNum);
        }

        /// <summary>
        /// 提交退货记录
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="SheetNo"></param>
        /// <param name="ReturnNo"></param>
        /// <param name="ReturnPrice"></param>
        /// <param name="CopyReturnPrice"></param>
        /// <param name="ReturnInfo"></param>
        /// <returns></returns>
        public W82RetMsg SubmitReturnRecord(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string SheetNo, string ReturnNo, string ReturnPrice, string CopyReturnPrice, string ReturnInfo)
        {
            // ReturnPrice and CopyReturnPrice are strings, so no numeric check happens before the
            // helper.
            return ESaleHelper.SubmitReturnRecord(UUID, SaleCode, Password, storageCode, CashierCode, SheetNo, ReturnNo, ReturnPrice, CopyReturnPrice, ReturnInfo);
        }

        /// <summary>
        /// 客户端修改收银员密码
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <returns></returns>
        public W82RetMsg ChangeCasherPwd(string UUID, string SaleCode, string Password, string storageCode, string CashierCode)
        {
            return ESaleHelper.ChangeCasherPwd(UUID, SaleCode, Password, storageCode, CashierCode);
        }


        /// <summary>
        /// 新增或修改收银员信息
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <returns></returns>
        public W82RetMsg AddOrModifyCasherInfo(string UUID, string SaleCode, string Password, string storageCode, string CashierCode)
        {
            return ESaleHelper.AddOrModifyCasherInfo(UUID, SaleCode, Password, storageCode, CashierCode);
        }

        /// <summary>
        /// 添加或修改商户门店信息
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="StorageInfo"></param>
        /// <returns></returns>
        public W82RetMsg AddStorageInfo(string UUID, string SaleCode, string Password, string storageCode, string CashierCode, string StorageInfo)
        {
            return ESaleHelper.AddStorageInfo(UUID, SaleCode, Password, storageCode, CashierCode, StorageInfo);
        }

        /// <summary>
        /// 添加或修改商品信息
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="GoodsStocksInfo"></param>
        /// <returns></returns>
        public W82RetMsg AddGoodsStocksInfo(string UUID, string SaleCode, string Password, string storageCode, string CashierCode, string GoodsStocksInfo)
        {
            return ESaleHelper.AddGoodsStocksInfo(UUID, SaleCode, Password, storageCode, CashierCode, GoodsStocksInfo);
        }

        /// <summary>
        /// 获取当前小票应退款金额
        /// </summary>
        /// <param name="UUID"></param>
        /// <param name="SaleCode"></param>
        /// <param name="Password"></param>
        /// <param name="storageCode"></param>
        /// <param name="CashierCode"></param>
        /// <param name="SheetNo"></param>
        /// <param name="ReturnNo"></param>
        /// <param name="ReturnPrice"></param>
        /// <param name="CopyReturnPrice"></param>
        /// <returns></returns>
        public CalculatorReturnOrderInfo ReturnCalculator(string UUID, string SaleCode, string Password, string storageCode
            , string CashierCode, string SheetNo, string ReturnNo, string ReturnPrice, string CopyReturnPrice)
        {
            // This takes the same arguments as SubmitReturnRecord except ReturnInfo. The amounts
            // are strings and are not parsed here.
            return ESaleHelper.ReturnCalculator(UUID, SaleCode, Password, storageCode, CashierCode, SheetNo, ReturnNo, ReturnPrice, CopyReturnPrice);
        }
        #endregion

        #region 新公共方法

        /// <summary>
        /// 得到供应商进销存流水
        /// </summary>
        /// <returns></returns>
        public W82SupItemInOutFlow[] GetSupItemInOutFlows(string supCode,DateTime startDate,DateTime endDate)
        {
            // There is no check that startDate precedes endDate, and the range is forwarded as
            // given.
            return ItemInOutHelper.GetSupItemInOutFlows(supCode,startDate,endDate);
        }



        #endregion

        #region 基础资料


        /// <summary>
        /// 修改类别资料
        /// </summary>
        /// <param name="newClassInfo">类别资料</param>
        public W82RetMsg TYUpdateClassInfo(string ChangeData, string OriginalData, W82TYClassInfo newClassInfo)
        {
            // ChangeData and OriginalData are forwarded as strings alongside the typed new record.
            // Every TYUpdate method in this region uses this same three-part shape.
            return ElementaryHelper.TYUpdateClassInfo(ChangeData, OriginalData, newClassInfo);
        }

        /// <summary>
        /// 修改单位资料
        /// </summary>
        /// <param name="newUnitInfo">单位资料</param>
        public W82RetMsg TYUpdateUnitInfo(string ChangeData, string OriginalData, W82TYUnitInfo newUnitInfo)
        {
            return ElementaryHelper.TYUpdateUnitInfo(ChangeData, OriginalData, newUnitInfo);
        }

        /// <summary>
        /// 修改品牌资料
        /// </summary>
        /// <param name="newBrandInfo">品牌资料</param>
        public W82RetMsg TYUpdateBrandInfo(string ChangeData, string OriginalData, W82TYBrandInfo newBrandInfo)
        {
            return ElementaryHelper.TYUpdateBrandInfo(ChangeData, OriginalData, newBrandInfo);
        }

        /// <summary>
        /// 修改供应商资料
        /// </summary>
        /// <param name="newSupInfo">供应商资料</param>
        public W82RetMsg TYUpdateSupInfo(string ChangeData, string OriginalData, W82HLSupInfo newSupInfo)
        {
            return ElementaryHelper.TYUpdateSupInfo(ChangeData, OriginalData, newSupInfo);
        }

        /// <summary>
        /// 修改客户资料
        /// </summary>
        /// <param name="newSupInfo">客户资料</param>
        public W82RetMsg TYUpdateCustInfo(string ChangeData, string OriginalData, W82CustInfo newSupInfo)
        {
            // The parameter named newSupInfo carries a W82CustInfo customer record.
            return ElementaryHelper.TYUpdateCustInfo(ChangeData, OriginalData, newSupInfo);
        }

        /// <summary>
        /// 修改商品资料
        /// </summary>
        /// <param name="CustPriceInfo">商品资料</param>
        public W82RetMsg TYUpdateItemInfo(string ChangeData, string OriginalData, string CustPriceInfo)
        {
            // Unlike the other TYUpdate methods, the new record arrives as a string rather than a
            // typed model.
            return ElementaryHelper.TYUpdateItemInfo(ChangeData, OriginalData, CustPriceInfo);
        }
        /// <summary>
        /// 上传商户的每笔交易记录
        /// </summary>
        /// <param name="shopsSaleflows"></param>
        /// <returns>上传结果</returns>
        public W82RetMsg UPLoadMerchantSalePayflow(W82ShopsSaleflow[] shopsSaleflows)
        {
            // The array reaches the helper unchanged. An empty or null array is not filtered here.
            return   ItemInOutHelper.UpLoadMerchantSalePayflow(shopsSaleflows);
        }
        #endregion

        #region 企业通讯 —— Smsoperation2

        /// <summary>
        /// 企业通讯服务——获取用户信息
        /// </summary>
        /// <param name="companyCode"></param>
        /// <param name="licenseKey"></param>
        /// <returns></returns>
        public W82RetMsg GerLJUserInfo(string companyCode, string licenseKey)
        {
            return SmsService.LJServiceHelper.GerUserInfo(companyCode, licenseKey);
        }

        /// <summary>
        /// 企业通讯服务——获取验证码
        /// </summary>
        /// <param name="companyCode"></param>
        /// <param name="linkerMobile"></param>
        /// <returns></returns>
        public W82RetMsg GetLJCheckID(string companyCode, string linkerMobile)
        {
            return SmsService.LJServiceHelper.GetCheckID(companyCode, linkerMobile);
        }



        #endregion

        #region 百货卡业务
        /// <summary>
        /// 购物卡圈存卡内数据
        /// </summary>
        /// <param name="jsonModel"></param>
        /// <returns></returns>
        public W82NewRetMsg JCGetVipCardID(object jsonModel)
        {
            // jsonModel is typed object, so no shape check happens before the helper.
            return JCCardHelper.JCGetVipCardID(jsonModel);
        }

        /// <summary>
        /// 得到商品的上下架商品条码集合
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="supplyCode"></param>
        /// <returns></returns>
        public string GetItemPlusByClass(string itemCode, int supplyCode)
        {
            // supplyCode is an int here, while supplier codes elsewhere in this class are strings.
            return Tiger.NewHandler.Tools.TigerDataHelper.GetItemPluInfo(itemCode, supplyCode);

        }
        #endregion

        #region 储值卡


        /// <summary>
        /// 充值卡金额
        /// </summary>
        /// <param name="receiveCode"></param>
        /// <param name="receiveType"></param>
        /// <param name="addAmount"></param>
        /// <param name="realAmount"></param>
        /// <param name="ResidualAmount"></param>
        /// <param name="saleFlowCode"></param>
        /// <param name="isResult"></param>
        /// <returns></returns>
        public object SaveCardCharge(string receiveCode, string receiveType, decimal addAmount, decimal realAmount, decimal ResidualAmount, string saleFlowCode, bool isResult)
        {
            // addAmount, realAmount and ResidualAmount are forwarded independently. Nothing here
            // requires realAmount to equal addAmount.
            return SaveCardHelper.SaveCardCharge(receiveCode, receiveType, addAmount, realAmount, ResidualAmount, saleFlowCode, isResult);
        }


        public object GetSaveCardInfoByEdit(string userCode, string cardCode)
        {
            return SaveCardHelper.GetSaveCardInfoByEdit(userCode, cardCode);
        }


        public object GetCardSaleFlowOf20150410(string cardCode, string startTime, string endTime)
        {
            // startTime and endTime are strings passed without parsing, so their format is
            // whatever the helper accepts.
            return SaveCardHelper.GetCardSaleFlowOf20150410(cardCode, startTime, endTime);
        }

        public object GetSaveCardAddMoneyFlowOf20150410(string cardCode, string startTime, string endTime)
        {
            // This takes the same string time range as GetCardSaleFlowOf20150410, forwarded
            // unparsed.
            return SaveCardHelper.GetSaveCardAddMoneyFlowOf20150410(cardCode, startTime, endTime);
        }

        public object GetSaveCardReplaceLog20150410(string oldCardCode, string newCardCode)
        {
            return SaveCardHelper.GetSaveCardReplaceLog20150410(oldCardCode, newCardCode);
        }


        #endregion

        #region 吧啦宝
        /// <summary>
        /// 提交订单并支付
        /// </summary>
        /// <param name="userMoneyCode">付款码</param>
        /// <param name="storeCode">店铺编码</param>
        /// <param name="amount">小票金额</param>
        /// <param name="attachAmount"></param>
        /// <param name="payChannel">渠道类型</param>
        /// <param name="saleflowCode">流水号</param>
        /// <param name="clientCode">段位号</param>
        /// <param name="AgentInfo">收银员信息</param>
        /// <param name="title">订单标题</param>
        /// <returns></returns>
        public W82OrderResult BastPaySubmitOrderAndPay(string userMoneyCode, string storeCode, decimal amount, decimal attachAmount, string payChannel, string saleflowCode, string clientCode, string AgentInfo, string title)
        {
            // amount and attachAmount stay separate. With 10.00 and 2.00, the helper receives two
            // values, and this layer does not add them together.
            return BastPayHelper.SubmitOrderAndPay(userMoneyCode, storeCode, amount, attachAmount, payChannel, saleflowCode, clientCode, AgentInfo, title);
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="saleflowCode">流水号</param>
        public W82QueryResult BastPayQueryOrder(string saleflowCode)
        {
            return BastPayHelper.QueryOrder(saleflowCode);
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="saleflowCode"></param>
        /// <param name="orderAmount"></param>
        public W82RefundResult BastPayRefundOrder(string saleflowCode, decimal orderAmount)
        {
            // The refund amount is forwarded as given. Nothing here compares it with the amount
            // originally paid.
            return BastPayHelper.RefundOrder(saleflowCode, orderAmount);
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="saleflowCode">流水单号</param>
        /// <param name="orderAmount">撤销金额</param>
        /// <returns></returns>
        public W82RefundResult BastPayReverseOrder(string saleflowCode, decimal orderAmount)
        {
            return BastPayHelper.ReverseOrder(saleflowCode, orderAmount);
        }
        #endregion

        #region 联动支付相关方法对外接口



        #endregion
        #region 纳华软件
        /// <summary>
        /// 纳华健软支付
        /// </summary>
        /// <param name="userMoneyCode"></param>
        /// <param name="storeCode"></param>
        /// <param name="amount"></param>
        /// <param name="payChannel"></param>
        /// <param name="saleflowCode"></param>
        /// <param name="clientCode"></param>
        /// <param name="cashierCode"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public W82OrderResult NaHuaSuanSubmitOrderAndPay(string userMoneyCode, string storeCode, decimal amount,  string payChannel, string saleflowCode, string clientCode,  string cashierCode, string title)
        {
            return NaHuaSuanPayHelper.SubmitOrderAndPay(userMoneyCode, storeCode, amount, payChannel, saleflowCode, clientCode,  cashierCode, title);
        }



        #endregion

        #region 金蝶EAS

        /// <summary>
        /// 把类别导入到EAS
        /// </summary>
        /// <param name="classRq">wsdlUrl,userName,userToken,cultureLang</param>
        /// <returns></returns>
        public object UploadClasses(object classRq)
        {
            // The explicit cast throws InvalidCastException when classRq is not a ClassRequest,
            // before the helper runs. A null argument casts to null and is passed on as null.
            return JMDUploadDataHelper.UploadClasses((ClassRequest)classRq);
        }

        /// <summary>
        /// 把供应商导入到EAS
        /// </summary>
        /// <param name="supRq">wsdlUrl,userName,userToken,cultureLang</param>
        /// <returns></returns>
        public object UploadSuppliers(object supRq)
        {
            // Same rule as UploadClasses: anything other than a SupplierRequest or null throws
            // InvalidCastException here, so nothing reaches the helper.
            return JMDUploadDataHelper.UploadSuppliers((SupplierRequest)supRq);
        }

        /// <summary>
        /// 把商品导入到EAS
        /// </summary>
        /// <param name="itemRq">wsdlUrl,userName,userToken,cultureLang</param>
        /// <returns></returns>
        public object UploadItems(object itemRq)
        {
            // Anything other than an ItemRequest or null throws InvalidCastException here, so
            // nothing reaches the helper.
            return JMDUploadDataHelper.UploadItems((ItemRequest)itemRq);
        }
        #endregion
    }
}
