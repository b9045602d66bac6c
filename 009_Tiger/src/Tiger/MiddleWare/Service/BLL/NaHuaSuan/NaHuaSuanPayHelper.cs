/*
 * Runs barcode payment, order query, cancellation, refund and order sync against a remote payment
 * service over HTTP form posts. A static constructor reads every endpoint, merchant and shop
 * setting once from system options into one shared static object, and each public method reads it.
 * Each method builds a key=value string and signs it with an upper- or lower-case hex MD5 of the
 * string plus a secret key. It posts the string, parses the JSON reply and maps it onto a result
 * object. State -1 means a transport failure, an exception or an expired licence; 0 means an
 * empty, unparseable or rejected reply; 1 success; 2 waiting; 3 failed.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;

namespace Tiger.MiddleWare.Service.BLL.NaHuaSuan
{
    /// <summary>
    /// Has no instance members; every call goes through the static methods below, and they share
    /// only the settings field, which they never write after the static constructor.
    /// </summary>
    class NaHuaSuanPayHelper
    {
        /// <summary>
        /// Written only by the static constructor. If that constructor throws before the last
        /// assignment, this stays null, so each later call throws NullReferenceException inside its
        /// own try block and returns State -1 with the exception text.
        /// </summary>
        private static NaHuaSuanSettingInfo _NaHuaSuanSettingInfo;
        /// <summary>
        /// The runtime runs this once, before the first call to any static method of the class.
        /// Every option falls back to an empty string when missing, so an absent URL or key still
        /// yields an object, and requests then go to a relative or empty address.
        /// </summary>
        static NaHuaSuanPayHelper()
        {
            try
            {
                NaHuaSuanSettingInfo _object = new NaHuaSuanSettingInfo();

                _object.MiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanMiddleWareUrl", "");
                _object.BranchMiddleWareUrl = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanBranchMiddleWareUrl", "");

                _object.MerchantId = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanMerchantId", "");
                _object.Key = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanKey", "");

                _object.ShopID = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanShopID", "");
                _object.ShopName = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanShopName", "");
                _object.ShopKey = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanShopKey", "");

                _object.SyncUrl = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanSyncOrderUrl", "");

                _object.Version = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanVersion", "");

                _object.MainUrl = GlobalHelper._Global.GetSysOptionValue("NaHuaSuanMainUrl", "");

                // The option is an encoding name defaulting to "UTF-8"; an unknown name makes
                // GetEncoding throw, which skips the assignment below. The requests still declare
                // charset=UTF-8 whatever encoding is chosen here, and this encoding is used both
                // to hash the signature and to post the body.
                _object.Encoding = System.Text.Encoding.GetEncoding(GlobalHelper._Global.GetSysOptionValue("ServerParamEncoding", "UTF-8"));

                // The object is published only after every read has succeeded, so callers see
                // either a fully filled settings object or null.
                _NaHuaSuanSettingInfo = _object;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed so that type initialisation does not fail;
                // the class stays usable but its settings stay null.
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper 静态构造函数出异常",
                    "客户端信息"
                        + ex.ToString()
                    );
            }
        }
        /// <summary>
        /// 订单创建并提交
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="subject"></param>
        /// <param name="amount"></param>
        /// <param name="userBarcode"></param>
        /// <returns></returns>
        public static W82OrderResult SubmitOrderAndPay(object sheetNo, object subject, decimal amount, object userBarcode, object cashierNo, object branchNo, object terminalID, object itemString)
        {
            // Pays an order by the customer's barcode. It first checks the licence expiry, then
            // signs and posts a barcodePay request to the main URL plus "barcode.jhtml", then maps
            // the reply's pay state to State 1, 2 or 3.
            W82OrderResult payResult = null;

            try
            {
                #region 检查是否授权时间
                // Either key marks a licence expiry time. When both exist, First returns whichever
                // the dictionary enumerates first, and when neither exists the check is skipped
                // and payment proceeds.
                if (GlobalHandler.Func_date.ContainsKey("授权时间") || GlobalHandler.Func_date.ContainsKey("TigerAuthTimeApp"))
                {
                    KeyValuePair<string, string> first = GlobalHandler.Func_date.Where(o => o.Key == "授权时间" || o.Key == "TigerAuthTimeApp").First();
                    string _AuthTime = first.Value;

                    // An unparseable value throws here, and the catch block turns that into State
                    // -1 with the exception text, so a bad licence value blocks payment just like
                    // an expired one.
                    DateTime _Time = DateTime.Parse(_AuthTime);

                    // Compared with local time. Example: an expiry of noon on some day refuses any
                    // payment from 12:00:01 onward, returning State -1 without sending a request.
                    if (DateTime.Now > _Time)
                    {
                        payResult = new W82OrderResult
                        {
                            State = -1,
                            Desc = "Tiger软件授权时间已到期,请联系Tiger软件供应商"
                        };

                        return payResult;
                    }
                }
                #endregion

                payResult = new W82OrderResult();

                StringBuilder sb = new StringBuilder();

                // The order of these appends is the order of the signed text, so the server must
                // see the parameters in exactly this order for the MD5 to match.
                sb.Append("service={0}&target=barcodePay");
                sb.Append("&paypal=" + userBarcode);
                // The cast throws InvalidCastException if itemString is a non-string object; a
                // null or empty string is sent as the literal text "Null".
                sb.Append("&body=" + (string.IsNullOrEmpty((string)itemString) ? "Null" : itemString));
                sb.Append("&merchantId=" + _NaHuaSuanSettingInfo.MerchantId);
                sb.Append("&cashNo=" + cashierNo);
                sb.Append("&outTradeNo=" + sheetNo);
                sb.Append("&signType=MD5");
                sb.Append("&charset=UTF-8");
                sb.Append("&branchNo=" + branchNo);
                sb.Append("&subject=" + subject);
                sb.Append("&terminalId=" + terminalID);
                // Decimal concatenation uses the current culture and keeps the decimal's scale, so
                // 12.50m is sent as "12.50" and 12.5m as "12.5".
                sb.Append("&amount=" + amount);
                sb.Append("&version=" + _NaHuaSuanSettingInfo.Version);
                // sb.ToString() is evaluated before this Append, so the signature covers every
                // parameter except sign itself. Spaces and CRLFs are stripped only from the hashed
                // copy, so a subject "Milk Tea" is sent with its space but signed as "MilkTea".
                // The hex digest is upper-cased.
                sb.Append("&sign=" + MD5Helper.GetMD5HashFromByte(_NaHuaSuanSettingInfo.Encoding.GetBytes(sb.ToString().Trim().Replace("\r\n", "").Replace(" ", "") + _NaHuaSuanSettingInfo.Key)).ToUpper());

                string _request = "";
                string _callBack = "";

                NaHuaSuanResultInfo _resultInfo = null;

                // PostWebRequest fills _request and _callBack by reference; a false return means
                // the post did not succeed, and _request then becomes the description.
                if (HttpHelper.PostWebRequest(_NaHuaSuanSettingInfo.MainUrl + "barcode.jhtml"
                    , sb.ToString()
                    , _NaHuaSuanSettingInfo.Encoding
                    , ref _request
                    , ref _callBack
                    , GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    // An empty reply body after a successful post is State 0, which callers can
                    // tell apart from the transport failure at State -1.
                    if (string.IsNullOrEmpty(_callBack))
                    {
                        payResult.State = 0;
                        payResult.Desc = "纳华算返回内容为空";
                    }
                    else
                    {
                        _resultInfo = Tiger.Global.JsonTools.JavaJsonToObject<NaHuaSuanResultInfo>(_callBack);

                        if (_resultInfo == null)
                        {
                            payResult.State = 0;
                            // On a parse failure the description carries _request, the text filled
                            // in by the post helper, rather than the reply.
                            payResult.Desc = "纳华算返回内容解析失败：" + _request;
                        }
                        else
                        {
                            int code = _resultInfo.code;

                            // Only code 1 counts as accepted; any other code, including 0, falls
                            // to the State 0 branch with the code and message.
                            if (code == 1)
                            {
                                // An accepted reply with no data is still treated as paid (State
                                // 1) but logged, and TradeNO stays unset.
                                if (_resultInfo.data == null)
                                {
                                    payResult.State = 1;
                                    payResult.Desc = "微B2C付款成功" + _resultInfo.msg;

                                    GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanPayHelper返回数据错误", "订单数据为空：" + _callBack);
                                }
                                else
                                {
                                    payResult.TradeNO = _resultInfo.data.orderNo;
                                    payResult.Desc = _resultInfo.msg;

                                    // There is no default case, so a pay state outside these three
                                    // leaves State at the value the new W82OrderResult started
                                    // with.
                                    switch (_resultInfo.data.payState)
                                    {
                                        case PayState.Success:
                                            payResult.State = 1;
                                            break;
                                        case PayState.Failed:
                                            payResult.State = 3;
                                            break;
                                        case PayState.Waitting:
                                            payResult.State = 2;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                payResult.State = 0;
                                payResult.Desc = "纳华算提供错误码：" + _resultInfo.code + "，错误消息：" + _resultInfo.msg;
                            }
                        }
                    }
                }
                else
                {
                    // Transport failure keeps the object built above and overwrites only State and
                    // Desc.
                    payResult.State = -1;
                    payResult.Desc = _request;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the null settings case and a bad cast, is logged and
                // replaced by a fresh result, dropping any TradeNO set before the throw.
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper出异常",
                    "创建订单出异常："
                        + ex.ToString()
                    );

                payResult = new W82OrderResult
                {
                    State = -1,
                    Desc = ex.ToString()
                };
            }

            return payResult;
        }
        /// <summary>
        /// 单订单查询
        /// </summary>
        /// <returns></returns>
        public static W82QueryResult QueryOrder(object sheetNo)
        {
            // Looks up one order by its outTradeNo with the same post, parse and state mapping as
            // payment, but with no licence check and no service or target parameters.
            string _request = "", _callBack = "";

            NaHuaSuanResultInfo _resultInfo = null;

            W82QueryResult queryResult = null;

            try
            {
                StringBuilder sb = new StringBuilder();

                queryResult = new W82QueryResult();

                sb.Append("merchantId=" + _NaHuaSuanSettingInfo.MerchantId);
                // The empty body parameter is sent but removed from the signed text by the Replace
                // below.
                sb.Append("&body=");
                sb.Append("&outTradeNo=" + sheetNo);
                sb.Append("&charset=UTF-8");
                sb.Append("&version=" + _NaHuaSuanSettingInfo.Version);
                // Example: the sent text "merchantId=M&body=&outTradeNo=S&charset=UTF-8&version=V"
                // is hashed as "merchantId=M&outTradeNo=S&charset=UTF-8&version=V" followed by the
                // key. Only the exact "&body=" text is removed, and only because body is empty
                // here.
                sb.Append("&sign=" + MD5Helper.GetMD5HashFromByte(_NaHuaSuanSettingInfo.Encoding.GetBytes(sb.ToString().Trim().Replace("&body=", "").Replace("\r\n", "").Replace(" ", "") + _NaHuaSuanSettingInfo.Key)).ToUpper());

                if (HttpHelper.PostWebRequest(_NaHuaSuanSettingInfo.MainUrl + "barcode.jhtml"
                    , sb.ToString()
                    , _NaHuaSuanSettingInfo.Encoding
                    , ref _request
                    , ref _callBack
                    , GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    if (string.IsNullOrEmpty(_callBack))
                    {
                        queryResult.State = 0;
                        queryResult.Desc = "纳华算返回内容为空";
                    }
                    else
                    {
                        _resultInfo = Tiger.Global.JsonTools.JavaJsonToObject<NaHuaSuanResultInfo>(_callBack);

                        if (_resultInfo == null)
                        {
                            queryResult.State = 0;
                            queryResult.Desc = "纳华算返回内容解析失败：" + _request;
                        }
                        else
                        {
                            int code = _resultInfo.code;

                            if (code == 1)
                            {
                                // As in payment, an accepted reply without data reports State 1
                                // and is logged, leaving TradeNO unset.
                                if (_resultInfo.data == null)
                                {
                                    queryResult.State = 1;
                                    queryResult.Desc = "微B2C付款成功" + _resultInfo.msg;

                                    GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanPayHelper返回数据错误", "订单数据为空：" + _callBack);
                                }
                                else
                                {
                                    queryResult.TradeNO = _resultInfo.data.orderNo;
                                    queryResult.Desc = _resultInfo.msg;

                                    // The query maps pay states with the same numbers as payment:
                                    // Success to 1, Waitting to 2, Failed to 3; other values leave
                                    // State as the new object set it.
                                    switch (_resultInfo.data.payState)
                                    {
                                        case PayState.Success:
                                            queryResult.State = 1;
                                            break;
                                        case PayState.Failed:
                                            queryResult.State = 3;
                                            break;
                                        case PayState.Waitting:
                                            queryResult.State = 2;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                queryResult.State = 0;
                                queryResult.Desc = "纳华算提供错误码：" + code + "，错误消息：" + _resultInfo.msg;
                            }
                        }
                    }
                }
                else
                {
                    queryResult.State = -1;
                    queryResult.Desc = _request;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper出异常",
                    "查询订单出异常："
                        + ex.ToString()
                    );

                queryResult = new W82QueryResult()
                {
                    State = -1,
                    Desc = ex.ToString()
                };
            }

            return queryResult;
        }
        /// <summary>
        /// 撤销订单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static W82CancelResult CancelOrder(object sheetNo)
        {
            // Cancels an order by outTradeNo. It posts to the same "barcode.jhtml" endpoint as
            // payment and query and reuses the same reply handling, with the pay state of the
            // returned order mapped onto State.
            string _request = "", _callBack = "";

            NaHuaSuanResultInfo _resultInfo = null;

            W82CancelResult cancelResult = null;

            try
            {
                StringBuilder sb = new StringBuilder();

                cancelResult = new W82CancelResult();

                sb.Append("merchantId=" + _NaHuaSuanSettingInfo.MerchantId);

                // Here body carries the sheet number, so unlike the query and refund it is part of
                // the signed text.
                sb.Append("&body=" + sheetNo);
                sb.Append("&outTradeNo=" + sheetNo);
                sb.Append("&charset=UTF-8");
                sb.Append("&version=" + _NaHuaSuanSettingInfo.Version);
                // The Replace calls run in the other order from the other methods, which gives the
                // same result because each removes different characters.
                sb.Append("&sign=" + MD5Helper.GetMD5HashFromByte(_NaHuaSuanSettingInfo.Encoding.GetBytes(sb.ToString().Trim().Replace(" ", "").Replace("\r\n", "") + _NaHuaSuanSettingInfo.Key)).ToUpper());

                if (HttpHelper.PostWebRequest(_NaHuaSuanSettingInfo.MainUrl + "barcode.jhtml"
                    , sb.ToString()
                    , _NaHuaSuanSettingInfo.Encoding
                    , ref _request
                    , ref _callBack
                    , GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    if (string.IsNullOrEmpty(_callBack))
                    {
                        cancelResult.State = 0;
                        cancelResult.Desc = "纳华算返回内容为空";
                    }
                    else
                    {
                        _resultInfo = Tiger.Global.JsonTools.JavaJsonToObject<NaHuaSuanResultInfo>(_callBack);

                        if (_resultInfo == null)
                        {
                            cancelResult.State = 0;
                            cancelResult.Desc = "纳华算返回内容解析失败：" + _request;
                        }
                        else
                        {
                            int code = _resultInfo.code;

                            if (code == 1)
                            {
                                if (_resultInfo.data == null)
                                {
                                    // An accepted cancellation with no order data is reported as
                                    // State 1 and logged under its own message.
                                    cancelResult.State = 1;
                                    cancelResult.Desc = "纳华算撤销订单成功" + _resultInfo.msg;

                                    GlobalHelper._Global.WriterErrorLogToDataBase("NaHuaSuanPayHelper返回数据错误", "撤销订单数据为空：" + _callBack);
                                }
                                else
                                {
                                    cancelResult.TradeNO = _resultInfo.data.orderNo;
                                    cancelResult.Desc = _resultInfo.msg;

                                    // State reflects the order's pay state after the call, so a
                                    // Success reply maps to 1 just as in payment.
                                    switch (_resultInfo.data.payState)
                                    {
                                        case PayState.Success:
                                            cancelResult.State = 1;
                                            break;
                                        case PayState.Failed:
                                            cancelResult.State = 3;
                                            break;
                                        case PayState.Waitting:
                                            cancelResult.State = 2;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                cancelResult.State = 0;
                                cancelResult.Desc = "纳华算提供错误码：" + code + "，错误消息：" + _resultInfo.msg;
                            }
                        }
                    }
                }
                else
                {
                    cancelResult.State = -1;
                    cancelResult.Desc = _request;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper出异常",
                    "撤销订单出异常："
                        + ex.ToString()
                    );

                cancelResult = new W82CancelResult()
                {
                    State = -1,
                    Desc = ex.ToString()
                };
            }

            return cancelResult;
        }
        /// <summary>
        /// 退货订单申请
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="orderAmount"></param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(object sheetNo, decimal orderAmount)
        {
            // Asks for a refund of orderAmount against outTradeNo by posting to the main URL plus
            // "refund.jhtml". Success is judged only by the reply code, not by any pay state.
            string _refundId = "";

            string _request = "", _callBack = "";

            W82RefundResult applyResult = null;
            try
            {
                NaHuaSuanResultInfo _resultInfo = null;

                applyResult = new W82RefundResult();

                StringBuilder sb = new StringBuilder();
                //退款请求ID
                var _id = Guid.NewGuid();
                // A fresh GUID without dashes is 32 hex characters. Each call makes a new one, so
                // calling again for the same sheet sends a different refund request id.
                _refundId = _id.ToString().Replace("-", "");

                sb.Append("service={0}&target=refund");
                sb.Append("&merchantId=" + _NaHuaSuanSettingInfo.MerchantId);
                sb.Append("&body=");
                sb.Append("&outTradeNo=" + sheetNo);
                sb.Append("&refundReqId=" + _refundId);
                sb.Append("&refundAmount=" + orderAmount);
                // The reason is sent as the literal text "Null"; notifyUrl and attach stay empty,
                // yet, unlike body, they remain in the signed text.
                sb.Append("&refundReason=Null");
                sb.Append("&charset=UTF-8");
                sb.Append("&notifyUrl=");
                sb.Append("&attach=");
                sb.Append("&version=" + _NaHuaSuanSettingInfo.Version);
                // The digest is used as GetMD5HashFromByte returns it, with no ToUpper, unlike the
                // signatures in the other methods.
                sb.Append("&sign=" + MD5Helper.GetMD5HashFromByte(_NaHuaSuanSettingInfo.Encoding.GetBytes(sb.ToString().Trim().Replace("&body=", "").Replace("\r\n", "").Replace(" ", "") + _NaHuaSuanSettingInfo.Key)));

                if (HttpHelper.PostWebRequest(_NaHuaSuanSettingInfo.MainUrl + "refund.jhtml"
                    , sb.ToString()
                    , _NaHuaSuanSettingInfo.Encoding
                    , ref _request
                    , ref _callBack
                    , GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    if (string.IsNullOrEmpty(_callBack))
                    {
                        applyResult.State = 0;
                        applyResult.Desc = "纳华算返回内容为空";
                    }
                    else
                    {
                        _resultInfo = Tiger.Global.JsonTools.JavaJsonToObject<NaHuaSuanResultInfo>(_callBack);

                        if (_resultInfo == null)
                        {
                            applyResult.State = 0;
                            applyResult.Desc = "纳华算返回内容解析失败：" + _request;
                        }
                        else if (_resultInfo.code == 1)
                        {
                            // An accepted reply is read through data without a null check, so a
                            // reply with code 1 and no data throws here and ends as State -1
                            // through the catch.
                            applyResult.TradeNO = _resultInfo.data.orderNo;
                            applyResult.Desc = _resultInfo.msg;
                            applyResult.State = 1;
                        }
                        else
                        {
                            // Any code other than 1 is reported as State 0 with the server's code
                            // and message.
                            applyResult.State = 0;

                            applyResult.Desc = "纳华算提供错误码：" + _resultInfo.code + "，错误消息：" + _resultInfo.msg;
                        }
                    }
                }
                else
                {
                    applyResult.State = -1;
                    applyResult.Desc = _request;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper出异常",
                    "退款申请出异常："
                        + ex.ToString()
                    );

                applyResult = new W82RefundResult { State = -1, Desc = ex.ToString() };
            }

            return applyResult;
        }
        /// <summary>
        /// 订单同步
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="vipMobile"></param>
        /// <param name="createTime"></param>
        /// <param name="payTime"></param>
        /// <param name="otherAmount"></param>
        /// <param name="nahuasuanAmount"></param>
        /// <param name="totalAmount"></param>
        /// <param name="payAmount"></param>
        /// <param name="itemString"></param>
        /// <returns></returns>
        public static W82OrderResult NaHuaSuanSyncOrder(object sheetNo, object vipMobile, object createTime, object payTime,
            decimal otherAmount, decimal nahuasuanAmount, decimal totalAmount, decimal payAmount, object itemString)
        {
            // Reports a finished sale to the shop's sync endpoint. Unlike the other methods, it
            // sends one JSON order inside a form field and signs only the timestamp query with the
            // shop key.
            string _request = "", _callBack = "";

            NaHuaSuanResultSyncInfo _resultInfo = null;

            W82OrderResult orderResult = null;
            try
            {
                orderResult = new W82OrderResult();

                StringBuilder sb = new StringBuilder();
                // The JSON is assembled by hand: nahuasuanAmount, createTime, payTime and the text
                // fields are quoted, while the other amounts are written as bare numbers in
                // current-culture format.
                sb.Append("\"nahuasuanAmount\":\"" + nahuasuanAmount + "\",");
                sb.Append("\"createTime\":\"" + createTime + "\",");
                sb.Append("\"otherAmount\":" + otherAmount + ",");
                sb.Append("\"payAmount\":" + payAmount + ",");
                sb.Append("\"payTime\":\"" + payTime + "\",");
                // body is inserted without quotes, so itemString must already be a JSON value;
                // null or empty becomes the bare token Null.
                sb.Append("\"body\":" + (string.IsNullOrEmpty((string)itemString) ? "Null" : itemString) + ",");
                sb.Append("\"shopId\":\"" + _NaHuaSuanSettingInfo.ShopID + "\",");
                sb.Append("\"shopName\":\"" + _NaHuaSuanSettingInfo.ShopName + "\",");
                sb.Append("\"totalAmount\":" + totalAmount + ",");
                sb.Append("\"outTradeNo\":\"" + sheetNo + "\",");
                sb.Append("\"vipMobile\":\"" + vipMobile + "\"");

                object _url = _NaHuaSuanSettingInfo.SyncUrl;

                // The timestamp has 14 digits in year-month-day-hour-minute-second order, taken
                // from local time at the moment of the call.
                string _pathAndQuery = "?timestamp=" + DateTime.Now.ToString("yyyyMMddHHmmss");

                // The order is wrapped in a one-element array, giving the form value
                // orderList=[{...}].
                string _value = "orderList=[{" + sb.ToString() + "}]";

                // The signed text is the query so far followed by "key=" and the shop key with no
                // separator, for example "?timestamp=" plus 14 digits plus "key=" plus ShopKey.
                // Its upper-case MD5 is appended as the sign parameter, and the JSON goes in the
                // body through PostWebRequests.
                if (HttpHelper.PostWebRequests(_url + "/api/syncOrder.json" + _pathAndQuery + "&sign=" + MD5Helper.GetMD5HashFromByte(_NaHuaSuanSettingInfo.Encoding.GetBytes(_pathAndQuery + "key=" + _NaHuaSuanSettingInfo.ShopKey)).ToUpper(), _value, _NaHuaSuanSettingInfo.Encoding, ref _request, ref _callBack, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    if (string.IsNullOrEmpty(_callBack))
                    {
                        orderResult.State = 0;
                        orderResult.Desc = "纳华算返回内容为空";
                    }
                    else
                    {
                        _resultInfo = Tiger.Global.JsonTools.JavaJsonToObject<NaHuaSuanResultSyncInfo>(_callBack);

                        if (_resultInfo == null)
                        {
                            orderResult.State = 0;
                            orderResult.Desc = "纳华算返回内容解析失败：" + _request;
                        }
                        else if (_resultInfo.errCode == 0)
                        {
                            orderResult.State = 1;
                            // On success the description holds the payAdFee value as text and
                            // TradeNO the server's order number; a missing result object throws
                            // here and ends as State -1.
                            orderResult.Desc = _resultInfo.result.payAdFee.ToString();
                            orderResult.TradeNO = _resultInfo.result.orderNum;
                        }
                        else
                        {
                            orderResult.State = 0;
                            orderResult.Desc = "纳华算提供错误码：" + _resultInfo.errCode + "，错误消息：" + _resultInfo.errMsg;
                        }
                    }
                }
                else
                {
                    // A failed post keeps the object and reports State -1 with the text the helper
                    // returned in _request.
                    orderResult.State = -1;

                    orderResult.Desc = _request;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase(
                    "NaHuaSuanPayHelper出异常",
                    "订单同步出异常："
                        + ex.ToString()
                    );

                // The catch replaces the result entirely, so callers get only State -1 and the
                // exception text, never a partially filled order.
                orderResult = new W82OrderResult() { State = -1, Desc = ex.ToString() };
            }

            return orderResult;
        }

    }
}
