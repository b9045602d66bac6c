/*
 * Refunds an Alipay payment and turns the gateway response into a W82RefundResult whose State and
 * Desc tell the caller the outcome. The method checks that at least one trade identifier is
 * present, builds a text description of the refund, picks an app id from a sheet-number prefix,
 * and sends the request through ALiPayHelper. It logs the raw response body, then maps Code or
 * SubCode to State and Desc. Exceptions raised inside the try block are caught and returned as a
 * State 0 result instead of being rethrown.
 */
using System;

using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Tiger.Alipay.Trade;
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Tiger.Global.T4;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    partial class SubmitOrderAndPayHelper
   { 

            /// <summary>
        /// 退款Order
        /// </summary>
        /// <param name="alypayTradeNo">支付宝交易号</param>
        /// <param name="ixdenexPaySheetNo">Tiger交易号</param>
        /// <param name="ixdenexRefundSheetNo">Tiger退款单号</param>
        /// <param name="amount">退款金额</param>
        /// <returns>退款结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82RefundResult ReFundOrder(object alypayTradeNo, object ixdenexPaySheetNo, object ixdenexRefundSheetNo, decimal amount)
        {
            W82RefundResult refundResult = new W82RefundResult();

            StringBuilder sb;
            string strAppId;
            AlipayTradeRefundResponse response = null;
            string strCode = "";
            W82RefundResult refundResultError;
            try
            {
                // Rejects the call only when both identifiers are missing. Either the Alipay trade
                // number or the pay sheet number is enough to go on.
                if (!ObjectUtil.HasObjectValue(alypayTradeNo) && !ObjectUtil.HasObjectValue(ixdenexPaySheetNo))
                {
                    refundResult.State = 0;
                    refundResult.Code = "";
                    refundResult.Desc = "退款参数异常";
                    refundResult.TradeNO = (string)alypayTradeNo;
                    refundResult.BuyerLogonID = "";
                    return refundResult;
                }

                sb = new StringBuilder();
                sb.Append(" ReFund : ");
                // The Alipay trade number takes precedence in the description. The pay sheet
                // number is written only when the trade number is absent.
                if (!ObjectUtil.HasObjectValue(alypayTradeNo))
                {
                    sb.Append(" TigerPaySheetNo : " + ixdenexPaySheetNo + " ");
                }
                else
                {
                    sb.Append("   AlipayTradeNo : " + alypayTradeNo + " ");
                }
                sb.Append(" TigerRefundSheetNo : " + ixdenexRefundSheetNo.ToString() + " ");
                // Invariant culture keeps the decimal separator a dot on any server locale, so
                // 12.5 is written as "12.5".
                sb.Append(" Amount : " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ");

                // The app id defaults to the current one. It is replaced by the first two
                // characters of the pay sheet number, or failing that the refund sheet number, but
                // only when that number is longer than two characters. For example, pay sheet
                // "A1000123" gives "A1", while a sheet of exactly "AB" keeps the default.
                strAppId = ALiPayHelper.strAlipayCurrentAppID;
                if (ObjectUtil.HasObjectValue(ixdenexPaySheetNo) && ixdenexPaySheetNo.ToString().Length > 2)
                {
                    strAppId = ixdenexPaySheetNo.ToString().Substring(0, 2);
                }
                else if (ObjectUtil.HasObjectValue(ixdenexRefundSheetNo) && ixdenexRefundSheetNo.ToString().Length > 2)
                {
                    strAppId = ixdenexRefundSheetNo.ToString().Substring(0, 2);
                }

                // The built description text and the chosen app id are passed to the helper, and
                // its untyped result is cast to the refund response type.
                response = ((AlipayTradeRefundResponse)ALiPayHelper.AlipayRefundRequest(sb.ToString(), strAppId));

                // The log is written before the null check, so an empty string stands in for the
                // body when no response came back.
                GlobalHelper._Global.WriteLog(" ReFund PaySheetNo : " + ixdenexPaySheetNo + " " + " RefundSheetNo : " + ixdenexRefundSheetNo + " ", response == null ? "" : response.Body);

                // State -1 marks an interrupted request whose outcome is unknown, which is why the
                // message asks the caller to query the refund status.
                if (response == null)
                {
                    refundResultError = new W82RefundResult();
                    refundResultError.Code = "REQUEST_ERROR";
                    refundResultError.State = -1;
                    refundResultError.Desc = "发起退款请求中断，请查询退款状态";
                    return refundResultError;
                }

                refundResult.TradeNO = response.TradeNo;
                // Joins the buyer user id and open id with a comma, leaving a trailing comma when
                // the open id is missing. The next step cuts the result to its first 40
                // characters.
                refundResult.BuyerLogonID = response.BuyerUserId + "," + ((!ObjectUtil.HasObjectValue(response.BuyerOpenId)) ? "" : response.BuyerOpenId);
                if (refundResult.BuyerLogonID.Length > 40)
                {
                    refundResult.BuyerLogonID = refundResult.BuyerLogonID.Substring(0, 40);
                }

                // Any non-empty Code ends the method here. "SUCCESS_CODE" gives State 1, "40004"
                // gives 2, and any other code gives 4. The SubCode mapping below runs only when
                // Code is null or empty.
                if (!string.IsNullOrEmpty(response.Code))
                {
                    strCode = response.Code;
                    if (strCode.Equals("SUCCESS_CODE"))
                    {
                        refundResult.State = 1;
                    }
                    else if (strCode.Equals("40004"))
                    {
                        refundResult.State = 2;
                    }
                    else
                    {
                        refundResult.State = 4;
                    }
                    refundResult.Code = response.Code;
                    refundResult.Desc = response.Msg;
                    return refundResult;
                }

                // State 0 with the gateway's SubCode and SubMsg; the switch below may replace Desc
                // with a fixed message.
                refundResult.State = 0;
                refundResult.Code = response.SubCode;
                refundResult.Desc = response.SubMsg;

                strCode = response.SubCode;
                // Each pair of sub codes shares one message. Unlisted codes fall to the default,
                // which concatenates SubCode, SubMsg and BuyerLogonId, treating missing parts as
                // empty strings.
                switch (strCode)
                {
                    case "SUB_CODE_01":
                    case "SUB_CODE_02":
                        refundResult.Desc = "对不起！退款请求过多，请稍后再试!";
                        break;
                    case "SUB_CODE_03":
                    case "SUB_CODE_04":
                        refundResult.Desc = "退款失败，错误类型A";
                        break;
                    case "SUB_CODE_05":
                    case "SUB_CODE_06":
                        refundResult.Desc = "退款失败，错误类型B";
                        break;
                    case "SUB_CODE_07":
                    case "SUB_CODE_08":
                        refundResult.Desc = "退款失败，错误类型C";
                        break;
                    case "SUB_CODE_09":
                    case "SUB_CODE_10":
                        refundResult.Desc = "退款失败，错误类型D";
                        break;
                    case "SUB_CODE_11":
                    case "SUB_CODE_12":
                        refundResult.Desc = "退款失败，错误类型E";
                        break;
                    case "SUB_CODE_13":
                    case "SUB_CODE_14":
                        refundResult.Desc = "退款失败，错误类型F";
                        break;
                    case "SUB_CODE_15":
                    case "SUB_CODE_16":
                        refundResult.Desc = "缺少缺少退款原因参数:退款原因";
                        break;
                    case "SUB_CODE_17":
                    case "SUB_CODE_18":
                        refundResult.Desc = "服务不可用，检查burl参数是否异常";
                        break;
                    case "SUB_CODE_19":
                    case "SUB_CODE_20":
                        refundResult.Desc = "请确认退款金额是否与支付时金额相同，退款金额不能大于付款金额";
                        break;
                    default:
                        refundResult.Desc = " ReFund Fail Because  " + ((!ObjectUtil.HasObjectValue(response.SubCode)) ? "" : response.SubCode) + ((!ObjectUtil.HasObjectValue(response.SubMsg)) ? "" : response.SubMsg) + ((!ObjectUtil.HasObjectValue(response.BuyerLogonId)) ? "" : response.BuyerLogonId);
                        break;
                }
            }           
            catch (Exception error)
            {              
                // Replaces the whole result, so TradeNO and BuyerLogonID set earlier are
                // discarded.
                var errorInfo = new W82RefundResult();
                errorInfo.Desc = "内部系统异常：" + error.ToString();
                errorInfo.State = 0;
                refundResult = errorInfo;

                // The buyer error is detected by searching the exception's full text, not by its
                // type.
                if (error.ToString().Contains("ALIPAY_BUYER_USER_ERROR"))
                {
                    refundResult.Desc = GlobalHelper._Global.GetWord("15", "服务端退款异常 ：" + error.ToString() + "付款方信息异常");                  
                }
                else
                {
                   // The GetWord return value is not assigned here, so Desc keeps the
                   // internal-error text set above.
                   GlobalHelper._Global.GetWord("15", "服务端退款异常 ：" + error.ToString());
                }                             
            }
            // Reached after the SubCode switch or after the catch block; every earlier outcome has
            // already returned.
            return refundResult;
        }
   }      
}
