/*
 * Queries the status of an Alipay refund and turns the gateway's answer into a W82QueryResult:
 * State 1 for success, 0 for an error or exception, 4 for an unclear code and -1 when no response
 * came back. Both public QueryReFundOrder overloads build a JSON biz_content from the order and
 * refund numbers. Each passes it with a branch key to QueryRefund, logs the raw response to the
 * pay log, then maps it. They differ only in how the JSON and the branch key are built.
 * QueryRefund and Refund each send one request through the shared client, passing the token that
 * Config returns for the branch.
 */
using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Tiger.Alipay.Trade;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{

    /// <summary>
    /// 支付宝刷卡下单支付
    /// </summary>
    partial class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// 支付宝退款订单查询
        /// </summary>
        /// <param name="alypayTradeNo">支付宝交易号</param>
        /// <param name="tigerPaySheetNo">我方支付单号</param>
        /// <param name="tigerRefundSheetNo">我方退款单号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82QueryResult QueryReFundOrder(object alypayTradeNo, object tigerPaySheetNo, object tigerRefundSheetNo)
        {
            W82QueryResult queryResult = new W82QueryResult();
            AlipayTradeFastpayRefundQueryResponse orderQueryResponse;
            string point_time = "";
            string tradeState;
            W82QueryResult model;
            try
            {
                // Collects the biz_content fields as JSON fragments, each ending in a comma, so
                // the trailing comma can be cut once before the braces are added.
                StringBuilder messageBulider = new StringBuilder();

                // The Alipay trade number wins when present; otherwise the pay sheet number is
                // used, so exactly one order key is always sent. A non-string argument makes the
                // cast throw, which the catch below turns into State 0.
                if (!string.IsNullOrEmpty((string)alypayTradeNo))
                {
                    messageBulider.Append("\"trade_no\":\"" + alypayTradeNo + "\",");
                }
                else
                {
                    messageBulider.Append("\"out_trade_no\":\"" + tigerPaySheetNo + "\",");
                }
                // The refund request number is optional; without it only the order key goes out.
                if (!string.IsNullOrEmpty((string)tigerRefundSheetNo))
                {
                    messageBulider.Append("\"out_request_no\":\"" + tigerRefundSheetNo + "\",");
                }
                //取单号的前两位作为门店编号
                if (!string.IsNullOrEmpty((string)tigerPaySheetNo) && ((string)tigerPaySheetNo).Length > 2)
                    point_time = ((string)tigerPaySheetNo).Substring(0, 2);
                else if (!string.IsNullOrEmpty((string)tigerRefundSheetNo) && ((string)tigerRefundSheetNo).Length > 2)
                    point_time = ((string)tigerRefundSheetNo).Substring(0, 2);
                // point_time takes the first two characters of the pay sheet number. It falls back
                // to the refund sheet number when the pay sheet number is missing or at most two
                // characters long, and stays empty otherwise. Example: trade "T123", pay sheet
                // "07P99" and refund "07R01" give {"trade_no":"T123","out_request_no":"07R01"}
                // after the last comma is removed, with branch "07".
                orderQueryResponse = QueryRefund("{" + messageBulider.ToString().Substring(0, messageBulider.Length - 1) + "}", point_time);
                // The raw response is logged before the null check, keyed by the pay and refund
                // sheet numbers, so every response that comes back leaves a trace whatever its
                // outcome.
                GlobalHelper._Global.WriterPayLogToDataBase($"finPaySheet_{tigerPaySheetNo}_finRefundSheet_{tigerRefundSheetNo}_", JsonTools.JavaObjectToJson(orderQueryResponse));
                if (orderQueryResponse != null)
                {
                    // An error code maps to State 0 with the gateway's sub-code and sub-message,
                    // which carry the detailed reason rather than the generic code.
                    if (CheckisError(orderQueryResponse.Code))
                    {
                        //交易出错
                        queryResult.State = 0;
                        queryResult.TradeNO = orderQueryResponse.TradeNo;
                        queryResult.Code = orderQueryResponse.SubCode;
                        queryResult.Desc = orderQueryResponse.SubMsg;
                    }
                    else
                    {
                        tradeState = orderQueryResponse.Code;
                        // Only code "10000" counts as success (State 1), and the gateway's code
                        // and message are copied through unchanged.
                        if (tradeState == "10000")
                        {
                            //交易成功
                            queryResult.State = 1;
                            queryResult.TradeNO = orderQueryResponse.TradeNo;
                            queryResult.Code = orderQueryResponse.Code;
                            queryResult.Desc = orderQueryResponse.Msg;
                        }
                        else
                        {
                            // Any other non-error code is treated as an unknown result, State 4.
                            // The description appends the refund request number and the message so
                            // staff can follow up.
                            queryResult.State = 4;
                            queryResult.Code = orderQueryResponse.Code;
                            queryResult.Desc = "支付结果未知，请稍后再查询或联系客户核实后再次尝试收款" + orderQueryResponse.OutRequestNo + orderQueryResponse.Msg;
                            queryResult.TradeNO = orderQueryResponse.TradeNo;
                        }
                    }
                }
                else
                {
                    // A null response is reported with the configuration error code and State -1,
                    // and is returned at once instead of through the final return.
                    W82QueryResult result = new W82QueryResult();
                    result.Code = Tiger.Global.E.AliPayConfigErr;
                    result.State = -1;
                    result.Desc = Tiger.Global.E.AliPayConfigErrDesc;
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed argument cast or one passed on by QueryRefund,
                // replaces the partly filled result with State 0 and the exception message.
                model = new W82QueryResult();
                model.Desc = "查询出错" + ex.Message;
                model.State = 0;
                queryResult = model;
                // When the exception text mentions a failed signature check, the description
                // becomes the value returned by the error log write; other exceptions are only
                // logged and keep the message text.
                if (ex.ToString().Contains("签名验证失败"))
                {
                    queryResult.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("aso_eventlog", "系统错误：" + ex.ToString() + "验证返回验签失败异常");
                }
                else
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("aso_eventlog", "系统错误：" + ex.ToString());
                }
            }
            return queryResult;
        }
        /// <summary>
        /// 支付宝退款订单查询
        /// </summary>
        /// <param name="branch_no">门店编号</param>
        /// <param name="sheet_no">我方的支付单号</param>
        /// <param name="trade_no">支付宝返回的交易号</param>
        /// <param name="re_sheet_no">我方退款单号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82QueryResult QueryReFundOrder(object branch_no, object sheet_no, object trade_no, object re_sheet_no)
        {
            W82QueryResult queryResult = new W82QueryResult();
            AlipayTradeFastpayRefundQueryResponse orderQueryResponse;
            string tradeState;
            W82QueryResult model;
            try
            {
                // Builds biz_content as a dictionary, so unlike the first overload both
                // out_trade_no and trade_no can be sent together. The serializer adds braces and
                // quoting, and when every argument is empty the object has no fields.
                Dictionary<string, string> bizContentDic = new Dictionary<string, string>();

                if (!string.IsNullOrEmpty((string)sheet_no))
                {
                    bizContentDic.Add("out_trade_no", (string)sheet_no);
                }
                if (!string.IsNullOrEmpty((string)trade_no))
                {
                    bizContentDic.Add("trade_no", (string)trade_no);
                }
                if (!string.IsNullOrEmpty((string)re_sheet_no))
                {
                    bizContentDic.Add("out_request_no", (string)re_sheet_no);
                }
                // branch_no goes straight through as the branch key instead of being cut from a
                // sheet number; QueryRefund casts it to string.
                orderQueryResponse = QueryRefund(Tiger.Global.JsonTools.JavaObjectToJson(bizContentDic), branch_no);
                GlobalHelper._Global.WriterPayLogToDataBase($"finPaySheet_{sheet_no}_finRefundSheet_{re_sheet_no}_", Tiger.Global.JsonTools.JavaObjectToJson(orderQueryResponse));
                // The mapping below to State 0, 1, 4 or -1 is the same as in the first overload,
                // so a change to one should be mirrored in the other.
                if (orderQueryResponse != null)
                {
                    if (CheckisError(orderQueryResponse.Code))
                    {
                        //交易出错
                        queryResult.State = 0;
                        queryResult.TradeNO = orderQueryResponse.TradeNo;
                        queryResult.Code = orderQueryResponse.SubCode;
                        queryResult.Desc = orderQueryResponse.SubMsg;
                    }
                    else
                    {
                        tradeState = orderQueryResponse.Code;
                        if (tradeState == "10000")
                        {
                            //交易成功
                            queryResult.State = 1;
                            queryResult.TradeNO = orderQueryResponse.TradeNo;
                            queryResult.Code = orderQueryResponse.Code;
                            queryResult.Desc = orderQueryResponse.Msg;
                        }
                        else
                        {
                            queryResult.State = 4;
                            queryResult.Code = orderQueryResponse.Code;
                            queryResult.Desc = "支付结果未知，请稍后再查询或联系客户核实后再次尝试收款" + orderQueryResponse.OutRequestNo + orderQueryResponse.Msg;
                            queryResult.TradeNO = orderQueryResponse.TradeNo;
                        }
                    }
                }
                else
                {
                    W82QueryResult result = new W82QueryResult();
                    result.Code = Tiger.Global.E.AliPayConfigErr;
                    result.State = -1;
                    result.Desc = Tiger.Global.E.AliPayConfigErrDesc;
                    return result;
                }
            }
            catch (Exception ex)
            {
                // A failed cast of any argument, or an exception passed on by QueryRefund, lands
                // here and yields State 0 with the message.
                model = new W82QueryResult();
                model.Desc = "查询出错" + ex.Message;
                model.State = 0;
                queryResult = model;
                if (ex.ToString().Contains("签名验证失败"))
                {
                    queryResult.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("aso_eventlog", "系统错误：" + ex.ToString() + "验证返回验签失败异常");
                }
                else
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("aso_eventlog", "系统错误：" + ex.ToString());
                }
            }
            return queryResult;
        }


        /// <summary>
        /// 支付宝退款接口
        /// </summary>
        /// <param name="biz_content"></param>
        /// <param name="branchNo">门店编号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AlipayTradeRefundResponse Refund(object biz_content, object branchNo)
        {
            try
            {
                // Sends one trade refund request, using the given JSON as biz_content, the shared
                // client and the branch token; it makes no checks of its own.
                AlipayTradeRefundRequest request = new AlipayTradeRefundRequest();
                request.BizContent = (string)biz_content;
                AlipayTradeRefundResponse response = client.Execute(request, null, Config.GetAlipayToken((string)branchNo).Token);
                return response;
            }
            catch (Exception ex1)
            {
                // Failures are not handled here; the caller receives the exception.
                throw ex1;
            }
        }

        /// <summary>
        /// 支付宝退款查询接口
        /// </summary>
        /// <param name="biz_content"></param>
        /// <param name="branchNo">门店编号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AlipayTradeFastpayRefundQueryResponse QueryRefund(object biz_content, object branchNo)
        {
            try
            {
                // Has the same shape as Refund but targets the refund query. The caller's JSON
                // becomes biz_content and the branch selects the token through
                // Config.GetAlipayToken.
                AlipayTradeFastpayRefundQueryRequest request = new AlipayTradeFastpayRefundQueryRequest();
                request.BizContent = (string)biz_content;
                AlipayTradeFastpayRefundQueryResponse response = client.Execute(request, null, Config.GetAlipayToken((string)branchNo).Token);
                return response;
            }
            catch (Exception ex1)
            {
                // The exception reaches the caller, which is why both QueryReFundOrder overloads
                // wrap this call in try/catch.
                throw ex1;
            }
        }

    }
}
