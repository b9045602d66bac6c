/*
 * Wraps the Alipay Aop SDK client for an in-store payment flow: submitting a barcode payment,
 * cancelling, querying a trade, refunding, querying a refund and starting a smile-pay
 * initialization. Each public method builds a JSON biz content string from fragments looked up
 * with JsonTools.GetEnum. It sends that string through one of the private request wrappers and
 * turns the SDK response into a W82 result object whose State tells the caller the outcome. All
 * requests share one static IAopClient built in the static constructor, and most wrappers pass
 * AutoPayConfig._Token as the third Execute argument when it is non-empty. The public methods that
 * return W82 results catch exceptions, write them to the database error log and return State -1.
 * For other outcomes they return 0 for codes matched by CheckisError, and 1, 2 or 4 for the 10000
 * key, the 10003 key or any other code.
 */
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using System;
using System.Web;
using System.Text;
using Newtonsoft.Json;
using Tiger.Global;
using System.Security.Cryptography;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    /// <summary>
    /// Every member is static; the only state kept in the class is the three readonly fields set
    /// once by the static constructor, while AutoPayConfig values are read again on each call.
    /// </summary>
    internal class AutoPaySubmitOrderAndPayHelper
    {
        /// <summary>
        /// The single SDK client behind every request; it stays null when construction fails, and
        /// only TigerAppSubmitOrderAndPay checks isRun before using it.
        /// </summary>
        static readonly IAopClient client;
        /// <summary>
        /// True only when the client was built and configured without an exception;
        /// TigerAppSubmitOrderAndPay sends nothing while it is false.
        /// </summary>
        static readonly bool isRun;
        /// <summary>
        /// Holds the value returned by WriterErrorLogToDataBase when client construction fails,
        /// otherwise an empty string; it is declared as object but read back with a string cast in
        /// TigerAppSubmitOrderAndPay, so it has to keep holding a string.
        /// </summary>
        static readonly object isRunErrMessage;

        /// <summary>
        /// Runs once, before the first access to any static member, so a construction failure is
        /// kept for the life of the application domain and no later call tries again.
        /// </summary>
        static AutoPaySubmitOrderAndPayHelper()
        {
            // Set before the try so the message is an empty string rather than null when
            // construction succeeds.
            isRunErrMessage = "";
            try
            {
                // Builds the client from the server URL, app id, version, sign type and charset in
                // AutoPayConfig, and from the private and public keys in the global pay config;
                // the fourth argument is a configured value looked up by key. The timeout set
                // right after is 30 * 1000 = 30000 milliseconds, so each request waits at most 30
                // seconds.
                client = new DefaultAopClient(
                   AutoPayConfig._ServerUrl,
                   AutoPayConfig._AppId,
                   Tiger.NewHandler.GlobalHandler.GetPayConfig().alipay_face_private_key,
                   JsonTools.GetEnum("alipay_aop_ali-pay-config_rsa-private-key-pkcs8-encode"),
                   AutoPayConfig._Version,
                   AutoPayConfig._Sign_type,
                   Tiger.NewHandler.GlobalHandler.GetPayConfig().alipay_face_public_key,
                   AutoPayConfig._Charset);
                (client as DefaultAopClient).SetTimeout(30 * 1000);
                // Reached only after both the constructor and SetTimeout succeed, so an exception
                // from either leaves isRun false.
                isRun = true;
            }
            catch (Exception e)
            {
                // Any exception in the try, including one thrown while reading the pay config, is
                // logged, and the log call's result becomes the Desc that
                // TigerAppSubmitOrderAndPay returns while isRun is false.
                isRunErrMessage = GlobalHelper._Global.WriterErrorLogToDataBase("支付实例创建失败", JsonTools.GetEnum("alipay_aop_ali-pay-config_client-init-error") + e.ToString());
                isRun = false;
            }
        }

        /// <summary>
        /// 阿里服务
        /// </summary>
        public static W82CancelResult CancelOrder(object sheetNo)
        {
            // Cancels the trade named by sheetNo. A null response or any exception gives State -1,
            // a code matched by CheckisError gives 0, and codes matching the 10000 key, the 10003
            // key or anything else give 1, 2 or 4. w28cr is filled in place, so every path that
            // reaches the final return carries this one object.
            W82CancelResult w28cr = new W82CancelResult();

            try
            {
                // The biz content is the configured opening fragment, the raw sheetNo and the
                // configured closing fragment; sheetNo is inserted as-is, without the Trim that
                // QueryOrder applies.
                StringBuilder biz_content = new StringBuilder();
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format") + sheetNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));
                AlipayTradeCancelResponse response = Cancel(biz_content.ToString());
                // A null response gets a fresh result with the configured null code and message,
                // leaving w28cr untouched.
                if (response == null)
                {
                    W82CancelResult f28cr = new W82CancelResult();
                    f28cr.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    f28cr.State = -1;
                    f28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return f28cr;
                }
                // On an error code the service's SubCode and SubMsg are reported instead of Code
                // and Msg. SubMsg is then replaced by one of four configured descriptions, chosen
                // by pairs of sub codes.
                if (CheckisError(response.Code))
                {
                    w28cr.State = 0;
                    w28cr.Code = response.SubCode;
                    w28cr.Desc = response.SubMsg;
                    w28cr.TradeNO = response.TradeNo;
                    // Each branch accepts two configured sub codes; a sub code matching none of
                    // the eight gets the generic unknown text without the sub code appended,
                    // unlike the refund methods.
                    string subCode = response.SubCode;
                    if (subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_02") || subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_01"))
                    {
                        w28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_cancel-desc_1");
                    }
                    else if (subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_04") || subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_03"))
                    {
                        w28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_cancel-desc_2");
                    }
                    else if (subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_05") || subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_06"))
                    {
                        w28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_cancel-desc_3");
                    }
                    else if (subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_08") || subCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_07"))
                    {
                        w28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_cancel-desc_4");
                    }
                    else
                    {
                        w28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_unknown-sub-code");
                    }
                    return w28cr;
                }
                // Reached only for codes CheckisError did not match; Code, Msg and TradeNO are
                // copied through unchanged in all three cases, and only State differs.
                string coude = response.Code;
                if (coude == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    w28cr.State = 1;
                }
                else if (coude == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10003"))
                {
                    w28cr.State = 2;
                }
                else
                {
                    w28cr.State = 4;
                }
                w28cr.Code = response.Code;
                w28cr.Desc = response.Msg;
                w28cr.TradeNO = response.TradeNo;
            }
            catch (Exception ex)
            {
                // The partly filled w28cr is dropped and replaced by a result carrying only State
                // -1 and a configured description, so Code and TradeNO stay unset.
                W82CancelResult f28cr = new W82CancelResult();

                f28cr.State = -1;
                f28cr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_order-state_exception");

                w28cr = f28cr;
                // When the exception text contains the configured token-state marker and a token
                // is configured, an extra row with the alert suffix is logged first, so this case
                // writes two rows and any other exception writes one.
                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));

                }
                // The general row is written for every exception, after the optional alert row.
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str") + ex.ToString());


            }
            return w28cr;
        }

        #region 阿里系统平台原始方法

        /// <summary>
        /// Sends a precreate request with the given biz content, which is cast and so must be a
        /// string, using the token overload when AutoPayConfig._Token is non-empty; with no try
        /// block, SDK exceptions reach the caller unchanged.
        /// </summary>
        private static AlipayTradePrecreateResponse Prepay(object biz_content)
        {
            AlipayTradePrecreateRequest request;
            AlipayTradePrecreateResponse response;

            // A new request object is built per call; the client is the only piece shared between
            // calls.
            request = new AlipayTradePrecreateRequest();
            request.BizContent = (string)biz_content;

            // Same token switch as the other wrappers: a null or empty token uses the plain
            // Execute, otherwise the token goes in as the third argument with null as the second.
            if (string.IsNullOrEmpty(AutoPayConfig._Token))
            {
                response = client.Execute<AlipayTradePrecreateResponse>(request);
            }
            else
            {
                response = client.Execute<AlipayTradePrecreateResponse>(request, null, AutoPayConfig._Token);
            }
            return response;
        }

        /// <summary>
        /// 阿里系统平台官方统一收单下单并支付页面接口Pay
        /// </summary>
        private static AlipayTradePayResponse Pay(object biz_content)
        {
            // Sends the barcode pay request built by TigerAppSubmitOrderAndPay; exceptions are
            // rethrown to that method, whose catch turns them into State -1.
            AlipayTradePayResponse response = null;
            try
            {
                AlipayTradePayRequest request = new AlipayTradePayRequest();
                request.BizContent = (String)biz_content;

                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradePayResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradePayResponse>(request, null, AutoPayConfig._Token);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 阿里系统平台官方统一收单交易撤销接口Cancel
        /// </summary>
        private static AlipayTradeCancelResponse Cancel(object biz_content)
        {
            // Sends a cancel request. CancelOrder, LoopQuery and TigerAppSubmitOrderAndPay (after
            // an error code) use it, and its exceptions propagate to whichever of them called it.
            AlipayTradeCancelResponse response = null;

            try
            {
                AlipayTradeCancelRequest request = new AlipayTradeCancelRequest();
                request.BizContent = (String)biz_content;

                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradeCancelResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradeCancelResponse>(request, null, AutoPayConfig._Token);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Repeats a cancel request for the biz content in o up to wait = 10 times, sleeping 5000
        /// ms before each attempt, so it blocks for at least 50 seconds when nothing stops it
        /// early. There is no try block, so an exception from Execute ends the loop and propagates
        /// to the caller.
        /// </summary>
        public static void cancelOrderRetry(object o)
        {
            int wait = 10;
            int count = 0;

            AlipayTradeCancelRequest request;
            AlipayTradeCancelResponse response;

            while (count < wait)
            {
                // The sleep comes before the request, so even the first attempt is delayed by 5
                // seconds.
                System.Threading.Thread.Sleep(5000);
                request = new AlipayTradeCancelRequest();
                // ToString is used rather than a cast, so o can be any object whose text form is
                // the complete biz content.
                request.BizContent = o.ToString();
                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradeCancelResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradeCancelResponse>(request, null, AutoPayConfig._Token);
                }
                // A null response counts as an attempt that did not stop the loop.
                if (response != null)
                {
                    // Stops when the code matches the 40004 key and RetryFlag matches the
                    // configured retry flag, or when the code matches the 10000 key; any other
                    // response uses up one of the ten attempts.
                    if (response.Code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_40004") && response.RetryFlag == JsonTools.GetEnum("alipay_aop_ali-pay-config_retry-flag"))
                    {
                        break;
                    }
                    if (response.Code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                    {
                        break;
                    }
                }
                // count advances only when neither stop condition held, so after all ten attempts
                // it equals wait.
                count++;
            }


        }

        /// <summary>
        /// 阿里系统平台官方统一收单交易查询接口轮询，结束后撤销该订单
        /// </summary>
        private static AlipayTradeQueryResponse LoopQuery(object biz_content)
        {
            // Polls a trade query up to six times, 5000 ms apart, then cancels the trade named by
            // the last response's OutTradeNo and returns that last response. The cancel's result
            // is ignored.
            try
            {
                AlipayTradeQueryRequest request = new AlipayTradeQueryRequest();
                request.BizContent = (String)biz_content;
                AlipayTradeQueryResponse response = null;
                // i runs from 1 through 6, so there are at most six queries and about 30 seconds
                // of sleeping when no query ends the loop early.
                int i = 1;
                while (i <= 6)
                {
                    System.Threading.Thread.Sleep(5000);
                    // These queries always use the plain Execute, without the app auth token,
                    // unlike Query.
                    response = client.Execute<AlipayTradeQueryResponse>(request);

                    // string.Compare with ignoreCase false is a culture-sensitive, case-sensitive
                    // comparison; zero means the code matches the 10000 key.
                    if (string.Compare(response.Code, JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"), false) == 0)
                    {
                        // Polling ends early only when the code matches and the trade status
                        // matches one of three configured statuses (keys 4, 3 and 2); the cancel
                        // below runs either way.
                        if (response.TradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_4")
                            || response.TradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_3")
                            || response.TradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_2"))
                        {
                            break;
                        }
                    }
                    i++;
                }
                StringBuilder biz_content1 = new StringBuilder();
                // The cancel content is rebuilt from response.OutTradeNo with the same opening and
                // closing fragments CancelOrder uses, and it overwrites the biz_content parameter.
                biz_content1.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format") + response.OutTradeNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));
                biz_content = biz_content1.ToString();
                Cancel(biz_content);
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 阿里系统平台官方统一收单线下交易查询接口Query
        /// </summary>
        private static AlipayTradeQueryResponse Query(object biz_content)
        {
            // Sends a trade query using the token switch; QueryOrder catches whatever this
            // rethrows.
            AlipayTradeQueryResponse response = null;
            try
            {
                AlipayTradeQueryRequest request = new AlipayTradeQueryRequest();
                request.BizContent = (String)biz_content;

                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradeQueryResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradeQueryResponse>(request, null, AutoPayConfig._Token);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true when the code equals any of eight configured values: seven error-code keys
        /// and the 40004 response-code key. All callers pass response.Code, and a null code is
        /// compared like any other value.
        /// </summary>
        private static bool CheckisError(object code)
        {
            // A non-string argument would throw InvalidCastException here.
            string errCode = (string)code;
            if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_1")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_2")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_3")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_4")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_5")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_6")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_40004")
                || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_error-code_7"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 阿里服务
        /// </summary>
        public static W82QueryResult QueryOrder(object tradeNo)
        {
            // Queries the trade whose out trade number is tradeNo, trimmed. A null response or
            // exception gives -1 and an error code 0. For the 10000 key the State comes from
            // TradeStatus, while the 10003 key gives 2 and any other code 4.
            AlipayTradeQueryResponse response = null;
            string errCode, tradeStatus;
            W82QueryResult r30qr = new W82QueryResult();

            try
            {
                // tradeNo must not be null: ToString on null throws, and the catch turns that into
                // State -1.
                string outTradeNo = tradeNo.ToString().Trim();
                StringBuilder sb = new StringBuilder();
                sb.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format"));
                sb.Append(outTradeNo);
                sb.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));

                string biz_content = sb.ToString();
                // Any exception from the SDK call lands in the catch below.
                response = Query(biz_content);

                if (response == null)
                {
                    W82QueryResult f30qr = new W82QueryResult();
                    f30qr.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    f30qr.State = -1;
                    f30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return f30qr;
                }

                // Error codes report TradeNO, SubCode, SubMsg and the buyer id, with no
                // description table.
                if (CheckisError(response.Code))
                {
                    r30qr.State = 0;
                    r30qr.TradeNO = response.TradeNo;
                    r30qr.Code = response.SubCode;
                    r30qr.Desc = response.SubMsg;
                    // BuyerLogonID is the logon id, a configured separator, then the id again or a
                    // configured placeholder when it is empty. For example, a 25-character id with
                    // a one-character separator gives 51 characters, which the next check cuts to
                    // the first 40.
                    r30qr.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    // Caps the stored id at 40 characters; the same build-and-truncate pair is
                    // repeated in every branch below and in the refund and pay methods.
                    if (r30qr.BuyerLogonID != null && r30qr.BuyerLogonID.Length > 40)
                    {
                        r30qr.BuyerLogonID = r30qr.BuyerLogonID.Substring(0, 40);
                    }
                    return r30qr;
                }

                errCode = response.Code;
                // State is set to 1 here and then overwritten by the trade-status branch below, so
                // for this code it ends as 2, 5, 1, 6 or 4.
                if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    r30qr.State = 1;
                    r30qr.TradeNO = response.TradeNo;
                    r30qr.Code = response.Code;
                    r30qr.Desc = response.Msg;
                    r30qr.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r30qr.BuyerLogonID != null && r30qr.BuyerLogonID.Length > 40)
                    {
                        r30qr.BuyerLogonID = r30qr.BuyerLogonID.Substring(0, 40);
                    }

                    tradeStatus = response.TradeStatus;
                    // Status key 1 maps to State 2, key 2 to 5, key 3 to 1 and key 4 to 6, and
                    // each replaces Desc with a configured description.
                    if (tradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_1"))
                    {
                        r30qr.State = 2;
                        r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_1_desc");
                    }
                    else if (tradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_2"))
                    {
                        r30qr.State = 5;
                        r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_2_desc");
                    }
                    else if (tradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_3"))
                    {
                        r30qr.State = 1;
                        r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_3_desc");
                        // Only under status key 3 is the fund bill list serialized into
                        // ExtendParams, and only when it is non-null with at least one entry;
                        // otherwise ExtendParams stays unset.
                        if (response.FundBillList != null)
                        {
                            if (response.FundBillList.Count > 0)
                            {
                                r30qr.ExtendParams = JsonTools.JavaObjectToJson(response.FundBillList);
                            }
                        }
                    }
                    else if (tradeStatus == JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_4"))
                    {
                        r30qr.State = 6;
                        r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status_4_desc");
                    }
                    else
                    {
                        // Any other status yields State 4, with Desc built from the configured
                        // prefix, the raw status and the response message.
                        r30qr.State = 4;
                        r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status-prefix") + response.TradeStatus + response.Msg;
                    }
                }
                else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10003"))
                {
                    // Unlike the 10000 branch, Desc here is the response message and there is no
                    // trade-status lookup.
                    r30qr.State = 2;
                    r30qr.TradeNO = response.TradeNo;
                    r30qr.Desc = response.Msg;
                    r30qr.Code = response.Code;
                    r30qr.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r30qr.BuyerLogonID != null && r30qr.BuyerLogonID.Length > 40)
                    {
                        r30qr.BuyerLogonID = r30qr.BuyerLogonID.Substring(0, 40);
                    }
                }
                else
                {
                    // For other codes Desc combines the configured prefix, the trade status and
                    // the message, as for an unknown status above.
                    r30qr.State = 4;
                    r30qr.Code = response.Code;
                    r30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status-prefix") + response.TradeStatus + response.Msg;
                    r30qr.TradeNO = response.TradeNo;
                    r30qr.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r30qr.BuyerLogonID != null && r30qr.BuyerLogonID.Length > 40)
                    {
                        r30qr.BuyerLogonID = r30qr.BuyerLogonID.Substring(0, 40);
                    }
                }

            }
            catch (Exception ex)
            {
                // Replaces the result with one carrying only State -1 and a configured
                // description, then logs as CancelOrder does. The log uses a query-specific
                // prefix, and the general row trims the exception text.
                W82QueryResult f30qr;

                f30qr = new W82QueryResult();
                f30qr.State = -1;
                f30qr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_order-query_exce");

                r30qr = f30qr;
                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-payapi") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));
                }
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-payapi") + ex.ToString().Trim());
            }
            return r30qr;
        }

        /// <summary>
        /// 阿里下单退款 Refund
        /// </summary>
        /// <param name="amount">退款金额</param>
        public static W82RefundResult ReFundOrder(object tradeNo, object sheetNo, Decimal amount)
        {
            // Refunds amount against a trade, sending sheetNo, tradeNo and amount as three fields
            // in that order. The outcome is mapped as in CancelOrder, with a ten-pair sub-code
            // table for error codes. Both identifiers are trimmed, so a null in either throws
            // inside the try and comes back as State -1.
            W82RefundResult failure, r30rr;

            StringBuilder biz_content;
            AlipayTradeRefundResponse response;
            string errCode;

            try
            {
                // failure is the one result object for the error and success paths; r30rr is
                // assigned from it only at the end of the try and in the catch, while the
                // null-response and error-code paths return directly.
                failure = new W82RefundResult();

                string trade_no = tradeNo.ToString().Trim();
                string orderSn = sheetNo.ToString().Trim();
                biz_content = new StringBuilder();
                // The first fragment opens the JSON and carries sheetNo, the second carries the
                // Alipay trade number, and the last carries the amount and closes the object; each
                // middle field ends with the configured field terminator.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-format1") + orderSn + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-trade-no") + trade_no + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                // amount is written through decimal.ToString, which keeps the scale stored in the
                // decimal, so 12.50m is written with two decimals and 12.5m with one.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-amount") + amount.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));
                // Refund rethrows SDK exceptions, which this method's catch handles.
                response = Refund(biz_content.ToString());

                if (response == null)
                {
                    W82RefundResult f30rr = new W82RefundResult();
                    f30rr.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    f30rr.State = -1;
                    f30rr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return f30rr;
                }

                // Error codes report SubCode, SubMsg, TradeNO and the buyer id, then SubMsg is
                // replaced from the table below.
                if (CheckisError(response.Code))
                {
                    failure.State = 0;
                    failure.TradeNO = response.TradeNo;
                    failure.Code = response.SubCode;
                    failure.Desc = response.SubMsg;
                    failure.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (failure.BuyerLogonID != null && failure.BuyerLogonID.Length > 40)
                    {
                        failure.BuyerLogonID = failure.BuyerLogonID.Substring(0, 40);
                    }

                    // Ten pairs of configured sub codes each map to one refund description; a sub
                    // code outside all twenty gets the unknown text followed by the sub code
                    // itself, so the raw value stays visible.
                    errCode = response.SubCode;
                    if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_17") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_16"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_6");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_10") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_09"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_1");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_23") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_22"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_9");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_04") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_11"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_2");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_20") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_21"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_8");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_13") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_14"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_4");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_12") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_06"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_3");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_15") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_08"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_5");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_24") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_25"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_10");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_18") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_19"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_7");
                    }
                    else
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_unknown-sub-code") + response.SubCode;
                    }
                    return failure;
                }

                // For non-error codes, the 10000 key gives 1, the 10003 key gives 2 and anything
                // else gives 4, while Code, Msg and TradeNO are copied through unchanged.
                errCode = response.Code;
                if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    failure.State = 1;
                }
                else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10003"))
                {
                    failure.State = 2;
                }
                else
                {
                    failure.State = 4;
                }
                failure.TradeNO = response.TradeNo;
                failure.Code = response.Code;
                failure.Desc = response.Msg;
                failure.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                if (failure.BuyerLogonID != null && failure.BuyerLogonID.Length > 40)
                {
                    failure.BuyerLogonID = failure.BuyerLogonID.Substring(0, 40);
                }
                r30rr = failure;
            }
            catch (Exception ex)
            {
                W82RefundResult f30rr;

                // On the exception path only State -1 and a configured refund description are set;
                // the token-state check can add a second log row, as in the other methods.
                f30rr = new W82RefundResult();
                f30rr.State = -1;
                f30rr.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund_exception");

                failure = f30rr;
                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-refund") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));
                }
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-refund") + ex.ToString().Trim());
                r30rr = failure;
            }

            return r30rr;
        }
        /// <summary>
        /// Refund variant that names the trade by the Alipay trade number or, when that is empty,
        /// by the pay sheet number, and sends the refund sheet number as its own field. The result
        /// mapping, including the sub-code table, matches the three-argument overload.
        /// </summary>
        public static W82RefundResult ReFundOrder(object alypayTradeNo, object tigerPaySheetNo, object tigerRefundSheetNo, Decimal amount)
        {
            StringBuilder biz_content;
            AlipayTradeRefundResponse response;
            string errCode;

            try
            {
                // Both identifiers are cast to string, so each must be a string or null; any other
                // type throws InvalidCastException inside the try and is returned as State -1.
                W82RefundResult failure = new W82RefundResult();
                // With neither identifier there is nothing to name the trade by, so the method
                // returns State 0 with the configured skip code and message without calling the
                // service.
                if (string.IsNullOrEmpty((string)alypayTradeNo) && string.IsNullOrEmpty((string)tigerPaySheetNo))
                {
                    failure.State = 0;
                    failure.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-skip-code");
                    failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-skip-msg");
                    failure.TradeNO = (string)alypayTradeNo;
                    failure.BuyerLogonID = "";
                    return failure;
                }

                biz_content = new StringBuilder();
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-begin"));
                // The Alipay trade number wins when both are present; the pay sheet number is used
                // only when the trade number is null or empty.
                if (string.IsNullOrEmpty((string)alypayTradeNo))
                {
                    // tigerPaySheetNo is inserted as-is, without Trim, under the out-trade-number
                    // field.
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-out-trade-no") + tigerPaySheetNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }
                else
                {
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-trade-no") + alypayTradeNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }
                // tigerRefundSheetNo is trimmed and required: a null value throws and ends as
                // State -1. The amount field then closes the JSON.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_query-order-by-refund-no") + tigerRefundSheetNo.ToString().Trim() + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-amount") + amount.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));
                // Refund exceptions reach the catch at the end of this method.
                response = Refund(biz_content.ToString());

                // A null response gets a fresh result, and failure is left unused.
                if (response == null)
                {
                    W82RefundResult nullResult = new W82RefundResult();
                    nullResult.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    nullResult.State = -1;
                    nullResult.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return nullResult;
                }

                // Same error path as the three-argument overload: SubCode and SubMsg first, then
                // the same ten-pair description table.
                if (CheckisError(response.Code))
                {
                    failure.State = 0;
                    failure.TradeNO = response.TradeNo;
                    failure.Code = response.SubCode;
                    failure.Desc = response.SubMsg;
                    failure.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (failure.BuyerLogonID != null && failure.BuyerLogonID.Length > 40)
                    {
                        failure.BuyerLogonID = failure.BuyerLogonID.Substring(0, 40);
                    }

                    errCode = response.SubCode;
                    if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_17") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_16"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_6");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_10") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_09"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_1");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_23") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_22"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_9");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_04") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_11"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_2");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_20") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_21"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_8");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_13") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_14"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_4");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_12") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_06"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_3");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_15") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_08"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_5");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_24") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_25"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_10");
                    }
                    else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_18") || errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_sub-code_19"))
                    {
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-desc_7");
                    }
                    else
                    {
                        // The unknown-code text carries the raw sub code, as in the other
                        // overload.
                        failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_unknown-sub-code") + response.SubCode;
                    }
                    return failure;
                }

                // Same code-to-State mapping as the other overload, but failure is returned
                // directly instead of through a second variable.
                errCode = response.Code;
                if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    failure.State = 1;
                }
                else if (errCode == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10003"))
                {
                    failure.State = 2;
                }
                else
                {
                    failure.State = 4;
                }
                failure.TradeNO = response.TradeNo;
                failure.Code = response.Code;
                failure.Desc = response.Msg;
                failure.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                if (failure.BuyerLogonID != null && failure.BuyerLogonID.Length > 40)
                {
                    failure.BuyerLogonID = failure.BuyerLogonID.Substring(0, 40);
                }
                return failure;
            }
            catch (Exception ex)
            {
                // A fresh result is built in the catch, and the token-state check can add a second
                // log row before the general one.
                var failure = new W82RefundResult();
                failure.State = -1;
                failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund_exception");

                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-refund") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));
                }
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-refund") + ex.ToString().Trim());
                return failure;
            }
        }

        /// <summary>
        /// Asks for the refund status of a trade, named by the Alipay trade number or, if that is
        /// empty, by the pay sheet number, optionally narrowed by the refund sheet number. State is
        /// -1 for a null response or exception, 0 for an error code, 1 for the 10000 key and 4
        /// otherwise.
        /// </summary>
        public static W82QueryResult QueryReFundOrder(object alypayTradeNo, object tigerPaySheetNo, object tigerRefundSheetNo)
        {
            StringBuilder biz_content = new StringBuilder();
            AlipayTradeFastpayRefundQueryResponse response;
            W82QueryResult failure = new W82QueryResult();
            try
            {
                // One of these two fields is always appended, so the builder already holds text
                // when the Substring below runs.
                if (string.IsNullOrEmpty((string)alypayTradeNo))
                {
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-out-trade-no") + tigerPaySheetNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }
                else
                {
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_refund-order-by-trade-no") + alypayTradeNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }

                // The refund sheet field is added only when the value is non-empty, unlike in the
                // refund method, which always sends it.
                if (!string.IsNullOrEmpty((string)tigerRefundSheetNo))
                {
                    // Only this value is trimmed; the identifiers above are appended untrimmed.
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_query-order-by-refund-no") + tigerRefundSheetNo.ToString().Trim() + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }

                // Substring(0, Length - 1) drops the final character of the accumulated fields
                // before the configured opening and closing fragments are wrapped around them. For
                // example, fields totalling 50 characters send their first 49 between the
                // fragments.
                response = QueryRefund(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-begin") + biz_content.ToString().Substring(0, biz_content.Length - 1) + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-close"));
                if (response == null)
                {
                    failure = new W82QueryResult();
                    failure.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    failure.State = -1;
                    failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return failure;
                }

                // Error codes report SubCode and SubMsg, with no description table and no buyer
                // id.
                if (CheckisError(response.Code))
                {
                    failure.State = 0;
                    failure.TradeNO = response.TradeNo;
                    failure.Code = response.SubCode;
                    failure.Desc = response.SubMsg;
                    return failure;
                }

                // Every code other than the 10000 key, including the 10003 key, maps to State 4
                // here, unlike the refund and trade query methods.
                if (response.Code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    failure.State = 1;
                    failure.TradeNO = response.TradeNo;
                    failure.Code = response.Code;
                    failure.Desc = response.Msg;
                }
                else
                {
                    // Desc combines the configured prefix, the response's RefundReason and its
                    // message.
                    failure.State = 4;
                    failure.Code = response.Code;
                    failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-status-prefix") + response.RefundReason + response.Msg;
                    failure.TradeNO = response.TradeNo;
                }

                return failure;
            }
            catch (Exception ex)
            {
                // failure is rebuilt in the catch so that fields set before the exception do not
                // carry into the result.
                failure = new W82QueryResult();
                failure.State = -1;
                failure.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_refund_query_exception");
                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-query-refund") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));
                }
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_json-enter-str-query-refund") + ex.ToString().Trim());
                return failure;
            }
        }
        /// <summary>
        /// 阿里服务
        /// </summary>
        private static AlipayTradeRefundResponse Refund(object biz_content)
        {
            // Sends a refund request using the token switch. biz_content becomes text through
            // ToString rather than a cast, so any object is accepted, and exceptions go back to
            // the ReFundOrder overloads.
            AlipayTradeRefundResponse response;

            try
            {
                AlipayTradeRefundRequest request = new AlipayTradeRefundRequest();
                request.BizContent = biz_content.ToString();

                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradeRefundResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradeRefundResponse>(request, null, AutoPayConfig._Token);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 阿里退款查询(调用退款接口后，未返回退款结果时，可通过退款查询接口查询退款是否成功)
        /// </summary>
        private static AlipayTradeFastpayRefundQueryResponse QueryRefund(object biz_content)
        {
            // Refund query wrapper for QueryReFundOrder, with the same token switch and rethrow as
            // Refund.
            AlipayTradeFastpayRefundQueryResponse response;

            try
            {
                AlipayTradeFastpayRefundQueryRequest request = new AlipayTradeFastpayRefundQueryRequest();
                request.BizContent = biz_content.ToString();

                if (string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    response = client.Execute<AlipayTradeFastpayRefundQueryResponse>(request);
                }
                else
                {
                    response = client.Execute<AlipayTradeFastpayRefundQueryResponse>(request, null, AutoPayConfig._Token);
                }
                return response;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 阿里获取刷脸支付初始化实体
        /// </summary>
        public static object GetAlipaySmileInit(object content)
        {
            // Starts a smile-pay initialization with the caller's content and returns an anonymous
            // object with state, message and, on success, the response Result as data. Unlike the
            // other wrappers it always calls the token overload, even when AutoPayConfig._Token is
            // empty.
            ZolozAuthenticationCustomerSmilepayInitializeRequest request;
            ZolozAuthenticationCustomerSmilepayInitializeResponse response;
            string outTradeNo;
            object result;

            try
            {
                request = new ZolozAuthenticationCustomerSmilepayInitializeRequest();
                request.BizContent = content.ToString();
                response = client.Execute<ZolozAuthenticationCustomerSmilepayInitializeResponse>(request, null, AutoPayConfig._Token);
                // outTradeNo holds the response code here; comparing it with the 10000 key picks
                // the success or failure shape.
                outTradeNo = response.Code;
                if (outTradeNo == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000"))
                {
                    // message comes from configuration, while data carries response.Result as the
                    // SDK returned it.
                    result = new { state = true, message = JsonTools.GetEnum("alipay_aop_ali-pay-config_string_5"), data = response.Result };
                }
                else
                {
                    // The failure shape has no data member and joins SubCode and SubMsg directly.
                    result = new { state = false, message = response.SubCode + response.SubMsg };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null content argument or a null response, is
                // logged and turned into the state false shape with a configured message, so this
                // method reports failure through its return value.
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-acquire-way-ask"), JsonTools.GetEnum("alipay_aop_ali-pay-config_smile-query-info") + ex.ToString());
                result = new { state = false, message = JsonTools.GetEnum("alipay_aop_ali-pay-config_array_9") };
            }
            return result;
        }

        /// <summary>
        /// 阿里支付订单
        /// </summary>
        public static W82OrderResult TigerAppSubmitOrderAndPay(object sheetNo, object subject, Decimal amount, object userBarcode, object barCodeType, object cashierNo, object storeCode, object deviceNum, object itemString, object terminal_params)
        {
            // Submits a barcode payment for sheetNo. It returns State -1 when the client is
            // unavailable, on a null response or on an exception, and 0 for an error code after
            // cancelling the trade. The 10000 and 10003 keys give 1 and 2, and any other code
            // gives 4.
            W82OrderResult r32or = new W82OrderResult();
            // If the static constructor failed, the stored construction error is returned as Desc
            // and no request is attempted.
            if (!isRun)
            {
                var f = new W82OrderResult();
                f.State = -1;
                f.Desc = (string)isRunErrMessage;
                return f;
            }
            try
            {
                // itemString is cast, so it must be a string or null. A non-empty value is cleaned
                // by removing a series of configured substrings in this order, with the last one
                // replaced by another configured value. A null or empty value skips the cleanup
                // and is appended as-is.
                if (!string.IsNullOrEmpty((string)itemString))
                {
                    itemString = ((string)itemString).Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_category"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_category1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_brand"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_brand1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_out-id"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_out-id1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_quantity1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_read_me"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_unit_price1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_out-id2"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_id2"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_goods_type2"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_show_url2"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_goods_category2"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_price_1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_quantity_1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_out_id_1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_discount_price_1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_unit_price_1"), "").Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_out_id1_"), JsonTools.GetEnum("alipay_aop_ali-pay-config_out_id_1__"));
                }

                StringBuilder biz_content = new StringBuilder();
                // The content starts with the opening fragment and sheetNo; the same sheetNo is
                // used for the cancel sent on an error code.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format") + sheetNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));

                // Terminal parameters are optional; when present they go through two configured
                // replacements before being added as a field.
                if (!string.IsNullOrEmpty((string)terminal_params))
                {
                    // The raw terminal parameters are also written to the error log, but only once
                    // the current time is past a moment read from configuration and parsed with
                    // DateTime.Parse on every call.
                    if (DateTime.Now > DateTime.Parse(JsonTools.GetEnum("alipay_aop_ali-pay-config_terminal-params-log-date")))
                    {
                        GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_array_7"), (string)terminal_params);
                    }
                    // The replacements act on the caller's text before it is wrapped with the
                    // configured terminal-params key and the field terminator.
                    biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_terminal-params") + ((string)terminal_params).Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_ProNum"), JsonTools.GetEnum("alipay_aop_ali-pay-config_ProNum-to")).Replace(JsonTools.GetEnum("alipay_aop_ali-pay-config_back-string"), JsonTools.GetEnum("alipay_aop_ali-pay-config_return-url-end")) + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                }

                // Any barCodeType other than the configured check value, including null, is sent
                // as the second configured type.
                if ((string)barCodeType == JsonTools.GetEnum("alipay_aop_ali-pay-config_barcode-type-check"))
                {
                    barCodeType = JsonTools.GetEnum("alipay_aop_ali-pay-config_barcode-type-1");
                }
                else
                {
                    barCodeType = JsonTools.GetEnum("alipay_aop_ali-pay-config_barcode-type-2");
                }
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_barcode-type") + barCodeType + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                // Fixed fragments and caller values follow in a set order: a constant fragment,
                // the user barcode, the amount twice, the subject, the cashier, store and device
                // numbers, the item string and another constant fragment.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_trade-for-pay-3"));
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-format6") + userBarcode + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                // amount is written into two fields with the same value; for example, 12.50
                // appears in both.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-format4") + amount + JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-format5") + amount + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-format3") + subject + JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-format3-end"));
                // The outer order number joins cashier number, store code and device number, in
                // that order, between configured separators.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_outer-order-no") + cashierNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_outer-order-no-store1") + storeCode + JsonTools.GetEnum("alipay_aop_ali-pay-config_outer-order-no-store2") + deviceNum + JsonTools.GetEnum("alipay_aop_ali-pay-config_outer-order-no-store3") + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-field-end"));
                // The item string goes in as raw text, closed by its own configured end fragment
                // rather than the usual field terminator.
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_item-string") + itemString + JsonTools.GetEnum("alipay_aop_ali-pay-config_string-end"));
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_order-form-string1"));

                // The expiry is the local clock at submission plus 15 minutes, formatted with a
                // configured format string, so a call at 10:00 sends 10:15; this fragment also
                // closes the JSON.
                DateTime start = DateTime.Now;
                biz_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_time-expire") + start.AddMinutes(15).ToString(JsonTools.GetEnum("alipay_aop_ali-pay-config_real-time-sign")) + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));

                // Pay rethrows SDK exceptions, which the catch below turns into State -1.
                AlipayTradePayResponse response = Pay(biz_content.ToString());

                if (response == null)
                {
                    W82OrderResult n32or = new W82OrderResult();
                    n32or.Code = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-code");
                    n32or.State = -1;
                    n32or.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_null-msg");
                    return n32or;
                }

                // On an error code the trade is cancelled first, using the content CancelOrder
                // would build. If that cancel throws, the method ends in the catch with State -1
                // instead of returning the error result.
                if (CheckisError(response.Code))
                {
                    StringBuilder cancel_content = new StringBuilder();
                    cancel_content.Append(JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format") + sheetNo + JsonTools.GetEnum("alipay_aop_ali-pay-config_biz-content-format-end"));
                    Cancel(cancel_content.ToString());
                    r32or.State = 0;
                    r32or.Code = response.SubCode;
                    r32or.Desc = response.SubMsg;
                    r32or.TradeNO = response.TradeNo;
                    r32or.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r32or.BuyerLogonID != null && r32or.BuyerLogonID.Length > 40)
                    {
                        r32or.BuyerLogonID = r32or.BuyerLogonID.Substring(0, 40);
                    }
                    return r32or;
                }

                // Both accepted codes share one branch; State is 1 for the 10000 key and 2 for the
                // 10003 key.
                string code = response.Code;
                if (code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000") || code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10003"))
                {
                    r32or.State = code == JsonTools.GetEnum("alipay_aop_ali-pay-config_response-code_10000") ? 1 : 2;
                    r32or.Code = response.Code;
                    r32or.Desc = response.Msg;
                    r32or.TradeNO = response.TradeNo;
                    r32or.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r32or.BuyerLogonID != null && r32or.BuyerLogonID.Length > 40)
                    {
                        r32or.BuyerLogonID = r32or.BuyerLogonID.Substring(0, 40);
                    }
                    // The fund bill list is serialized into ExtendParams only when it exists and
                    // is not empty.
                    if (response.FundBillList != null)
                    {
                        if (response.FundBillList.Count > 0)
                        {
                            r32or.ExtendParams = JsonTools.JavaObjectToJson(response.FundBillList);
                        }
                    }
                }
                else
                {
                    // Any other code gives State 4 with the response's own code and message, and
                    // no cancel is sent in this case.
                    r32or.State = 4;
                    r32or.Code = response.Code;
                    r32or.Desc = response.Msg;
                    r32or.TradeNO = response.TradeNo;
                    r32or.BuyerLogonID = response.BuyerLogonId + JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-separator") + (string.IsNullOrEmpty(response.BuyerLogonId) ? JsonTools.GetEnum("alipay_aop_ali-pay-config_buyer-empty") : response.BuyerLogonId);
                    if (r32or.BuyerLogonID != null && r32or.BuyerLogonID.Length > 40)
                    {
                        r32or.BuyerLogonID = r32or.BuyerLogonID.Substring(0, 40);
                    }
                }
                return r32or;
            }
            catch (Exception ex)
            {
                W82OrderResult n32or;

                // The exception result carries only a configured description and State -1, and the
                // log rows follow the same token-state rule as in the other methods.
                n32or = new W82OrderResult();
                n32or.Desc = JsonTools.GetEnum("alipay_aop_ali-pay-config_order-exception");
                n32or.State = -1;

                r32or = n32or;
                if (ex.ToString().Contains(JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state")) && !string.IsNullOrEmpty(AutoPayConfig._Token))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_order-error") + ex.ToString() + JsonTools.GetEnum("alipay_aop_ali-pay-config_token_state_alert"));
                }
                GlobalHelper._Global.WriterErrorLogToDataBase(JsonTools.GetEnum("alipay_aop_ali-pay-config_error-system"), JsonTools.GetEnum("alipay_aop_ali-pay-config_order-error") + ex.ToString() + "");
                return r32or;
            }
        }

        #endregion
    }
}
