/*
 * Wraps Alipay trade calls for cancelling, pre-creating and paying an order, for retrying a
 * cancel, and for polling a payment query. Pay, Prepay and Cancel each fill a request with a JSON
 * biz content string and run it through the shared static client, passing Config.APIName of the
 * branch number. CancelOrder takes the branch number from the first two characters of the sheet
 * number, calls Cancel and turns the response codes into a W82CancelResult. cancelOrderRetry and
 * LoopQuery block the calling thread, sleeping five seconds before each call, and LoopQuery ends
 * by sending a cancel unless the trade was paid.
 */
using System;
using System.Linq;
using System.Threading;
using System.Web;
using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Response;
using System.Security.Cryptography;
using Tiger.Alipay.Trade;
using LitJson;
using System.Text;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    internal partial class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// 撤消订单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static W82CancelResult CancelOrder(object sheetNo)
        { 
            AlipayTradeCancelResponse response = null;
            string code;
            W82CancelResult result = new W82CancelResult();
            W82CancelResult cancelResult = new W82CancelResult();
            try
            {
                // The sheet number doubles as the branch key: for sheet "0512345" the branch is
                // "05". A sheet number shorter than two characters makes Substring throw, which
                // the catch below turns into State 0.
                string branchNo = sheetNo.ToString().Substring(0, 2);

                // Builds {"out_trade_no":"0512345"} by plain concatenation, so the sheet number is
                // inserted without JSON escaping.
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"out_trade_no\":\"" + sheetNo + "\"");
                builder.Append("}");
                response = Cancel(builder.ToString(), branchNo);
                // A null response is the only case that gives State -1 and Code "-1".
                if (response == null)
                {
                    cancelResult = new W82CancelResult();
                    cancelResult.Code = "-1";
                    cancelResult.State = -1;
                    cancelResult.Desc = "支付宝无响应";
                    return cancelResult;
                }

                // A non-empty top-level Code decides the state by itself: "10000" gives 1, "10003"
                // gives 2 and any other value gives 4, with Msg as the description.
                if (!string.IsNullOrEmpty(response.Code))
                {
                    code = response.Code;
                    if (code == "10000")
                    {
                        result.State = 1;
                    }
                    else if (code == "10003")
                    {
                        result.State = 2;
                    }
                    else
                    {
                        result.State = 4;
                    }
                    result.Code = response.Code;
                    result.Desc = response.Msg;
                    result.TradeNO = response.TradeNo;
                    return result;
                }

                // Reached only when Code is null or empty, so the result carries State 0 and the
                // sub code instead.
                result.State = 0;
                result.Code = response.SubCode;
                result.Desc = string.Concat(
                    string.IsNullOrEmpty(response.SubCode) ? "" : response.SubCode,
                    string.IsNullOrEmpty(response.SubMsg) ? "" : response.SubMsg,
                    string.IsNullOrEmpty(response.Action) ? "" : response.Action);
                result.TradeNO = response.TradeNo;
                code = response.SubCode;
                // The switch sets Desc in every branch, so the concatenated text above is always
                // replaced. Known sub codes map in pairs to fixed messages, and any other sub code
                // gives "SubCode SubMsg Action" joined by spaces.
                switch (code)
                {
                    case "20001":
                    case "10000":
                        result.Desc = "商户签名错误";
                        break;
                    case "40001":
                    case "40002":
                        result.Desc = "无权限被访问";
                        break;
                    case "40004":
                    case "20000":
                        result.Desc = "没有满足条件的订单（撤单失败）";
                        break;
                    case "40008":
                    case "40006":
                        result.Desc = "账户状态错误";
                        break;
                    default:
                        result.Desc = string.Format("{0} {1} {2}",
                            string.IsNullOrEmpty(response.SubCode) ? "" : response.SubCode,
                            string.IsNullOrEmpty(response.SubMsg) ? "" : response.SubMsg,
                            string.IsNullOrEmpty(response.Action) ? "" : response.Action);
                        break;
                }
                return result;
            }
            catch (System.Exception e)
            {
                // Any exception from the parsing or the call lands here with State 0 and no Code.
                // Desc is replaced only when the exception text mentions NameResolutionFailure.
                cancelResult = new W82CancelResult();
                cancelResult.Desc = "支付宝未答复";
                cancelResult.State = 0;
                if (e.ToString().Contains("NameResolutionFailure"))
                {
                    cancelResult.Desc = GlobalHelper._Global.Localize(Resources.TigerResource.ID_NET_INTERNET_DISCONNECTED, $"ex={e.ToString()}{Resources.TigerResource.ID_NET_INTERNET_DISCONNECTED_SUFFIX}");
                }
                else
                {
                    GlobalHelper._Global.Localize(Resources.TigerResource.ID_NET_INTERNET_DISCONNECTED, $"ex={e.ToString() }");
                }
                return cancelResult;
            }
        }

        /// <summary>
        /// 提交预下单
        /// </summary>
        /// <param name="biz_content"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        private static AlipayTradePrecreateResponse Prepay(object biz_content, object branchNo)
        {
            try
            {
                AlipayTradePrecreateRequest request = new AlipayTradePrecreateRequest();

                request.SetBizContent(biz_content.ToString());

                // Exceptions from Execute reach the caller through the rethrow below, so callers
                // such as CancelOrder must catch them.
                AlipayTradePrecreateResponse response = client.Execute(request, null, Config.APIName(branchNo.ToString()));
                return response;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Same pattern as Prepay but for a direct payment request; the caller supplies the full
        /// biz content JSON.
        /// </summary>
        internal static AlipayTradePayResponse Pay(object biz_content, object branchNo)
        {
            try
            {
                AlipayTradePayRequest request = new AlipayTradePayRequest();

                request.SetBizContent(biz_content.ToString());

                AlipayTradePayResponse response = client.Execute(request, null, Config.APIName(branchNo.ToString()));
                return response;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Used by CancelOrder and LoopQuery; any exception is rethrown and CancelOrder turns it
        /// into a failed result.
        /// </summary>
        private static AlipayTradeCancelResponse Cancel(object biz_content, object branchNo)
        {
            try
            {
                AlipayTradeCancelRequest request = new AlipayTradeCancelRequest();

                request.SetBizContent(biz_content.ToString());

                AlipayTradeCancelResponse response = client.Execute(request, null, Config.APIName(branchNo.ToString()));
                return response;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Makes up to 10 cancel attempts and waits five seconds before each one, so the loop can
        /// block for about 50 seconds plus call time. It returns nothing, and the caller cannot
        /// tell whether the cancel succeeded.
        /// </summary>
        public static void cancelOrderRetry(Object o, object branchNo)
        {
            AlipayTradeCancelRequest request = null;
            AlipayTradeCancelResponse response = null;
            try
            {
                int times = 10;
                int attempt = 0;
                while (attempt < times)
                {
                    Thread.Sleep(5000);
                    request = new AlipayTradeCancelRequest();
                    request.SetBizContent(o.ToString());
                    response = client.Execute(request, null, Config.APIName(branchNo.ToString()));
                    if (response != null)
                    {
                        // Stops early when the trade is reported missing with RetryFlag "N", or
                        // when Code is "10000". Any other code, or a null response, uses up an
                        // attempt.
                        if (response.Code == "40004" && response.RetryFlag == "N")
                        {
                            break;
                        }
                        if (response.Code == "10000")
                        {
                            break;
                        }
                    }
                    attempt++;
                }
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Queries the trade up to six times with the same request, then may cancel it. It returns
        /// the last query response, and the Cancel result is not used.
        /// </summary>
        private static AlipayTradeQueryResponse LoopQuery(object biz_content, object branchNo)
        {
            AlipayTradeQueryResponse response = null;
            try
            {
                AlipayTradeQueryRequest request = new AlipayTradeQueryRequest();
                request.SetBizContent(biz_content.ToString());
                // With a five-second wait before each query, polling lasts at most about 30
                // seconds. A closed trade also ends the loop, as a success or a finished trade
                // does.
                const int Max_Query_Number = 6;
                for (int i = 1; i <= Max_Query_Number; i++)
                {
                    Thread.Sleep(5000);
                    // Unlike the other calls, this Execute passes no branch name, so branchNo is
                    // used only for the cancel.
                    response = client.Execute(request);
                    if (string.Compare(response.Code, "10000", false) == 0
                        && (response.TradeStatus == "TRADE_SUCCESS"
                            || response.TradeStatus == "TRADE_FINISHED"
                            || response.TradeStatus == "TRADE_CLOSED"))
                    {
                        break;
                    }
                }

                // The cancel is sent after polling unless the last query shows the trade paid or
                // finished, and it uses the order number taken from the last query response.
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append($"\"out_trade_no\":\"{response.OutTradeNo}\"");
                builder.Append("}");
                biz_content = builder.ToString();
                if (!(string.Compare(response.Code, "10000", false) == 0
                    && (response.TradeStatus == "TRADE_SUCCESS"
                        || response.TradeStatus == "TRADE_FINISHED")))
                {
                    Cancel(biz_content, branchNo);
                }

                return response;
            }
            catch (Exception x)
            {
                throw x;
            }
        }

    }
}
