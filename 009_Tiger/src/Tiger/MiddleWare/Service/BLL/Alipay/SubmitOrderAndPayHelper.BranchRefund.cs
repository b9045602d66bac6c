/*
 * Sends a refund request for one order to Alipay and turns the reply into a W82RefundResult.
 * ReFundOrder puts whichever identifiers are non-empty, plus the amount, into a JSON dictionary.
 * It hands that JSON and branch_no to Refund and logs the serialized reply. A reply with a SubCode
 * gets a State of 1, 2 or 4 and the raw body as Desc; otherwise State is 0 and Desc comes from a
 * table keyed by the reply Code. Exceptions are caught and also give State 0 with an error text.
 */
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Tiger.Alipay.Trade;
using Tiger.Global;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    internal partial class SubmitOrderAndPayHelper
    {

        /// <summary>
        /// 订单退款
        /// </summary>
        /// <param name="branch_no"></param>
        /// <param name="sheet_no"></param>
        /// <param name="trade_no"></param>
        /// <param name="re_sheet_no"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RefundResult ReFundOrder(object branch_no, object sheet_no, object trade_no, object re_sheet_no, decimal amount)
        {
            W82RefundResult result = new W82RefundResult();
            try
            {
                // Keys whose source value is null or empty are left out, so Refund only gets the
                // identifiers the caller supplied; the amount key is always added.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // The cast needs a string or null; any other type throws InvalidCastException,
                // which lands in the catch block below.
                if (!string.IsNullOrEmpty((string)sheet_no))
                {
                    dict.Add("out_trade_no", (string)sheet_no);
                }
                if (!string.IsNullOrEmpty((string)trade_no))
                {
                    dict.Add("trade_no", (string)trade_no);
                }
                if (!string.IsNullOrEmpty((string)re_sheet_no))
                {
                    dict.Add("out_request_no", (string)re_sheet_no);
                }
                // amount is formatted with the invariant culture, so the decimal separator is
                // always a point, e.g. "12.50".
                dict.Add("refund_amount", amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The reply is logged before the null check, so a null reply is logged too.
                AlipayTradeRefundResponse response = Refund(JsonConvert.SerializeObject(dict), branch_no);
                GlobalHelper._Global.WriteLog("退款单号[" + sheet_no + "]返回结果", JsonConvert.SerializeObject(response));

                // A null reply returns a separate result with Code "-1" and State -1, the only
                // path that sets a negative State.
                if (response == null)
                {
                    W82RefundResult empty = new W82RefundResult();
                    empty.Code = "-1";
                    empty.State = -1;
                    empty.Desc = "支付宝退款没有返回结果";
                    return empty;
                }

                // A non-empty SubCode takes priority over Code: the Code table below is never
                // reached on this path, and Desc keeps the raw response body.
                if (!string.IsNullOrEmpty(response.SubCode))
                {
                    switch (response.SubCode)
                    {
                        case "ACQ.TRADE_HAS_SUCCESS":
                            result.State = 1;
                            break;
                        case "ACQ.SYSTEM_ERROR":
                            result.State = 2;
                            break;
                        default:
                            result.State = 4;
                            break;
                    }
                    result.TradeNO = response.TradeNo;
                    result.Code = response.SubCode;
                    result.Desc = response.Body;
                    // Joins logon id and user id with a slash, putting the fixed placeholder in
                    // place of a null or empty user id; e.g. "abc" and "" give "abc/未知".
                    result.BuyerLogonID = response.BuyerLogonId + "/" + (string.IsNullOrEmpty(response.BuyerUserId) ? "未知" : response.BuyerUserId);
                    // Keeps the combined field to at most 40 characters; a 30-character logon id
                    // plus "/" plus a 16-digit user id (47 characters) is cut to its first 40.
                    if (result.BuyerLogonID.Length > 40)
                    {
                        result.BuyerLogonID = result.BuyerLogonID.Substring(0, 40);
                    }
                    return result;
                }

                // Without a SubCode, State is 0 whatever the Code is; only Desc varies with Code.
                result.State = 0;
                result.TradeNO = response.TradeNo;
                result.Code = response.Code;
                result.Desc = response.Msg;
                result.BuyerLogonID = response.BuyerLogonId + "/" + (string.IsNullOrEmpty(response.BuyerUserId) ? "未知" : response.BuyerUserId);
                if (result.BuyerLogonID.Length > 40)
                {
                    result.BuyerLogonID = result.BuyerLogonID.Substring(0, 40);
                }

                // Each pair of codes maps to one fixed description that overwrites the
                // response.Msg set just above; unknown codes fall to the default.
                switch (response.Code)
                {
                    case "20000":
                    case "20002":
                        result.Desc = "服务暂不可用，退款结果未知";
                        break;
                    case "20001":
                    case "41002":
                        result.Desc = "授权权限不足，退款无法继续处理";
                        break;
                    case "40001":
                    case "41005":
                        result.Desc = "缺少必选参数，退款无法继续处理";
                        break;
                    case "40002":
                    case "40002002":
                        result.Desc = "交易已经退款或交易单号错误，退款无法继续处理";
                        break;
                    case "40004":
                    case "40002048":
                        result.Desc = "交易不存在";
                        break;
                    case "40006":
                    case "40002051":
                        result.Desc = "退款拒绝 退款请求被拒绝";
                        break;
                    case "aop.ParameterError":
                    case "40002054":
                        result.Desc = "非部分退款订单 退款金额与原交易金额不符合要求";
                        break;
                    case "aop.IllegalRequestError":
                    case "40002058":
                        result.Desc = "退款找不到原订单";
                        break;
                    case "40002063":
                    case "40003":
                        result.Desc = "自动退款金额大于该笔交易可退金额 退款金额大于交易金额";
                        break;
                    case "10000":
                    case "10003":
                        result.Desc = "常规退款操作已经受理";
                        break;
                    default:
                        // Null or empty Code, Msg and SubMsg become empty strings, so all three
                        // slots of the format are always filled.
                        result.Desc = string.Format(">退款结果：{0}>退款操作：{1}>情况描述：{2}", string.IsNullOrEmpty(response.Code) ? "" : response.Code, string.IsNullOrEmpty(response.Msg) ? "" : response.Msg, string.IsNullOrEmpty(response.SubMsg) ? "" : response.SubMsg);
                        break;
                }
            }
            catch (Exception exception)
            {
                // Any exception, including one from Refund or from logging, discards partial state
                // and returns a fresh result with State 0 and the exception message.
                result = new W82RefundResult();
                result.Desc = "支付宝退款操作发生异常错误：" + exception.Message;
                result.State = 0;
                // When the full exception text contains this marker, Desc is replaced by whatever
                // WriteErrorLog returns; otherwise the error is only logged and Desc keeps the
                // message.
                if (exception.ToString().Contains("访问因无效的"))
                {
                    result.Desc = GlobalHelper._Global.WriteErrorLog("支付宝退款", "系统权限配置发生错误【" + exception.ToString() + "】");
                }
                else
                {
                    GlobalHelper._Global.WriteErrorLog("支付宝退款", "系统权限配置发生错误【" + exception.ToString());
                }
            }
            return result;
        }
    }
}
