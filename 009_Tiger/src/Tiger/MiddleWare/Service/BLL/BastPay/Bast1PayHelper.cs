/*
 * Sends payment, query, refund and reversal requests to a payment gateway as HTTP form posts and
 * turns each JSON reply into a numeric State plus a Desc text. A static constructor reads every
 * gateway setting once from system options into one shared settings object, which all four public
 * methods read. Each method builds a form body, appends an uppercase MAC hashed from selected
 * fields plus the data key, posts it, parses the reply into BestPayResultInfo and maps the
 * outcome. GetLedgerDetail splits a fen amount among configured payees for the pay, refund and
 * reversal bodies. Errors are written to the database log and returned as State -1 rather than
 * thrown.
 */
using System;
using System.Linq;
using System.Text;
using Tiger.Alipay.Trade;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Business;
using Tiger.NewHandler;

namespace Tiger.MiddleWare.Service.BLL.BastPay
{
    /// <summary>
    /// All members are static, so callers use the class without an instance; the only state is the
    /// settings object shared by every call.
    /// </summary>
    public class Bast1PayHelper
    {
        /// <summary>
        /// Filled once by the static constructor and stays null if loading fails. Each later public
        /// call then throws on first use inside its own try and returns State -1 with the exception
        /// text.
        /// </summary>
        private static BestPaySettingInfo _BastPaySettingInfo;
        /// <summary>
        /// Runs before the first use of the class. The field is assigned only after every option
        /// has been read, so a failure part way leaves it null rather than half filled.
        /// </summary>
        static Bast1PayHelper()
        {
            try
            {
                BestPaySettingInfo pSetting = new BestPaySettingInfo();
                pSetting.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_MIDDLEWAREURL, "");
                pSetting.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BranchMIDDLEWAREURL, "");
                pSetting.MerchantId = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayMerchantId, "");
                pSetting.Key = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayKey, "");
                pSetting.DataKey = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayDataKey, "");
                pSetting.SubmitOrderPayUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPaySubmitOrderUrl, "");
                pSetting.QueryOrderUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayQueryOrderUrl, "");
                pSetting.RefundOrderUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayRefundUrl, "");
                pSetting.ReverseOrderUrl = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayReverseUrl, "");
                pSetting.Channel = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayChannel, "");
                pSetting.BusiType = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayBusiType, "");
                pSetting.SubMerchantId = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPaySubMerchantId, "");
                // The encoding name defaults to UTF-8. An unknown name makes Encoding.GetEncoding
                // throw, which lands in the catch below. The chosen encoding is used both for the
                // MAC bytes and for the HTTP post.
                pSetting.Encoding = Encoding.GetEncoding(GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayEncoding, "UTF-8"));
                pSetting.LedgerDetail = GlobalHelper._Global.GetSysOptionValue(GlobalHandler.SO_BestPayLedgerDetail, "");
                _BastPaySettingInfo = pSetting;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the type itself still initializes and
                // callers meet the null field instead.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.常规.ToString(), "翼支付参数配置错误:" + ex.ToString());
            }
        }

        /// <summary>
        /// 提交订单支付
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <param name="subject">订单主题</param>
        /// <param name="amount">支付金额</param>
        /// <param name="attachAmount">附加金额</param>
        /// <param name="userBarcode">支付授权码</param>
        /// <param name="cashierNo">商户</param>
        /// <param name="branchNo">门店编码</param>
        /// <param name="terminalID">终端编码</param>
        /// <param name="itemString">商品清单(格式:品名-1-2|品名-1-2)</param>
        /// <returns></returns>
        public static W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            try
            {
                // Expiry gate. When either option key is present in Func_date, the value of the
                // first matching entry in enumeration order is parsed as a date. Once the local
                // clock is past it, payment is refused with State -1 before any request is built.
                // A value DateTime.Parse cannot read throws and ends in the catch, which also
                // gives State -1.
                if (GlobalHandler.Func_date.ContainsKey(GlobalHandler.SO_REVERSEORDER) || GlobalHandler.Func_date.ContainsKey(GlobalHandler.SO_Qrcode_Overdue_Date))
                {
                    string overdueDate = GlobalHandler.Func_date.Where(action => action.Key == GlobalHandler.SO_REVERSEORDER || action.Key == GlobalHandler.SO_Qrcode_Overdue_Date).First().Value;
                    if (DateTime.Now > DateTime.Parse(overdueDate))
                    {
                        W82OrderResult overdueResult = new W82OrderResult();
                        overdueResult.State = -1;
                        overdueResult.Desc = "支付功能已过使用期限";
                        return overdueResult;
                    }
                }

                DateTime nowdt = DateTime.Now;
                // Fourteen digits, year through second. The same string goes into orderDate and
                // into the MAC, so the two always agree.
                string nowStr = nowdt.ToString("yyyyMMddHHmmss");

                StringBuilder postData = new StringBuilder();
                postData.Append("merchantId=" + _BastPaySettingInfo.MerchantId);
                postData.Append("&subMerId=" + _BastPaySettingInfo.SubMerchantId);
                postData.Append("&barcode=" + userBarcode);
                postData.Append("&orderNo=" + sheetNo);
                // The order number doubles as the request number, so both fields and both MAC
                // entries carry sheetNo.
                postData.Append("&orderReqNo=" + sheetNo);
                postData.Append("&channel=" + _BastPaySettingInfo.Channel);
                postData.Append("&busiType=" + _BastPaySettingInfo.BusiType);
                postData.Append("&orderDate=" + nowStr);
                // Amounts are sent as whole fen. Convert.ToInt32 on a decimal rounds to nearest
                // with ties to even, so 12.345 becomes 1234.5 and then 1234. A total above
                // int.MaxValue fen throws OverflowException and ends in the catch.
                postData.Append("&orderAmt=" + Convert.ToInt32((amount + attachAmount) * 100));
                // The total is rounded from the unrounded sum, so it can differ by one fen from
                // the two parts. For example, 0.005 plus 0.005 gives orderAmt 1 but productAmt 0
                // and attachAmt 0.
                postData.Append("&productAmt=" + Convert.ToInt32(amount * 100));
                postData.Append("&attachAmt=" + Convert.ToInt32(attachAmount * 100));
                postData.Append("&goodsName=" + itemString);
                postData.Append("&storeId=" + branchNo);
                postData.Append("&backUrl=");
                // The ledger split uses the same fen total as orderAmt. With no ledger
                // configuration the value is empty.
                postData.Append("&ledgerDetail=" + GetLedgerDetail(Convert.ToInt32((amount + attachAmount) * 100)));
                postData.Append("&attach=");
                // The MAC text lists these six fields in this fixed order with uppercase names and
                // appends the data key last. The merchant id is trimmed here, while the posted
                // merchantId is sent as configured.
                string sign = "MERCHANTID=" + _BastPaySettingInfo.MerchantId.Trim() + "&ORDERNO=" + sheetNo + "&ORDERREQNO=" + sheetNo + "&ORDERDATE=" + nowStr + "&BARCODE=" + userBarcode + "&ORDERAMT=" + Convert.ToInt32((amount + attachAmount) * 100) + "&KEY=" + _BastPaySettingInfo.DataKey;
                // The MAC text is hashed in the configured encoding, uppercased, and sent as the
                // last form field.
                postData.Append("&mac=" + MD5Helper.GetMD5HashFromByte(_BastPaySettingInfo.Encoding.GetBytes(sign)).ToUpper());

                string result = "", errMsg = "";
                W82OrderResult queryResult = new W82OrderResult();
                // A false return means no usable reply. Whatever PostWebRequest left in errMsg
                // becomes Desc with State -1. HttpsTls from the middleware arguments is passed
                // straight through.
                if (!Tiger.Global.HttpHelper.PostWebRequest(_BastPaySettingInfo.SubmitOrderPayUrl, postData.ToString(), _BastPaySettingInfo.Encoding, ref errMsg, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                BestPayResultInfo tResult = JsonTools.JavaJsonToObject<BestPayResultInfo>(result);
                // When the JSON reader returns null, State is -1 and Desc is errMsg from the post
                // step, which may be empty.
                if (tResult == null)
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                // A success flag of false means the gateway refused the request itself. It is
                // reported as State 0, a definite failure, with errorCode and errorMsg joined by a
                // colon.
                if (!tResult.success)
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = 0;
                    queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                    return queryResult;
                }
                // A successful envelope with no result body counts as an unknown outcome, State
                // -1.
                if (tResult.result == null)
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = -1;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "支付返回结果为空" : tResult.errorMsg;
                    return queryResult;
                }

                // transStatus maps to State as follows: WAIT_BUYER_PAY gives 2, SUCCESS gives 1,
                // FAIL gives 0, and any other value, including null, gives 4.
                string res = tResult.result.transStatus;
                string respCode = string.IsNullOrEmpty(tResult.result.respCode) ? "" : tResult.result.respCode;
                string respDesc = string.IsNullOrEmpty(tResult.result.respDesc) ? "" : tResult.result.respDesc;
                if (res == "WAIT_BUYER_PAY")//表示支付中
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = 2;
                    // When respCode is present, Desc is respDesc as returned, which may be null.
                    // Otherwise Desc is a fixed pending text.
                    queryResult.Desc = string.IsNullOrEmpty(tResult.result.respCode) ? "支付处理中" : tResult.result.respDesc;
                    return queryResult;
                }
                if (res == "SUCCESS")//支付完成
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = 1;
                    // Missing code or description parts become empty strings, so Desc can be just
                    // the full-width comma.
                    queryResult.Desc = respCode + "，" + respDesc;
                    return queryResult;
                }
                if (res == "FAIL")//支付失败
                {
                    queryResult = new W82OrderResult();
                    queryResult.State = 0;
                    queryResult.Desc = respCode + "，" + respDesc;
                    return queryResult;
                }
                queryResult = new W82OrderResult();
                queryResult.State = 4;
                queryResult.Desc = respCode + "，" + respDesc;
                return queryResult;
            }
            catch (Exception ex)
            {
                // Any exception, from the settings field, the date check or the amount conversion
                // alike, is logged and returned as State -1 with the full exception text as Desc.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.程序报错.ToString(), "翼支付提交支付异常:" + ex.ToString());
                W82OrderResult queryResult = new W82OrderResult();
                queryResult.State = -1;
                queryResult.Desc = ex.ToString();
                return queryResult;
            }
        }

        /// <summary>
        /// 支付笔数查询
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <returns>查询结果</returns>
        public static W82QueryResult QueryOrder(string sheetNo)
        {
            try
            {
                DateTime nowdt = DateTime.Now;
                string nowStr = nowdt.ToString("yyyyMMddHHmmss");

                StringBuilder postData = new StringBuilder();
                postData.Append("merchantId=" + _BastPaySettingInfo.MerchantId);
                postData.Append("&orderNo=" + sheetNo);
                postData.Append("&orderReqNo=" + sheetNo);
                // orderDate carries the time of this query, not of the original payment, and the
                // MAC below is built from the same string.
                postData.Append("&orderDate=" + nowStr);
                // The query MAC covers the merchant id, both order numbers, the date and the key.
                // It carries no amount or barcode.
                string sign = "MERCHANTID=" + _BastPaySettingInfo.MerchantId.Trim() + "&ORDERNO=" + sheetNo + "&ORDERREQNO=" + sheetNo + "&ORDERDATE=" + nowStr + "&KEY=" + _BastPaySettingInfo.DataKey;
                postData.Append("&mac=" + MD5Helper.GetMD5HashFromByte(_BastPaySettingInfo.Encoding.GetBytes(sign)).ToUpper());

                string result = "", errMsg = "";
                W82QueryResult queryResult = new W82QueryResult();
                if (!Tiger.Global.HttpHelper.PostWebRequest(_BastPaySettingInfo.QueryOrderUrl, postData.ToString(), _BastPaySettingInfo.Encoding, ref errMsg, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }

                BestPayResultInfo tResult = JsonTools.JavaJsonToObject<BestPayResultInfo>(result);
                if (tResult == null)
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                // As in payment, a refused request is State 0 with code and message joined by a
                // colon.
                if (!tResult.success)
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = 0;
                    queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                    return queryResult;
                }
                if (tResult.result == null)
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = -1;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "查询订单结果中返回值为空" : tResult.errorMsg;
                    return queryResult;
                }

                // Query results use a different scale from payment: WAIT_BUYER_PAY is 2, SUCCESS
                // is 1, FAIL is 3, TRADE_CLOSED is 5, and any other status is -1. Each Desc
                // prefers the envelope's errorMsg over the fixed text.
                string res = tResult.result.transStatus;
                if (res == "WAIT_BUYER_PAY")//表示支付中
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = 2;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "支付处理中" : tResult.errorMsg;
                    return queryResult;
                }
                if (res == "SUCCESS")//支付完成
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = 1;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "支付成功" : tResult.errorMsg;
                    return queryResult;
                }
                if (res == "FAIL")//支付失败
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = 3;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "支付失败" : tResult.errorMsg;
                    return queryResult;
                }
                if (res == "TRADE_CLOSED")//表示交易关闭
                {
                    queryResult = new W82QueryResult();
                    queryResult.State = 5;
                    queryResult.Desc = string.IsNullOrEmpty(tResult.errorMsg) ? "交易已关闭" : tResult.errorMsg;
                    return queryResult;
                }
                queryResult = new W82QueryResult();
                queryResult.State = -1;
                queryResult.Desc = "未知的订单状态";
                return queryResult;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and returned as State -1 with the exception text, the same
                // as in payment.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.程序报错.ToString(), "翼支付查询订单异常:" + ex.ToString());
                W82QueryResult queryResult = new W82QueryResult();
                queryResult.State = -1;
                queryResult.Desc = ex.ToString();
                return queryResult;
            }
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(string sheetNo, decimal orderAmount)
        {
            try
            {
                DateTime nowdt = DateTime.Now;
                string nowStr = nowdt.ToString("yyyyMMddHHmmss");

                Guid gid = Guid.NewGuid();
                // A fresh GUID without dashes, 32 hex characters, names this refund request. Each
                // call makes a new one, so repeating a call sends a different refundReqNo.
                string rid = gid.ToString().Replace("-", "");

                StringBuilder postData = new StringBuilder();
                postData.Append("merchantId=" + _BastPaySettingInfo.MerchantId);
                postData.Append("&subMerId=" + _BastPaySettingInfo.SubMerchantId);
                // The Key setting is sent as merchantPwd and also enters the MAC. DataKey appears
                // only in the MAC.
                postData.Append("&merchantPwd=" + _BastPaySettingInfo.Key);
                postData.Append("&oldOrderNo=" + sheetNo);
                postData.Append("&oldOrderReqNo=" + sheetNo);
                postData.Append("&refundReqNo=" + rid);
                postData.Append("&refundReqDate=" + nowStr);
                // The whole orderAmount is sent in fen, rounded the same way as the payment
                // amounts, and the ledger split is computed on that same fen value.
                postData.Append("&transAmt=" + Convert.ToInt32(orderAmount * 100));
                postData.Append("&ledgerDetail=" + GetLedgerDetail(Convert.ToInt32(orderAmount * 100)));
                postData.Append("&channel=" + _BastPaySettingInfo.Channel);
                // The refund MAC includes LEDGERDETAIL from a second GetLedgerDetail call. That
                // call gives the same string as the body's, since it depends only on the amount
                // and the settings. The merchant id is not trimmed here.
                string sign = "MERCHANTID=" + _BastPaySettingInfo.MerchantId + "&MERCHANTPWD=" + _BastPaySettingInfo.Key + "&OLDORDERNO=" + sheetNo + "&OLDORDERREQNO=" + sheetNo + "&REFUNDREQNO=" + rid + "&REFUNDREQDATE=" + nowStr + "&TRANSAMT=" + Convert.ToInt32(orderAmount * 100) + "&LEDGERDETAIL=" + GetLedgerDetail(Convert.ToInt32(orderAmount * 100)) + "&KEY=" + _BastPaySettingInfo.DataKey;
                postData.Append("&mac=" + MD5Helper.GetMD5HashFromByte(_BastPaySettingInfo.Encoding.GetBytes(sign)).ToUpper());

                string result = "", errMsg = "";
                W82RefundResult queryResult = new W82RefundResult();
                if (!Tiger.Global.HttpHelper.PostWebRequest(_BastPaySettingInfo.RefundOrderUrl, postData.ToString(), _BastPaySettingInfo.Encoding, ref errMsg, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                BestPayResultInfo tResult = JsonTools.JavaJsonToObject<BestPayResultInfo>(result);
                if (tResult == null)
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                // Refund outcome is judged only by the envelope's success flag: true gives State 1
                // and false gives State 0. The result body is not read.
                if (tResult.success == true)
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = 1;
                    queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                    return queryResult;
                }
                queryResult = new W82RefundResult();
                queryResult.State = 0;
                queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                return queryResult;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and returned as State -1 with the exception text.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.程序报错.ToString(), "翼支付退款异常:" + ex.ToString());
                W82RefundResult queryResult = new W82RefundResult();
                queryResult.State = -1;
                queryResult.Desc = ex.ToString();
                return queryResult;
            }
        }

        /// <summary>
        /// 冲正
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <returns></returns>
        public static W82RefundResult ReverseOrder(string sheetNo, decimal orderAmount)
        {
            try
            {
                DateTime nowdt = DateTime.Now;
                string nowStr = nowdt.ToString("yyyyMMddHHmmss");

                Guid gid = Guid.NewGuid();
                // Each reversal gets its own 32-character request number, made the same way as in
                // RefundOrder.
                string rid = gid.ToString().Replace("-", "");

                // The body has the same fields as a refund but is posted to the reversal URL.
                StringBuilder postData = new StringBuilder();
                postData.Append("merchantId=" + _BastPaySettingInfo.MerchantId);
                postData.Append("&subMerId=" + _BastPaySettingInfo.SubMerchantId);
                postData.Append("&merchantPwd=" + _BastPaySettingInfo.Key);
                postData.Append("&oldOrderNo=" + sheetNo);
                postData.Append("&oldOrderReqNo=" + sheetNo);
                postData.Append("&refundReqNo=" + rid);
                postData.Append("&refundReqDate=" + nowStr);
                postData.Append("&transAmt=" + Convert.ToInt32(orderAmount * 100));
                postData.Append("&ledgerDetail=" + GetLedgerDetail(Convert.ToInt32(orderAmount * 100)));
                postData.Append("&channel=" + _BastPaySettingInfo.Channel);
                // This MAC ends with TRANSAMT followed by the key. ledgerDetail is in the body but
                // not in the MAC.
                string sign = "MERCHANTID=" + _BastPaySettingInfo.MerchantId + "&MERCHANTPWD=" + _BastPaySettingInfo.Key + "&OLDORDERNO=" + sheetNo + "&OLDORDERREQNO=" + sheetNo + "&REFUNDREQNO=" + rid + "&REFUNDREQDATE=" + nowStr + "&TRANSAMT=" + Convert.ToInt32(orderAmount * 100) + "&KEY=" + _BastPaySettingInfo.DataKey;
                postData.Append("&mac=" + MD5Helper.GetMD5HashFromByte(_BastPaySettingInfo.Encoding.GetBytes(sign)).ToUpper());

                string result = "", errMsg = "";
                W82RefundResult queryResult = new W82RefundResult();
                if (!Tiger.Global.HttpHelper.PostWebRequest(_BastPaySettingInfo.ReverseOrderUrl, postData.ToString(), _BastPaySettingInfo.Encoding, ref errMsg, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                BestPayResultInfo tResult = JsonTools.JavaJsonToObject<BestPayResultInfo>(result);
                if (tResult == null)
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = -1;
                    queryResult.Desc = errMsg;
                    return queryResult;
                }
                // Like a refund, the outcome rests only on the success flag: 1 for true, 0 for
                // false.
                if (tResult.success == true)
                {
                    queryResult = new W82RefundResult();
                    queryResult.State = 1;
                    queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                    return queryResult;
                }
                queryResult = new W82RefundResult();
                queryResult.State = 0;
                queryResult.Desc = tResult.errorCode + ":" + tResult.errorMsg;
                return queryResult;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and returned as State -1 with the exception text.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.程序报错.ToString(), "翼支付冲正异常:" + ex.ToString());
                W82RefundResult queryResult = new W82RefundResult();
                queryResult.State = -1;
                queryResult.Desc = ex.ToString();
                return queryResult;
            }
        }

        //[分账明细：分账明细-结构为[{收款方}:{金额}|{收款方}:{金额}...|]
        //举例:商户A分账1分给B:A:1|B:1
        //如不需要分账则不传；需要分账时此项必填]
        private static string GetLedgerDetail(decimal amount)
        {
            try
            {
                string ledgerDetail = "";
                StringBuilder postLedgerData = new StringBuilder();
                // An empty or missing LedgerDetail option gives an empty string, and callers then
                // send ledgerDetail with no value.
                if (!string.IsNullOrEmpty(_BastPaySettingInfo.LedgerDetail))
                {
                    // A trailing bar in the option leaves an empty last entry. It has no colon, so
                    // it takes the failure path described below.
                    string[] ledgerInfoArr = _BastPaySettingInfo.LedgerDetail.Split('|');//分账信息
                    // cumPercent and allocated turn each share into the difference of floored
                    // running totals. The shares therefore always add up to floor(total percent ×
                    // amount / 100), and rounding leftovers fall to later payees. For example,
                    // with A:50|B:50 and 3 fen, A gets floor(1.5) = 1 and B gets 3 - 1 = 2.
                    int cumPercent = 0;
                    int allocated = 0;
                    for (int i = 0; i < ledgerInfoArr.Length; i++)
                    {
                        // Each configured entry is "payee:percent". The percent is parsed as an
                        // int and the running total of percents is applied to the fen amount and
                        // rounded down, so with "A:70|B:30" and amount 1001 the result is
                        // "A:700|B:301". Shares are whole fen, and nothing
                        // checks that the percents add to 100. An entry without a colon or with a
                        // non-integer percent throws, and the catch below then drops the whole
                        // detail.
                        string[] tmpInfoArr = ledgerInfoArr[i].Split(':');
                        cumPercent += int.Parse(tmpInfoArr[1]);
                        int share = (int)Math.Floor(cumPercent * amount / 100) - allocated;
                        allocated += share;
                        // Only entries after the first get a leading bar, so the output has no
                        // separator at either end, as in A:1|B:2.
                        if (postLedgerData.Length == 0)
                            postLedgerData.Append(tmpInfoArr[0] + ":" + share);
                        else
                            postLedgerData.Append("|" + tmpInfoArr[0] + ":" + share);
                    }
                }
                ledgerDetail = postLedgerData.ToString();

                return ledgerDetail;
            }
            catch (Exception ex)
            {
                // The failure is logged and an empty string returned, so the calling request still
                // goes out, with an empty ledgerDetail and, for a refund, an empty LEDGERDETAIL in
                // the MAC.
                GlobalHelper._Global.WriterErrorLogToDataBase(GlobalHandler.HandlerCodeEnum.程序报错.ToString(), "翼支付分账明细错误:" + ex.ToString());
                return "";
            }
        }
    }
}
