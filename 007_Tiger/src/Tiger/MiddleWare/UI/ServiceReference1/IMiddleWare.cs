namespace Tiger.MiddleWare.UI.ServiceReference1 {
    using Tiger.MiddleWare.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IMiddleWare")]
    public interface IMiddleWare {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/TigerPayRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/TigerPayRefundOrderResponse")]
        W82RefundResult TigerPayRefundOrder(string trandNo, string sheetNo, decimal amount, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/TigerPayQueryRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/TigerPayQueryRefundOrderResponse")]
        W82QueryResult TigerPayQueryRefundOrder(string trandNo, string sheetNo, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/YunPaySubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/YunPaySubmitOrderAndPayResponse")]
        W82OrderResult YunPaySubmitOrderAndPay(string sheetNO, string subject, decimal sheetAmt, string userBarCode, string branchNo, string terminalID, string payTime, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/YunPayQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/YunPayQueryOrderResponse")]
        W82QueryResult YunPayQueryOrder(string sheetNo, string payTime, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/YunPayCancelOrder", ReplyAction="http://tempuri.org/IMiddleWare/YunPayCancelOrderResponse")]
        W82CancelResult YunPayCancelOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/YunPayRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/YunPayRefundOrderResponse")]
        W82RefundResult YunPayRefundOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/NaHuaSuanSubmitOrder", ReplyAction="http://tempuri.org/IMiddleWare/NaHuaSuanSubmitOrderResponse")]
        W82OrderResult NaHuaSuanSubmitOrder(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/NaHuaSuanQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/NaHuaSuanQueryOrderResponse")]
        W82QueryResult NaHuaSuanQueryOrder(string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/NaHuaSuanRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/NaHuaSuanRefundOrderResponse")]
        W82RefundResult NaHuaSuanRefundOrder(string sheetNo, decimal orderAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/NaHuaSuanCancelOrder", ReplyAction="http://tempuri.org/IMiddleWare/NaHuaSuanCancelOrderResponse")]
        W82CancelResult NaHuaSuanCancelOrder(string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/NaHuaSuanSyncOrder", ReplyAction="http://tempuri.org/IMiddleWare/NaHuaSuanSyncOrderResponse")]
        W82OrderResult NaHuaSuanSyncOrder(string sheetNo, string vipMobile, string createTime, string payTime, decimal otherAmount, decimal nahuasuanAmount, decimal totalAmount, decimal payAmount, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/GetHMACMD5", ReplyAction="http://tempuri.org/IMiddleWare/GetHMACMD5Response")]
        W82NewRetMsg GetHMACMD5(string key, string content);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat2SubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/Wechat2SubmitOrderAndPayResponse")]
        W82OrderResult Wechat2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat3SubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/Wechat3SubmitOrderAndPayResponse")]
        W82OrderResult Wechat3SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string itemInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/OKSubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/OKSubmitOrderAndPayResponse")]
        W82OrderResult OKSubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/OKQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/OKQueryOrderResponse")]
        W82QueryResult OKQueryOrder(string sheetNo, string trandNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1SubmitPartialOrdery", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1SubmitPartialOrderyResponse")]
        W82PartialOrderResult Wechat1SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat2SubmitPartialOrdery", ReplyAction="http://tempuri.org/IMiddleWare/Wechat2SubmitPartialOrderyResponse")]
        W82PartialOrderResult Wechat2SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string itemInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1RefundOrder2", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1RefundOrder2Response")]
        W82RefundResult Wechat1RefundOrder2(string wechatTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal sheetAmount, decimal refundAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1QueryRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1QueryRefundOrderResponse")]
        W82QueryResult Wechat1QueryRefundOrder(string wechatRefundTrandNo, string wechatTrandNo, string tigerPaySheetNO, string tigerRefundSheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2RefundOrder2", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2RefundOrder2Response")]
        W82RefundResult Alipay2RefundOrder2(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal amount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2QueryRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2QueryRefundOrderResponse")]
        W82QueryResult Alipay2QueryRefundOrder(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/GetMiddleWareVersionNo", ReplyAction="http://tempuri.org/IMiddleWare/GetMiddleWareVersionNoResponse")]
        string GetMiddleWareVersionNo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/TigerPaySubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/TigerPaySubmitOrderAndPayResponse")]
        W82OrderResult TigerPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string cashierNo, string terminalID, string itemString, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/TigerPayQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/TigerPayQueryOrderResponse")]
        W82QueryResult TigerPayQueryOrder(string trandNo, string sheetNo, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/GetOnline", ReplyAction="http://tempuri.org/IMiddleWare/GetOnlineResponse")]
        byte[] GetOnline();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/BestPaySubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/BestPaySubmitOrderAndPayResponse")]
        W82OrderResult BestPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/BestPayQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/BestPayQueryOrderResponse")]
        W82QueryResult BestPayQueryOrder(string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/BestPayRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/BestPayRefundOrderResponse")]
        W82RefundResult BestPayRefundOrder(string sheetNo, decimal orderAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/BestPayReverseOrder", ReplyAction="http://tempuri.org/IMiddleWare/BestPayReverseOrderResponse")]
        W82RefundResult BestPayReverseOrder(string sheetNo, decimal orderAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/UMPaySubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/UMPaySubmitOrderAndPayResponse")]
        W82OrderResult UMPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/UMPayQueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/UMPayQueryOrderResponse")]
        W82QueryResult UMPayQueryOrder(string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/UMPayRefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/UMPayRefundOrderResponse")]
        W82RefundResult UMPayRefundOrder(string sheetNo, decimal orderAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/UMPayReverseOrder", ReplyAction="http://tempuri.org/IMiddleWare/UMPayReverseOrderResponse")]
        W82RefundResult UMPayReverseOrder(string sheetNo, decimal orderAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/UMPayGetOrderDetail", ReplyAction="http://tempuri.org/IMiddleWare/UMPayGetOrderDetailResponse")]
        W82RefundResult UMPayGetOrderDetail(string orderDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1CancelOrder", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1CancelOrderResponse")]
        W82CancelResult Wechat1CancelOrder(string trandNo, string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1RefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1RefundOrderResponse")]
        W82RefundResult Wechat1RefundOrder(string trandNo, string sheetNo, decimal amount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/VipIntegralPay", ReplyAction="http://tempuri.org/IMiddleWare/VipIntegralPayResponse")]
        W82RetMsg VipIntegralPay(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/VipIntegralPay2", ReplyAction="http://tempuri.org/IMiddleWare/VipIntegralPay2Response")]
        W82RetMsg VipIntegralPay2(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount, string operID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/SubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/SubmitOrderAndPayResponse")]
        W82OrderResult SubmitOrderAndPay(string orderID, string title, decimal amount, string orderDesc, int payType, string userBarcode, string branchNo, string terminalID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/SubmitPartialOrder", ReplyAction="http://tempuri.org/IMiddleWare/SubmitPartialOrderResponse")]
        W82PartialOrderResult SubmitPartialOrder(string orderID, string title, decimal amount, string orderDesc, string branchNo, string terminalID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2SubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2SubmitOrderAndPayResponse")]
        W82OrderResult Alipay2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2SubmitPartialOrder", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2SubmitPartialOrderResponse")]
        W82PartialOrderResult Alipay2SubmitPartialOrder(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2QueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2QueryOrderResponse")]
        W82QueryResult Alipay2QueryOrder(string sheet_no);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2CancelOrder", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2CancelOrderResponse")]
        W82CancelResult Alipay2CancelOrder(string orderid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Alipay2RefundOrder", ReplyAction="http://tempuri.org/IMiddleWare/Alipay2RefundOrderResponse")]
        W82RefundResult Alipay2RefundOrder(string trandNo, string sheetNo, decimal amount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1SubmitOrderAndPay", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1SubmitOrderAndPayResponse")]
        W82OrderResult Wechat1SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Wechat1QueryOrder", ReplyAction="http://tempuri.org/IMiddleWare/Wechat1QueryOrderResponse")]
        W82QueryResult Wechat1QueryOrder(string trandNo, string sheetNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/Test", ReplyAction="http://tempuri.org/IMiddleWare/TestResponse")]
        void Test();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/PayOrTopUP", ReplyAction="http://tempuri.org/IMiddleWare/PayOrTopUPResponse")]
        W82RetMsg PayOrTopUP(string branchNo, string terminalNo, string trans_no, string lqb_pass, string cardId, string remark, decimal amount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/ModifyPayPassWord", ReplyAction="http://tempuri.org/IMiddleWare/ModifyPayPassWordResponse")]
        W82RetMsg ModifyPayPassWord(string branchNo, string terminalNo, string cardId, string oldPwd, string newPwd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/GetCardInfo", ReplyAction="http://tempuri.org/IMiddleWare/GetCardInfoResponse")]
        W82Cardinfo GetCardInfo(string branchNo, string terminalNo, string cardId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/GetRandPrize", ReplyAction="http://tempuri.org/IMiddleWare/GetRandPrizeResponse")]
        long GetRandPrize(ref string errorMsg, string branchNo, string flowNo, decimal amount, string vipType, decimal payAmount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/SaveCardPay", ReplyAction="http://tempuri.org/IMiddleWare/SaveCardPayResponse")]
        W82RetMsg SaveCardPay(string accountId, string cardId, System.DateTime payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/ICRMSaveCardPay", ReplyAction="http://tempuri.org/IMiddleWare/ICRMSaveCardPayResponse")]
        W82RetMsg ICRMSaveCardPay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd, string[] otherParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMiddleWare/EditSaveCardInfo", ReplyAction="http://tempuri.org/IMiddleWare/EditSaveCardInfoResponse")]
        W82RetMsg EditSaveCardInfo(string columnsNames, string columnsValues, string cardID);

    }
}
