/*
 * Sends a refund for one sheet and converts the reply into a W82RefundResult. ReFundOrder builds a
 * text of key="value" pairs from the sheet number, optional trade number and amount, and passes it
 * to TradeRefund together with a two-character code taken from the sheet number. It then sets
 * State from the response: -1 when there is no response, 1, 2 or 4 when Code is non-empty, and 0
 * when Code is empty or an exception was caught. GetBuyerLogonId builds the buyer field for every
 * branch that has a response.
 */
using System;
using Tiger.Alipay.Trade;
using Aop.Api.Request;
using Aop.Api.Response;
using Tiger.Global;
using Aop.Api;
using System.Text;
using AopMsg;
using Tiger.Alipay;

namespace Tiger.MiddleWare.Service.BLL.Alipay {
    internal partial class SubmitOrderAndPayHelper {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RefundResult ReFundOrder(object tradeNo, object sheetNo, decimal amount) {

            // The whole body sits inside the try, so any exception here, including one from
            // TradeRefund, is returned as a State 0 result rather than thrown.
            try {
                // A null argument gives a null string here. A null or empty trade number only
                // drops billId from the request.
                string number = tradeNo?.ToString();
                string sheet = sheetNo?.ToString();
                AlipayTradeRefundResponse response = null;
                // The code stays "00" unless the sheet number is longer than two characters. For
                // example, "AB1234" gives "AB", while "AB", "" or null keeps "00".
                var code = "00";
                if (!string.IsNullOrEmpty(sheet) && sheet.Length > 2) {
                    code = sheet.Substring(0, 2);
                }
                // amount is formatted with the invariant culture, so the decimal separator is
                // always a point, e.g. "12.50".
                string amt = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The request is space-separated key="value" pairs, e.g. sheetNo="AB1234"
                // billId="T1" refundMoney="12.50". Without a trade number it is sheetNo="AB1234"
                // refundMoney="12.50".
                StringBuilder sb = new StringBuilder();
                sb.Append($"sheetNo=\"{sheet}\" ");
                if (!string.IsNullOrEmpty(number)) {
                    sb.Append($"billId=\"{number}\" ");
                }
                sb.Append($"refundMoney=\"{amt}\"");
                response = TradeRefund(sb.ToString(), code);
                // The raw body is logged before the null check, and the ?. keeps a null response
                // from throwing here.
                GlobalHelper._Global.WriteLog($"退款单号:{sheetNo} 返回:", response?.Body);
                // A missing response is the only case that gives State -1 and Code "-1".
                if (response == null) {
                    var emptyResult = new W82RefundResult();
                    emptyResult.Code = "-1";
                    emptyResult.State = -1;
                    emptyResult.Desc = "退款无返回结果";
                    return emptyResult;
                }
                var resultMsg = new W82RefundResult(); ;
                // A non-empty Code picks the state: 1 for the success constant, 2 for
                // NO_TRADEPAYMENT and 4 for any other code. Each branch copies TradeNo, Code, Msg
                // and the buyer field.
                if (!string.IsNullOrEmpty(response.Code)) {
                    string nnumber = response.Code;
                    switch (nnumber) {
                        case Sdk.CODE_SUCCCESS: {
                                resultMsg.State = 1;
                                resultMsg.TradeNO = response.TradeNo;
                                resultMsg.Code = response.Code;
                                resultMsg.Desc = response.Msg;
                                resultMsg.BuyerLogonID = GetBuyerLogonId(response);
                            }
                            break;
                        case Sdk.NO_TRADEPAYMENT: {
                                resultMsg.State = 2;
                                resultMsg.TradeNO = response.TradeNo;
                                resultMsg.Desc = response.Msg;
                                resultMsg.Code = response.Code;
                                resultMsg.BuyerLogonID = GetBuyerLogonId(response);
                            }
                            break;
                        default: {
                                resultMsg.State = 4;
                                resultMsg.Code = response.Code;
                                resultMsg.Desc = response.Msg;
                                resultMsg.TradeNO = response.TradeNo;
                                resultMsg.BuyerLogonID = GetBuyerLogonId(response);
                            }
                            break;
                    }
                }
                else {
                    // When Code is empty, the result takes SubCode and SubMsg, and State 0 marks
                    // the refund as not done. The switch below replaces Desc for each listed pair
                    // of sub-codes.
                    resultMsg.State = 0;
                    resultMsg.TradeNO = response.TradeNo;
                    resultMsg.Code = response.SubCode;
                    resultMsg.Desc = response.SubMsg;
                    resultMsg.BuyerLogonID = GetBuyerLogonId(response);
                    switch (response.SubCode) {
                        case "SUB_CODE_1A":
                        case "SUB_CODE_1B":
                            resultMsg.Desc = "REFUND_ERROR_1";
                            break;
                        case "SUB_CODE_2A":
                        case "SUB_CODE_2B":
                            resultMsg.Desc = "REFUND_ERROR_2";
                            break;
                        case "SUB_CODE_3A":
                        case "SUB_CODE_3B":
                            resultMsg.Desc = "REFUND_ERROR_3";
                            break;
                        case "SUB_CODE_4A":
                        case "SUB_CODE_4B":
                            resultMsg.Desc = "REFUND_ERROR_4";
                            break;
                        case "SUB_CODE_5A":
                        case "SUB_CODE_5B":
                            resultMsg.Desc = "REFUND_ERROR_5";
                            break;
                        case "SUB_CODE_6A":
                        case "SUB_CODE_6B":
                            resultMsg.Desc = "REFUND_ERROR_6";
                            break;
                        case "SUB_CODE_7A":
                        case "SUB_CODE_7B":
                            resultMsg.Desc = "REFUND_ERROR_7";
                            break;
                        case "SUB_CODE_8A":
                        case "SUB_CODE_8B":
                            resultMsg.Desc = "REFUND_ERROR_8";
                            break;
                        case "SUB_CODE_9A":
                        case "SUB_CODE_9B":
                            resultMsg.Desc = "REFUND_ERROR_9";
                            break;
                        case "SUB_CODE_10A":
                        case "SUB_CODE_10B":
                            resultMsg.Desc = "REFUND_ERROR_10";
                            break;
                        default:
                            // Any unlisted sub-code gets a failure text joining SubCode, SubMsg
                            // and OutTradeNo, with an empty string for each missing part.
                            resultMsg.Desc = $"退款失败: {(string.IsNullOrEmpty(response.SubCode) ? "" : response.SubCode)}  {(string.IsNullOrEmpty(response.SubMsg) ? "" : response.SubMsg)}  {(string.IsNullOrEmpty(response.OutTradeNo) ? "" : response.OutTradeNo)}";
                            break;
                    }
                }
                return resultMsg;
            }
            catch (Exception ex) {
                // Exceptions give State 0 with the exception message as Desc, and no Code or
                // TradeNO.
                W82RefundResult result = new W82RefundResult();
                result.Desc = $"网络失败:{ex.Message}";
                result.State = 0;
                // Only when the full exception text contains this marker is Desc replaced by the
                // ConvertString output under the "AlipayRefund" key. Otherwise ConvertString is
                // still called, but Desc keeps the message set above.
                if (ex.ToString().Contains("网关返回了错误")) {
                    result.Desc = GlobalHelper._Global.ConvertString("AlipayRefund", $"退款异常：{ex.ToString()}，具体信息以订单支付状态为准!");
                }
                else {
                    GlobalHelper._Global.ConvertString("AlipayRefund", $"退款异常：{ex.ToString()}");
                }
                return result;
            }
        }

        /// <summary>
        /// The result is BuyerLogonId, then "/", then BuyerUserId or an empty string. A null
        /// BuyerLogonId concatenates as empty, so the result can start with "/".
        /// </summary>
        private static string GetBuyerLogonId(AlipayTradeRefundResponse response) {
            string buyer = response.BuyerLogonId + "/" + (string.IsNullOrEmpty(response.BuyerUserId) ? "" : response.BuyerUserId);
            // The result is cut to 40 characters. For example, a 30-character logon id, "/" and a
            // 16-character user id make 47 characters, of which the first 40 are kept and part of
            // the user id is lost.
            if (buyer.Length > 40) {
                buyer = buyer.Substring(0, 40);
            }
            return buyer;
        }
    }
}
