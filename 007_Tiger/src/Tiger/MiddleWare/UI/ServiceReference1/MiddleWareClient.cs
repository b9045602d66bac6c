namespace Tiger.MiddleWare.UI.ServiceReference1 {
    using Tiger.MiddleWare.Models;

    /// <summary>
    /// 服务端 IMiddleWare 的客户端代理，各操作直接转给通道
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MiddleWareClient : System.ServiceModel.ClientBase<Tiger.MiddleWare.UI.ServiceReference1.IMiddleWare>, Tiger.MiddleWare.UI.ServiceReference1.IMiddleWare {

        public MiddleWareClient() : base(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress("http://localhost/")) {
        }

        public W82RefundResult TigerPayRefundOrder(string trandNo, string sheetNo, decimal amount, string[] otherParameters) {
            return base.Channel.TigerPayRefundOrder(trandNo, sheetNo, amount, otherParameters);
        }

        public W82QueryResult TigerPayQueryRefundOrder(string trandNo, string sheetNo, string[] otherParameters) {
            return base.Channel.TigerPayQueryRefundOrder(trandNo, sheetNo, otherParameters);
        }

        public W82OrderResult YunPaySubmitOrderAndPay(string sheetNO, string subject, decimal sheetAmt, string userBarCode, string branchNo, string terminalID, string payTime, string[] otherParameters) {
            return base.Channel.YunPaySubmitOrderAndPay(sheetNO, subject, sheetAmt, userBarCode, branchNo, terminalID, payTime, otherParameters);
        }

        public W82QueryResult YunPayQueryOrder(string sheetNo, string payTime, string[] otherParameters) {
            return base.Channel.YunPayQueryOrder(sheetNo, payTime, otherParameters);
        }

        public W82CancelResult YunPayCancelOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters) {
            return base.Channel.YunPayCancelOrder(trandNo, sheetNo, payTime, amount, otherParameters);
        }

        public W82RefundResult YunPayRefundOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters) {
            return base.Channel.YunPayRefundOrder(trandNo, sheetNo, payTime, amount, otherParameters);
        }

        public W82OrderResult NaHuaSuanSubmitOrder(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString) {
            return base.Channel.NaHuaSuanSubmitOrder(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        public W82QueryResult NaHuaSuanQueryOrder(string sheetNo) {
            return base.Channel.NaHuaSuanQueryOrder(sheetNo);
        }

        public W82RefundResult NaHuaSuanRefundOrder(string sheetNo, decimal orderAmount) {
            return base.Channel.NaHuaSuanRefundOrder(sheetNo, orderAmount);
        }

        public W82CancelResult NaHuaSuanCancelOrder(string sheetNo) {
            return base.Channel.NaHuaSuanCancelOrder(sheetNo);
        }

        public W82OrderResult NaHuaSuanSyncOrder(string sheetNo, string vipMobile, string createTime, string payTime, decimal otherAmount, decimal nahuasuanAmount, decimal totalAmount, decimal payAmount, string itemString) {
            return base.Channel.NaHuaSuanSyncOrder(sheetNo, vipMobile, createTime, payTime, otherAmount, nahuasuanAmount, totalAmount, payAmount, itemString);
        }

        public W82NewRetMsg GetHMACMD5(string key, string content) {
            return base.Channel.GetHMACMD5(key, content);
        }

        public W82OrderResult Wechat2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters) {
            return base.Channel.Wechat2SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, otherParameters);
        }

        public W82OrderResult Wechat3SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string itemInfo) {
            return base.Channel.Wechat3SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, itemInfo);
        }

        public W82OrderResult OKSubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters) {
            return base.Channel.OKSubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, otherParameters);
        }

        public W82QueryResult OKQueryOrder(string sheetNo, string trandNo) {
            return base.Channel.OKQueryOrder(sheetNo, trandNo);
        }

        public W82PartialOrderResult Wechat1SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string[] otherParameters) {
            return base.Channel.Wechat1SubmitPartialOrdery(sheetNO, subject, sheetAmt, branchNo, terminalID, otherParameters);
        }

        public W82PartialOrderResult Wechat2SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo, string terminalID, string itemInfo) {
            return base.Channel.Wechat2SubmitPartialOrdery(sheetNO, subject, sheetAmt, branchNo, terminalID, itemInfo);
        }

        public W82RefundResult Wechat1RefundOrder2(string wechatTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal sheetAmount, decimal refundAmount) {
            return base.Channel.Wechat1RefundOrder2(wechatTradeNo, tigerPaySheetNo, tigerRefundSheetNo, sheetAmount, refundAmount);
        }

        public W82QueryResult Wechat1QueryRefundOrder(string wechatRefundTrandNo, string wechatTrandNo, string tigerPaySheetNO, string tigerRefundSheetNo) {
            return base.Channel.Wechat1QueryRefundOrder(wechatRefundTrandNo, wechatTrandNo, tigerPaySheetNO, tigerRefundSheetNo);
        }

        public W82RefundResult Alipay2RefundOrder2(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo, decimal amount) {
            return base.Channel.Alipay2RefundOrder2(alypayTradeNo, tigerPaySheetNo, tigerRefundSheetNo, amount);
        }

        public W82QueryResult Alipay2QueryRefundOrder(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo) {
            return base.Channel.Alipay2QueryRefundOrder(alypayTradeNo, tigerPaySheetNo, tigerRefundSheetNo);
        }

        public string GetMiddleWareVersionNo() {
            return base.Channel.GetMiddleWareVersionNo();
        }

        public W82OrderResult TigerPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string cashierNo, string terminalID, string itemString, string[] otherParameters) {
            return base.Channel.TigerPaySubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, cashierNo, terminalID, itemString, otherParameters);
        }

        public W82QueryResult TigerPayQueryOrder(string trandNo, string sheetNo, string[] otherParameters) {
            return base.Channel.TigerPayQueryOrder(trandNo, sheetNo, otherParameters);
        }

        public W82OrderResult BestPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString) {
            return base.Channel.BestPaySubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        public W82QueryResult BestPayQueryOrder(string sheetNo) {
            return base.Channel.BestPayQueryOrder(sheetNo);
        }

        public W82RefundResult BestPayRefundOrder(string sheetNo, decimal orderAmount) {
            return base.Channel.BestPayRefundOrder(sheetNo, orderAmount);
        }

        public W82RefundResult BestPayReverseOrder(string sheetNo, decimal orderAmount) {
            return base.Channel.BestPayReverseOrder(sheetNo, orderAmount);
        }

        public W82OrderResult UMPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString) {
            return base.Channel.UMPaySubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        public W82QueryResult UMPayQueryOrder(string sheetNo) {
            return base.Channel.UMPayQueryOrder(sheetNo);
        }

        public W82RefundResult UMPayRefundOrder(string sheetNo, decimal orderAmount) {
            return base.Channel.UMPayRefundOrder(sheetNo, orderAmount);
        }

        public W82RefundResult UMPayReverseOrder(string sheetNo, decimal orderAmount) {
            return base.Channel.UMPayReverseOrder(sheetNo, orderAmount);
        }

        public W82RefundResult UMPayGetOrderDetail(string orderDate) {
            return base.Channel.UMPayGetOrderDetail(orderDate);
        }

        public W82CancelResult Wechat1CancelOrder(string trandNo, string sheetNo) {
            return base.Channel.Wechat1CancelOrder(trandNo, sheetNo);
        }

        public W82RefundResult Wechat1RefundOrder(string trandNo, string sheetNo, decimal amount) {
            return base.Channel.Wechat1RefundOrder(trandNo, sheetNo, amount);
        }

        public W82RetMsg VipIntegralPay(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount) {
            return base.Channel.VipIntegralPay(accountID, cardID, voucherNo, payDate, branchNo, posID, payInt, payAmount);
        }

        public W82RetMsg VipIntegralPay2(string accountID, string cardID, string voucherNo, System.DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount, string operID) {
            return base.Channel.VipIntegralPay2(accountID, cardID, voucherNo, payDate, branchNo, posID, payInt, payAmount, operID);
        }

        public W82OrderResult SubmitOrderAndPay(string orderID, string title, decimal amount, string orderDesc, int payType, string userBarcode, string branchNo, string terminalID) {
            return base.Channel.SubmitOrderAndPay(orderID, title, amount, orderDesc, payType, userBarcode, branchNo, terminalID);
        }

        public W82PartialOrderResult SubmitPartialOrder(string orderID, string title, decimal amount, string orderDesc, string branchNo, string terminalID) {
            return base.Channel.SubmitPartialOrder(orderID, title, amount, orderDesc, branchNo, terminalID);
        }

        public W82OrderResult Alipay2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString) {
            return base.Channel.Alipay2SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        public W82PartialOrderResult Alipay2SubmitPartialOrder(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString) {
            return base.Channel.Alipay2SubmitPartialOrder(sheetNo, subject, amount, cashierNo, branchNo, terminalID, itemString);
        }

        public W82QueryResult Alipay2QueryOrder(string sheet_no) {
            return base.Channel.Alipay2QueryOrder(sheet_no);
        }

        public W82CancelResult Alipay2CancelOrder(string orderid) {
            return base.Channel.Alipay2CancelOrder(orderid);
        }

        public W82RefundResult Alipay2RefundOrder(string trandNo, string sheetNo, decimal amount) {
            return base.Channel.Alipay2RefundOrder(trandNo, sheetNo, amount);
        }

        public W82OrderResult Wechat1SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID) {
            return base.Channel.Wechat1SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID);
        }

        public W82QueryResult Wechat1QueryOrder(string trandNo, string sheetNo) {
            return base.Channel.Wechat1QueryOrder(trandNo, sheetNo);
        }

        public void Test() {
            base.Channel.Test();
        }

        public W82RetMsg PayOrTopUP(string branchNo, string terminalNo, string trans_no, string lqb_pass, string cardId, string remark, decimal amount) {
            return base.Channel.PayOrTopUP(branchNo, terminalNo, trans_no, lqb_pass, cardId, remark, amount);
        }

        public W82RetMsg ModifyPayPassWord(string branchNo, string terminalNo, string cardId, string oldPwd, string newPwd) {
            return base.Channel.ModifyPayPassWord(branchNo, terminalNo, cardId, oldPwd, newPwd);
        }

        public W82Cardinfo GetCardInfo(string branchNo, string terminalNo, string cardId) {
            return base.Channel.GetCardInfo(branchNo, terminalNo, cardId);
        }

        public long GetRandPrize(ref string errorMsg, string branchNo, string flowNo, decimal amount, string vipType, decimal payAmount) {
            return base.Channel.GetRandPrize(ref errorMsg, branchNo, flowNo, amount, vipType, payAmount);
        }

        public W82RetMsg SaveCardPay(string accountId, string cardId, System.DateTime payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd) {
            return base.Channel.SaveCardPay(accountId, cardId, payDate, voucherNo, branchNo, payAmt, residualAmount, pwd);
        }

        public W82RetMsg ICRMSaveCardPay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd, string[] otherParameters) {
            return base.Channel.ICRMSaveCardPay(cardId, payDate, voucherNo, cashierNo, payAmt, pwd, otherParameters);
        }

        public W82RetMsg EditSaveCardInfo(string columnsNames, string columnsValues, string cardID) {
            return base.Channel.EditSaveCardInfo(columnsNames, columnsValues, cardID);
        }

        public byte[] GetOnline() {
            return base.Channel.GetOnline();
        }
    }
}
