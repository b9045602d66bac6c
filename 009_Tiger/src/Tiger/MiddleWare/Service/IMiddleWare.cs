using System.ServiceModel;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Interface
{
    /// <summary>
    /// POS 客户端的 SOAP 服务契约（控制台的客户端副本 ServiceReference1.IMiddleWare 中、实现已在本程序内的操作，
    /// 加上控制器调用的数据库检查与升级）。名称与命名空间取默认值，动作仍为 http://tempuri.org/IMiddleWare/&lt;操作&gt;。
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
