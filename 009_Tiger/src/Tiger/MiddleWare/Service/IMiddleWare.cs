using System.ServiceModel;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Interface
{
    /// <summary>
    /// POS 客户端的 SOAP 服务契约：MiddleWareBase 各部分的公开操作（控制台的客户端副本 ServiceReference1.IMiddleWare 中的在前），
    /// 加上控制器调用的数据库检查与升级。授权检查后代为办理的无检查方法（MiddleWareBase.PartnerServices 的优易付电子钱包、OK 支付、吧啦宝、
    /// 纳华各方法）与以 object 收上传请求的 Upload* 重载（见 README）不在契约上。重载以 Name 区分。名称与命名空间取默认值，动作仍为 http://tempuri.org/IMiddleWare/&lt;操作&gt;。
    /// </summary>
    [ServiceContract]
    public interface IMiddleWare
    {
        [OperationContract]
        bool ValidateDataBase();

        [OperationContract]
        bool UpdateDataBase();

        [OperationContract]
        void TestConnection();

        [OperationContract]
        void Test();

        [OperationContract]
        W82OrderResult NaHuaSuanSubmitOrder(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);

        [OperationContract]
        W82QueryResult NaHuaSuanQueryOrder(string sheetNo);

        [OperationContract]
        W82RefundResult NaHuaSuanRefundOrder(string sheetNo, decimal orderAmount);

        [OperationContract]
        W82CancelResult NaHuaSuanCancelOrder(string sheetNo);

        [OperationContract]
        W82OrderResult UMPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);

        [OperationContract]
        W82QueryResult UMPayQueryOrder(string sheetNo);

        [OperationContract]
        W82RefundResult UMPayRefundOrder(string sheetNo, decimal orderAmount);

        [OperationContract]
        W82RefundResult UMPayReverseOrder(string sheetNo, decimal orderAmount);

        [OperationContract]
        W82RefundResult UMPayGetOrderDetail(string orderDate);

        [OperationContract]
        W82RetMsg VipIntegralPay(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount);

        [OperationContract]
        W82RetMsg VipIntegralPay2(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount, string operID);

        [OperationContract]
        W82OrderResult Alipay2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);

        [OperationContract]
        W82PartialOrderResult Alipay2SubmitPartialOrder(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString);

        [OperationContract]
        W82QueryResult Alipay2QueryOrder(string sheet_no);

        [OperationContract]
        W82CancelResult Alipay2CancelOrder(string orderid);

        [OperationContract]
        W82RetMsg PayOrTopUP(string branchNo, string terminalNo, string trans_no, string lqb_pass, string cardId, string remark, decimal amount);

        [OperationContract]
        W82RetMsg ModifyPayPassWord(string branchNo, string terminalNo, string cardId, string oldPwd, string newPwd);

        [OperationContract]
        W82Cardinfo GetCardInfo(string branchNo, string terminalNo, string cardId);

        [OperationContract]
        long GetRandPrize(ref string errorMsg, string branchNo, string flowNo, decimal amount, string vipType, decimal payAmount);

        [OperationContract]
        W82RetMsg SaveCardPay(string accountId, string cardId, System.DateTime payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd);

        [OperationContract]
        W82RetMsg ICRMSaveCardPay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd, string[] otherParameters);

        [OperationContract]
        W82RetMsg EditSaveCardInfo(string columnsNames, string columnsValues, string cardID);

        [OperationContract]
        W82OrderResult YunPaySubmitOrderAndPay(string sheetNO, string subject, decimal sheetAmt, string userBarCode, string branchNo, string terminalID, string payTime, string[] otherParameters);

        [OperationContract]
        W82QueryResult YunPayQueryOrder(string sheetNo, string payTime, string[] otherParameters);

        [OperationContract]
        W82CancelResult YunPayCancelOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters);

        [OperationContract]
        W82RefundResult YunPayRefundOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters);

        [OperationContract]
        W82OrderResult Wechat2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters);

        [OperationContract]
        W82OrderResult Wechat3SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string itemInfo);

        [OperationContract]
        W82OrderResult OKSubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters);

        [OperationContract]
        W82PartialOrderResult Wechat1SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string[] otherParameters);

        [OperationContract]
        W82PartialOrderResult Wechat2SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string itemInfo);

        [OperationContract]
        W82RefundResult Wechat1RefundOrder2(string wechatTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal sheetAmount, decimal refundAmount);

        [OperationContract]
        W82QueryResult Wechat1QueryRefundOrder(string wechatRefundTrandNo, string wechatTrandNo, string tigerPaySheetNO, string tigerRefundSheetNo);

        [OperationContract]
        W82RefundResult Alipay2RefundOrder2(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal amount);

        [OperationContract]
        W82QueryResult Alipay2QueryRefundOrder(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo);

        [OperationContract]
        W82CancelResult Wechat1CancelOrder(string trandNo, string sheetNo);

        [OperationContract]
        W82RefundResult Wechat1RefundOrder(string trandNo, string sheetNo, decimal amount);

        [OperationContract]
        W82RefundResult Alipay2RefundOrder(string trandNo, string sheetNo, decimal amount);

        [OperationContract]
        W82OrderResult Wechat1SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID);

        [OperationContract]
        W82QueryResult Wechat1QueryOrder(string trandNo, string sheetNo);

        [OperationContract]
        W82QueryResult OKQueryOrder(string sheetNo, string trandNo);

        [OperationContract]
        W82QueryResult TigerPayQueryOrder(string trandNo, string sheetNo, string[] otherParameters);

        [OperationContract]
        W82RefundResult TigerPayRefundOrder(string trandNo, string sheetNo, decimal amount, string[] otherParameters);

        [OperationContract]
        W82QueryResult TigerPayQueryRefundOrder(string trandNo, string sheetNo, string[] otherParameters);

        [OperationContract]
        byte[] GetOnline();

        [OperationContract]
        W82OrderResult BestPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);

        [OperationContract]
        W82QueryResult BestPayQueryOrder(string sheetNo);

        [OperationContract]
        W82RefundResult BestPayRefundOrder(string sheetNo, decimal orderAmount);

        [OperationContract]
        W82RefundResult BestPayReverseOrder(string sheetNo, decimal orderAmount);

        [OperationContract]
        W82OrderResult NaHuaSuanSyncOrder(string sheetNo, string vipMobile, string createTime, string payTime, decimal otherAmount, decimal nahuasuanAmount, decimal totalAmount, decimal payAmount, string itemString);

        [OperationContract]
        W82NewRetMsg GetHMACMD5(string key, string content);

        [OperationContract]
        string GetMiddleWareVersionNo();

        [OperationContract]
        W82OrderResult TigerPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string cashierNo, string terminalID, string itemString, string[] otherParameters);

        [OperationContract]
        byte[] GenerateCsvBySql(string sql, string key, int cacheMinutes);

        [OperationContract]
        W82RetMsg SendSms(string branchNo, string terminalNo, string mobileNo, string sms);

        [OperationContract]
        W82RetMsg SendSmsOfDate(string branchNo, string terminalNo, string mobileNo, string date, string time, string sms);

        [OperationContract]
        W82NewRetMsg EditVipCardIntegral(string custID, string flowNo, string cardID, decimal integral);

        [OperationContract]
        W82SaveCardInfo GetSaveCardInfo(string cardId);

        [OperationContract]
        string[] GetChargePlan();

        [OperationContract]
        W82RetMsg SaveCardCharge(string operID, string cardID, decimal addAmount, decimal realAmount, decimal ResidualAmount, string branchNo);

        [OperationContract]
        W82RetMsg GetSaveCardSaleFlow(out W82SaveCardSaleFlow[] saleflows, string cardID);

        [OperationContract]
        W82NewRetMsg SaveCardEditVipCardIntegral(string custID, string flowNo, string cardID, decimal integral);

        [OperationContract]
        W82BranchStock GetBranchStock(string item_no);

        [OperationContract]
        W82BranchStock[] GetBranchStocks();

        [OperationContract]
        W82RetMsg EditClassInfo(string classNo, string newClassName);

        [OperationContract]
        W82RetMsg DeleteClassInfo(string classNo);

        [OperationContract]
        W82RetMsg InsertClassInfo(string classNo, string className);

        [OperationContract]
        W82RetMsg EditBrandInfo(string brandNo, string newBrandName);

        [OperationContract]
        W82RetMsg DeleteBrandInfo(string brandNo);

        [OperationContract]
        W82RetMsg InsertBrandInfo(string brandNo, string brandName);

        [OperationContract]
        W82RetMsg EditUnitInfo(string unitNo, string newUnitName);

        [OperationContract]
        W82RetMsg DeleteUnitInfo(string unitNo);

        [OperationContract]
        W82RetMsg InsertUnitInfo(string unitNo, string unitName);

        [OperationContract]
        W82RetMsg EditSupInfo(string[] editColumns, W82HLSupInfo newSupInfo);

        [OperationContract]
        W82RetMsg DeleteSupInfo(string supNo);

        [OperationContract]
        W82RetMsg InsertSupInfo(W82HLSupInfo supInfo);

        [OperationContract]
        W82RetMsg EditItemInfo(string[] editColumns, W82ItemInfo newItem);

        [OperationContract]
        W82RetMsg InsertItemInfos(W82ItemInfo[] itemInfos);

        [OperationContract]
        W82RetMsg InsertItemInfo(W82ItemInfo itemInfo);

        [OperationContract]
        W82RetMsg DeleteItemInfo(string itemNo);

        [OperationContract]
        W82RetMsg InsertInOrderInfo(W82ReturnOrderInfo inStockOrderInfo);

        [OperationContract]
        W82SaleFlow[] GetBranchSaleFlows(decimal comNo);

        [OperationContract]
        W82PayFlow[] GetBranchPayFlows(decimal comNo);

        [OperationContract]
        W82InOrderInfo[] GetInStockOrders(System.DateTime startDate, System.DateTime endDate);

        [OperationContract]
        W82ReturnOrderInfo[] GetReturnOrders(System.DateTime startDate, System.DateTime endDate);

        [OperationContract]
        W82SaveCardInfo GetVipCardInfo(string cardId);

        [OperationContract]
        W82RetMsg TYGetOneVipCardInfo(out W82PublicVipInfo vipInfo, string cardId);

        [OperationContract]
        W82RetMsg TYGetVipCardInfo(out byte[] data, string where, bool isCompress, string endDate = "");

        [OperationContract]
        W82RetMsg TYInsertIntoVipCardInfo(W82PublicVipInfo vipInfo);

        [OperationContract]
        W82ZYLoginUser ZYLoginIn(string branchNo, string terminalNo, string verData, string shopData, string timeData);

        [OperationContract]
        W82RetMsg ZYLoginOut(string branchNo, string terminalNo, string verData, string shopData, string timeData);

        [OperationContract]
        W82RetMsg ZYSubmitTrade(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData);

        [OperationContract]
        W82RetMsg ZYRegeditUser(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData);

        [OperationContract]
        W82RetMsg ZYGetEUserInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string addressData);

        [OperationContract]
        W82RetMsg ZYResCustomerPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData);

        [OperationContract]
        W82RetMsg ZYSubmitReturnRecord(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData);

        [OperationContract]
        W82RetMsg ZYChangeCasherPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData);

        [OperationContract]
        W82RetMsg ZYAddOrModifyCasherInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData);

        [OperationContract]
        W82RetMsg SendVipNotice1(string sendType, string branchNo, string vipNo, string flowNo, decimal amount, decimal integral, string time, string other1, string other2, string other3, string otherParameters);

        [OperationContract]
        W82RetMsg SendVipNotice(string sendType, string branchNo, string vipNo, string flowNo, decimal amount, decimal integral, string time, string[] parameters);

        [OperationContract]
        W82PartialOrderResult YunPaySubmitPartialOrdery(string sheetNo, string subject, decimal amount, string branchNo, string terminalID, string payTime, string[] otherParameters);

        [OperationContract]
        string TigerSoftdog(int codeLength, string codes);

        [OperationContract]
        string GetItemPluInfo(string itemno, string parameter, string itemsubno);

        [OperationContract]
        string SetItemPluInfo(string itemno, string parameter, string itemsubno);

        [OperationContract]
        W82RetMsg OrderApprove(string branchNo, string orderNo, string other);

        [OperationContract]
        string CheckFilesInfo(string content, string par1, string par2);

        [OperationContract]
        string GetOtherAction(string content, string par1, string par2);

        [OperationContract]
        W82RetItemImageMsg GetImage(string type, string key, string par1, string par2);

        [OperationContract]
        W82NewRetMsg JSBankPort(string type, string url, string data1, string data2, string data3, string data4, string data5, string encoding);

        [OperationContract]
        Tiger.MiddleWare.Service.BLL._168Result_auth_info _168CashierLogin(string store_no, string sercet, string par1, string par2);

        [OperationContract]
        Tiger.MiddleWare.Service.BLL._168Result_getvip_info _168GetVip(string branch_no, string auth_code, string barcode, string par1, string par2);

        [OperationContract]
        Tiger.MiddleWare.Service.BLL._168Result_vippay_info _168VipPay(string branch_no, string auth_code, string barcode, decimal amt, string order_no, string par1, string par2);

        [OperationContract]
        W82RetInvoic SendInvoic(string branch_no, string flow_no, decimal amount, string body, string par1, string par2, string par3);

        [OperationContract]
        W82ZBLVipInfo ZBLGetVipInfo(string shopId, string mobile_no);

        [OperationContract]
        W82RetMsg ZBLSaveVipInfo(string cardNumber, string typeId, string typeName, string vipName, int vipSex, string vipBirthday, string mobileNo, string vipTel, string vipEmail, int grade, string vipZip, string vipAddress, string vipStartDate, string vipEndDate, int shopId, string branchNo, string branchName, string operId, string operName, string operDate);

        [OperationContract]
        W82ZBLSavOrderInfo ZBLSaveOrderInfo(string branch_no, string flow_no);

        [OperationContract]
        W82RetMsg ZBLPay(string branch_no, string flow_no, string shop_id, string mobile_no, decimal sale_amt, string details, string other1, string other2, string other3);

        [OperationContract]
        W82QueryResult ZBLPayQuery(string branch_no, string flow_no, string shop_id, string other1, string other2, string other3);

        [OperationContract]
        W82SupItemInOutFlow[] GetSupItemInOutFlows(string supCode, System.DateTime startDate, System.DateTime endDate);

        [OperationContract(Name = "TYUpdateClassInfo2")]
        W82RetMsg TYUpdateClassInfo(string ChangeData, string OriginalData, W82TYClassInfo newClassInfo);

        [OperationContract(Name = "TYUpdateUnitInfo2")]
        W82RetMsg TYUpdateUnitInfo(string ChangeData, string OriginalData, W82TYUnitInfo newUnitInfo);

        [OperationContract(Name = "TYUpdateBrandInfo2")]
        W82RetMsg TYUpdateBrandInfo(string ChangeData, string OriginalData, W82TYBrandInfo newBrandInfo);

        [OperationContract(Name = "TYUpdateSupInfo2")]
        W82RetMsg TYUpdateSupInfo(string ChangeData, string OriginalData, W82HLSupInfo newSupInfo);

        [OperationContract(Name = "TYUpdateCustInfo2")]
        W82RetMsg TYUpdateCustInfo(string ChangeData, string OriginalData, W82CustInfo newSupInfo);

        [OperationContract(Name = "TYUpdateItemInfo2")]
        W82RetMsg TYUpdateItemInfo(string ChangeData, string OriginalData, string CustPriceInfo);

        [OperationContract]
        W82RetMsg UPLoadMerchantSalePayflow(W82ShopsSaleflow[] shopsSaleflows);

        [OperationContract]
        W82RetMsg GerLJUserInfo(string companyCode, string licenseKey);

        [OperationContract]
        W82RetMsg GetLJCheckID(string companyCode, string linkerMobile);

        [OperationContract(Name = "JCGetVipCardID2")]
        W82NewRetMsg JCGetVipCardID(object jsonModel);

        [OperationContract]
        string GetItemPlusByClass(string itemCode, int supplyCode);

        [OperationContract(Name = "SaveCardCharge2")]
        object SaveCardCharge(string receiveCode, string receiveType, decimal addAmount, decimal realAmount, decimal ResidualAmount, string saleFlowCode, bool isResult);

        [OperationContract]
        object GetSaveCardInfoByEdit(string userCode, string cardCode);

        [OperationContract]
        object GetCardSaleFlowOf20150410(string cardCode, string startTime, string endTime);

        [OperationContract]
        object GetSaveCardAddMoneyFlowOf20150410(string cardCode, string startTime, string endTime);

        [OperationContract]
        object GetSaveCardReplaceLog20150410(string oldCardCode, string newCardCode);

        [OperationContract]
        byte[] TigerActionBackByte(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9);

        [OperationContract]
        string TigerActionBackJson(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9);

        [OperationContract]
        string TigerActionBackStr(string type, string par1, string par2, string par3, string par4, string par5, string par6, string par7, byte[] par8, byte[] par9);

        [OperationContract]
        W82RetMsg ZYAddStorageInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData);

        [OperationContract]
        W82RetMsg ZYAddGoodsStocksInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData);

        [OperationContract]
        CalculatorReturnOrderInfo ZYReturnCalculator(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string addressData, string cartData);

        [OperationContract]
        W82SupItemInOutFlow[] GetItemInOutFlowOfSup(string supNo, System.DateTime startDate, System.DateTime endDate);

        [OperationContract]
        W82ItemInfo[] GetItemInfo(int itemIndex);

        [OperationContract]
        W82RetItemImageMsg GetItemImage(string itemNo);

        [OperationContract]
        W82RetMsg InsertCoBigBuySheet(W82CoBigBuySheet sheet);

        [OperationContract]
        W82RetMsg GetCoBigBuySheetByOne(out byte[] data, bool isCompress, string startDate, string endDate);

        [OperationContract]
        W82ParameterInfo[] GetParameterInfo(int type);

        [OperationContract]
        byte[] GetVIPInfoOfFile(string operDate);

        [OperationContract]
        W82RetMsg TYGetALLClassInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteClassInfo(string classNo);

        [OperationContract]
        W82RetMsg TYUpdateClassInfo(string classNo, string[] editColumns, W82TYClassInfo newClassInfo);

        [OperationContract]
        W82RetMsg TYGetALLUnitInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteUnitInfo(string unitNo);

        [OperationContract]
        W82RetMsg TYUpdateUnitInfo(string unitNo, string[] editColumns, W82TYUnitInfo newUnitInfo);

        [OperationContract]
        W82RetMsg TYGetAllBrandInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteBrandInfo(string brandNo);

        [OperationContract]
        W82RetMsg TYUpdateBrandInfo(string brandNo, string[] editColumns, W82TYBrandInfo newBrandInfo);

        [OperationContract]
        W82RetMsg TYGetAllSupInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteSupInfo(string supNo);

        [OperationContract]
        W82RetMsg TYUpdateSupInfo(string supNo, string[] editColumns, W82HLSupInfo newSupInfo);

        [OperationContract]
        W82RetMsg TYGetAllCustInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteCustInfo(string custNo);

        [OperationContract]
        W82RetMsg TYUpdateCustInfo(string custNo, string[] editColumns, W82CustInfo newCustInfo);

        [OperationContract]
        W82RetMsg TYGetAllItemInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYDeleteItemInfo(string itemNo);

        [OperationContract]
        W82RetMsg TYUpdateItemInfo(string itemNo, string[] editColumns, W82ItemInfo newItemInfo);

        [OperationContract]
        W82RetMsg TYGetAllItemSpecInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82RetMsg TYGetAllItemStockInfo(out byte[] data, bool isCompress, string endDate);

        [OperationContract]
        W82TYClassInfo TYFakeGetClassInfo();

        [OperationContract]
        W82TYUnitInfo TYFakeGetUnitInfo();

        [OperationContract]
        W82TYBrandInfo TYFakeGetBrandInfo();

        [OperationContract]
        W82HLSupInfo TYFakeGetSupInfo();

        [OperationContract]
        W82CustInfo TYFakeGetCustInfo();

        [OperationContract]
        W82ItemInfo TYFakeGetItemInfo();

        [OperationContract]
        W82TYSpecPriceInfo TYFakeGetItemSpecInfo();

        [OperationContract]
        W82BranchStock TYFakeGetItemStockInfo();

        [OperationContract]
        W82RetMsg UpLoadMerchantSalePayflow(W82ShopsSaleflow[] flows);

        [OperationContract]
        W82RetMsg GetSaleFlowOfFlowNo(out W82ItemSaleFlow[] saleflows, string flowNo);

        [OperationContract]
        W82RetMsg TYGetBaseSaleSheetByOne(out byte[] data, bool isCompress, string startDate, string endDate);

        [OperationContract]
        W82RetMsg TYGetBaseSaleSheetByTwo(out string data, string startDate, string endDate);

        [OperationContract]
        W82RetMsg TYGetBaseSaleSheetBySheetNo(out string data, string sheetNo);

        [OperationContract]
        W82CoSaleSheet TYFakeGetBaseSaleSheet();

        [OperationContract]
        W82RetMsg TYInsertBaseSaleSheetInfo(string sheetInfo, ref string sheetNo);

        [OperationContract]
        W82RetMsg TYInsertBaseSaleSheetByOne(string sheetInfo, ref string sheetNo);

        [OperationContract]
        W82RetMsg LJCashierLogin(string casherNo, string cashierPWD, ref string token);

        [OperationContract]
        W82RetMsg LJUserRegister(string token, string mobile);

        [OperationContract]
        W82RetMsg LJGerUserInfo(string token, string mobile);

        [OperationContract]
        W82RetMsg LJGetCheckID(string token, string mobile);

        [OperationContract]
        W82RetMsg LJCheckID(string token, string mobile, string checkID, string userWriteID);

        [OperationContract]
        W82RetMsg LJCheckDKey(string token, string userID, string userWriteID);

        [OperationContract]
        W82RetMsg LJSubmitOrder(string token, string mobile, string checkID, string key, string summery, string items);

        [OperationContract]
        W82NewRetMsg JCGetVipCardID(string cardIDorMobileNo);

        [OperationContract]
        W82RetMsg JCCardFlowInsert(string branchNo, string flowNo, string jCCardNo, string itemNo, string actionType, int operNumber, string itemNoChange, int changeNum, decimal changePrice, string operName);

        [OperationContract]
        string TYGetSaleflowsByOneFlow(string branchNO, string flowNO);

        [OperationContract]
        W82SaleFlow TYFakeGetSaleflow(string branchNO, string flowNO);

        [OperationContract]
        System.Collections.Generic.List<System.Collections.Generic.List<string>> SelectDataManage(string sql);

        [OperationContract]
        string GetSaveCardInfoOfJson(string cardID);

        [OperationContract]
        string SaveCardPayAndResult(string accountId, string cardId, string payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd, bool isResult);

        [OperationContract]
        string SaveCardChargeAndResult(string operID, string cardID, decimal addAmount, decimal realAmount, decimal ResidualAmount, string branchNo, bool isResult);

        [OperationContract]
        string GetSaveCardInfoBySend(string startDate, string endDate);

        [OperationContract]
        W82NewRetMsg DZQGetdzqCalc(string branchNo, string vipNo, string itemStr);

        [OperationContract]
        W82RetMsg DZQUsedzqCalc(string branchNo, string flowNo, string dzqNo);

        [OperationContract]
        W82NewRetMsg DZQCreateCalc(string branchNo, string payString, string saleString, string vipNo);

        [OperationContract]
        W82NewRetMsg TYFakeGetNewRetMsg();

        [OperationContract]
        W82SaveCardAddMoneyFlow TYFakeGetW82SaveCardAddMoneyFlow();

        [OperationContract]
        W82NewSaveCardSaleFlow TYFakeGetW82NewSaveCardSaleFlow();

        [OperationContract]
        W82ReplaceCardLog TYFakeGetW82ReplaceCardLog();

        [OperationContract]
        W82SaveCardInfo TYFakeW82SaveCardInfo();

        [OperationContract]
        W82NewRetMsg GetItemPlu(string guid, string itemNo);

        [OperationContract]
        DCResult UploadClasses(ClassRequest request);

        [OperationContract]
        DCResult UploadSuppliers(SupplierRequest request);

        [OperationContract]
        DCResult UploadItems(ItemRequest request);

        [OperationContract]
        DCResult UploadJxcflows(JxcflowRequest request);

        [OperationContract]
        DCResult UploadUnapprovedJxcflows(JxcflowUnapproveRequest request);

        [OperationContract]
        DCResult UploadStock(StockRequest request);

        [OperationContract]
        W82NewRetMsg HwgzfPay(string url, string parameters);

        [OperationContract]
        NoCashierStoreBindItemNoResultInfo NoCashierStoreEpcBindItemNo(string guid, string epc, string itemNo, int itemType, string[] parameters);

        [OperationContract]
        NoCashierStoreResultInfo NoCashierStoreGetItemOrPay(string guid, string epcs, int payType, string[] parameters);

        [OperationContract]
        NoCashierStorePayResultInfo NoCashierStoreGetPayState(string guid, string tradeNo, string[] parameters);

        [OperationContract]
        NoCashierStoreLoginOutResultInfo NoCashierStoreLoginOut(string branchNo, string posID, bool isLogin, string[] parameters);

        [OperationContract]
        W82RetMsg CheckItemWeight(string itemNo, decimal weight, string[] parameters);

        [OperationContract]
        W82RetMsg CreateCertImage(string parameters, byte[] content);
    }
}

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// MiddleWareBase 各部分以短名实现的契约。
    /// </summary>
    public interface IMiddleWare : Tiger.MiddleWare.Interface.IMiddleWare
    {
    }
}
