/*
 * Sends payment requests to a scan-to-pay gateway: charging a customer's payment barcode,
 * querying, refunding and reversing an order, and fetching order details for a date. Each public
 * method builds a dictionary of request fields and signs the key-sorted "key=value&..." string
 * with SignUtil.sign. The signature is stored as nonceStr, and all fields are then sent as escaped
 * XML under an xml root to a URL taken from Config._UMPaySettingInfo. For the pay, query, refund
 * and reverse calls, the reply's WXPScanResultResponse node is read and errCode is mapped to a
 * W82OrderResultState. A failed post or any exception yields State -1 with the error text, and
 * exceptions are also logged to the database, so no public method throws.
 */
using System;
using System.Linq;
using Tiger.Global;
using Tiger.Alipay.Trade;
using System.Xml;
using System.Security;
using Tiger.MiddleWare.Business;
using System.Collections.Generic;
using Tiger.Utility;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.MiddleWare.Models;
namespace Tiger.MiddleWare.Service.BLL.UMPay
{
    /// <summary>
    /// 被扫支持
    /// </summary>
    public class OtherUMPayHelper
    {


        /// <summary>
        /// 支付(付款码)---提交订单并支付
        /// </summary>
        /// <param name="sheetNo">单据号</param>
        /// <param name="subject">标题</param>
        /// <param name="amount">总金额</param>
        /// <param name="attachAmount">附加金额</param>
        /// <param name="userBarcode">条码</param>
        /// <param name="cashierNo">门店收款人</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="terminalID">设备ID</param>
        /// <param name="itemString">商品</param>
        /// <returns></returns>
        public static W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            string strResp = "";
            string errInfo = "";
            W82OrderResult result;
            XmlNode node;
            string errCode;
            W82OrderResultState state;
            string errMsg;
            try
            {
                // The time is read once so that tradeDate, timestamp, reqTime and batchNo all
                // describe the same instant, even if the clock ticks while the fields are being
                // added.
                DateTime dtNow = DateTime.Now;
                Dictionary<string, object> objDic = new Dictionary<string, object>();
                // The amount goes to the gateway as whole cents, for example 12.34 becomes 1234.
                // Convert.ToInt32 rounds a fractional cent to the nearest value, sending halves to
                // even. An amount above int.MaxValue/100 throws OverflowException, which the catch
                // below turns into State -1.
                objDic.Add("totalAmount", Convert.ToInt32(amount * 100));
                objDic.Add("attach", "");
                objDic.Add("deviceInfo", Config._UMPaySettingInfo.Channel);
                objDic.Add("subject", "");
                objDic.Add("limitPay", "0");
                objDic.Add("tradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("secKey", Config._UMPaySettingInfo.SubmitOrderPayCode);
                objDic.Add("orgNo", Config._UMPaySettingInfo.MerchantId);
                objDic.Add("timestamp", dtNow.ToString("yyyyMMddHHmmss"));
                // batchNo holds the same yyMMdd text as tradeDate.
                objDic.Add("batchNo", dtNow.ToString("yyMMdd"));
                objDic.Add("outTradeNo", sheetNo);
                objDic.Add("detail", itemString);
                objDic.Add("timeoutExpress", Config._UMPaySettingInfo.WaitTime);
                objDic.Add("profitSharing", "0");
                objDic.Add("body", "");
                objDic.Add("reqTime", dtNow.ToString("yyyyMMddHHmmssfff"));
                objDic.Add("authCode", userBarcode);
                objDic.Add("goodsTag", "");
                // The signature covers every field added before this line, in sorted key order.
                // nonceStr must therefore be the last field added, because any field added after
                // it would be sent but not signed.
                objDic.Add("nonceStr", SignUtil.sign(GetSignStr(objDic)));
                // PostWebRequest returns false when the request itself fails and fills errInfo.
                // When it returns true, strResp holds the response body.
                if (HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(objDic), Config._UMPaySettingInfo.Encoding, ref errInfo, ref strResp, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    XmlDocument xd = new XmlDocument();
                    // With no resolver, LoadXml does not fetch DTDs or external entities named in
                    // the response.
                    xd.XmlResolver = null;
                    xd.LoadXml(strResp);
                    // If the reply's root element has another name, node is null. GetXmlNodeValue
                    // then returns exception text, which matches no code below, so the state
                    // becomes PAY_FAIL.
                    node = xd.SelectSingleNode("/WXPScanResultResponse");
                    errCode = GetXmlNodeValue("errCode", node);
                    // errCode "0" is a completed payment. "1" and "2" map to PAY_SC_CONFIRM, the
                    // not-yet-confirmed state that QueryOrder also reports, and any other text,
                    // including a missing node, is PAY_FAIL. For example, "2" gives
                    // PAY_SC_CONFIRM.
                    if (errCode == "0")
                    {
                        state = W82OrderResultState.PAY_SUCCESS;
                    }
                    else if (errCode == "1" || errCode == "2")
                    {
                        state = W82OrderResultState.PAY_SC_CONFIRM;
                    }
                    else
                    {
                        state = W82OrderResultState.PAY_FAIL;
                    }
                    errMsg = GetXmlNodeValue("errMsg", node);
                    result = new W82OrderResult();
                    result.State = (int)state;
                    // Desc joins the raw code and message with a pipe, for example "0|" followed
                    // by the gateway's message, so callers can split it back apart.
                    result.Desc = errCode + "|" + errMsg;
                }
                else
                {
                    result = new W82OrderResult();
                    // State -1 with the transport error text marks a request that never produced a
                    // response to parse.
                    result.State = -1;
                    result.Desc = errInfo;
                }
            }
            catch (Exception ex)
            {
                // The full exception is logged and also returned in Desc, so callers get a result
                // object instead of an exception.
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayHelper", "SubmitOrderAndPay:" + ex.ToString());
                result = new W82OrderResult();
                result.State = -1;
                result.Desc = ex.ToString();
            }
            return result;
        }

        /// <summary>
        /// 获取Xml节点值
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private static string GetXmlNodeValue(object nodeName, object node)
        {
            // The name is an XPath that is resolved relative to node, so a plain name selects a
            // direct child. The method returns that child's InnerXml, which includes markup if the
            // child has child elements. A null node, a node that is not an XmlNode, or a missing
            // child throws inside the try. The exception text is then returned, so a comparison
            // with "0" or "SUCCESS" simply fails rather than the caller having to handle an
            // exception.
            try
            {
                return (node as XmlNode).SelectSingleNode(nodeName as string).InnerXml;
            }
            catch (Exception x)
            {
                return x.ToString();
            }
        }

        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <returns></returns>
        public static W82QueryResult QueryOrder(string sheetNo)
        {
            string strResp = "";
            string errInfo = "";
            W82QueryResult result;
            XmlNode node;
            string errCode;
            W82OrderResultState state;
            string errMsg;
            try
            {
                DateTime dtNow = DateTime.Now;
                Dictionary<string, object> objDic = new Dictionary<string, object>();
                // The query is signed with its own configured code and carries only the order
                // number with the usual time and merchant fields; no amount is sent.
                objDic.Add("secKey", Config._UMPaySettingInfo.QueryOrderCode);
                objDic.Add("timestamp", dtNow.ToString("yyyyMMddHHmmss"));
                objDic.Add("tradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("reqTime", dtNow.ToString("yyyyMMddHHmmssfff"));
                objDic.Add("orgNo", Config._UMPaySettingInfo.MerchantId);
                objDic.Add("deviceInfo", Config._UMPaySettingInfo.Channel);
                objDic.Add("batchNo", dtNow.ToString("yyMMdd"));
                objDic.Add("outTradeNo", sheetNo);
                objDic.Add("nonceStr", SignUtil.sign(GetSignStr(objDic)));
                if (HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(objDic), Config._UMPaySettingInfo.Encoding, ref errInfo, ref strResp, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.LoadXml(strResp);
                    node = xd.SelectSingleNode("/WXPScanResultResponse");
                    errCode = GetXmlNodeValue("errCode", node);
                    if (errCode == "0")
                    {
                        state = W82OrderResultState.PAY_SC_CONFIRM;
                        // With errCode "0", the state starts at PAY_SC_CONFIRM (not yet paid) and
                        // becomes PAY_SUCCESS only when tradeStatus reads exactly "SUCCESS".
                        if (GetXmlNodeValue("tradeStatus", node) == "SUCCESS")
                        {
                            state = W82OrderResultState.PAY_SUCCESS;
                        }
                    }
                    else
                    {
                        // Unlike payment, the query has no separate branch for codes "1" or "2".
                        // Every non-zero errCode counts as PAY_FAIL.
                        state = W82OrderResultState.PAY_FAIL;
                    }
                    errMsg = GetXmlNodeValue("errMsg", node);
                    result = new W82QueryResult();
                    result.State = (int)state;
                    result.Desc = errCode + "|" + errMsg;
                }
                else
                {
                    result = new W82QueryResult();
                    result.State = -1;
                    result.Desc = errInfo;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayHelper", "QueryOrder:" + ex.ToString());
                result = new W82QueryResult();
                result.State = -1;
                result.Desc = ex.ToString();
            }
            return result;
        }

        /// <summary>
        ///  退单
        /// </summary>
        /// <param name="sheetNo">单据号</param>
        /// <param name="orderAmount">单据金额</param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(string sheetNo, decimal orderAmount)
        {
            string strResp = "";
            string errInfo = "";
            W82RefundResult result;
            XmlNode node;
            string errCode;
            W82OrderResultState state;
            string errMsg;
            try
            {
                DateTime dtNow = DateTime.Now;
                Dictionary<string, object> objDic = new Dictionary<string, object>();
                // The refund uses its own configured code as secKey, separate from the pay and
                // query codes.
                objDic.Add("secKey", Config._UMPaySettingInfo.RefundOrderCode);
                objDic.Add("timestamp", dtNow.ToString("yyyyMMddHHmmss"));
                objDic.Add("tradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("reqTime", dtNow.ToString("yyyyMMddHHmmssfff"));
                objDic.Add("orgNo", Config._UMPaySettingInfo.MerchantId);
                objDic.Add("deviceInfo", Config._UMPaySettingInfo.Channel);
                objDic.Add("outTradeNo", sheetNo);
                // The refund amount is converted to cents the same way as the pay amount, for
                // example 5.00 becomes 500. It is subject to the same overflow case.
                objDic.Add("refundAmount", Convert.ToInt32(orderAmount * 100));
                // A new 32-character hex GUID is generated on each call, so repeating the same
                // refund sends a request with a different outRequestNo.
                objDic.Add("outRequestNo", Guid.NewGuid().ToString().Replace("-", ""));
                // batchNo is the six characters of sheetNo starting at index 4, for example
                // "ABCD123456XY" gives "123456". A sheetNo shorter than 10 characters throws
                // ArgumentOutOfRangeException, which is caught and returned as State -1.
                objDic.Add("batchNo", sheetNo.Substring(4, 6));
                // The refund reason is a fixed text sent with every refund.
                objDic.Add("refundReason", "线下款项退回");
                objDic.Add("nonceStr", SignUtil.sign(GetSignStr(objDic)));
                if (HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(objDic), Config._UMPaySettingInfo.Encoding, ref errInfo, ref strResp, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.LoadXml(strResp);
                    node = xd.SelectSingleNode("/WXPScanResultResponse");
                    errCode = GetXmlNodeValue("errCode", node);
                    // Only errCode "0" counts as a successful refund; every other code, or a
                    // missing node, is PAY_FAIL.
                    if (errCode == "0")
                    {
                        state = W82OrderResultState.PAY_SUCCESS;
                    }
                    else
                    {
                        state = W82OrderResultState.PAY_FAIL;
                    }
                    errMsg = GetXmlNodeValue("errMsg", node);
                    result = new W82RefundResult();
                    result.State = (int)state;
                    result.Desc = errCode + "|" + errMsg;
                }
                else
                {
                    result = new W82RefundResult();
                    result.State = -1;
                    result.Desc = errInfo;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayHelper", "RefundOrder:" + ex.ToString());
                result = new W82RefundResult();
                result.State = -1;
                result.Desc = ex.ToString();
            }
            return result;
        }

        /// <summary>
        /// 作废单据
        /// </summary>
        /// <param name="sheetNo">单据号</param>
        /// <param name="orderAmount">单据金额</param>
        /// <returns></returns>
        public static W82RefundResult ReverseOrder(string sheetNo, decimal orderAmount)
        {
            string strResp = "";
            string errInfo = "";
            W82RefundResult result;
            XmlNode node;
            string errCode;
            W82OrderResultState state;
            string errMsg;
            try
            {
                DateTime dtNow = DateTime.Now;
                Dictionary<string, object> objDic = new Dictionary<string, object>();
                // The reversal is signed with its own configured code.
                objDic.Add("secKey", Config._UMPaySettingInfo.ReverseOrderCode);
                objDic.Add("timestamp", dtNow.ToString("yyyyMMddHHmmss"));
                objDic.Add("tradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("reqTime", dtNow.ToString("yyyyMMddHHmmssfff"));
                objDic.Add("orgNo", Config._UMPaySettingInfo.MerchantId);
                objDic.Add("deviceInfo", Config._UMPaySettingInfo.Channel);
                objDic.Add("outTradeNo", sheetNo);
                // oriTradeDate is built from today's date, not from the order being reversed.
                objDic.Add("oriTradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("nonceStr", SignUtil.sign(GetSignStr(objDic)));
                if (HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(objDic), Config._UMPaySettingInfo.Encoding, ref errInfo, ref strResp, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.LoadXml(strResp);
                    node = xd.SelectSingleNode("/WXPScanResultResponse");
                    errCode = GetXmlNodeValue("errCode", node);
                    // As with refunds, only "0" maps to PAY_SUCCESS and everything else maps to
                    // PAY_FAIL.
                    if (errCode == "0")
                    {
                        state = W82OrderResultState.PAY_SUCCESS;
                    }
                    else
                    {
                        state = W82OrderResultState.PAY_FAIL;
                    }
                    errMsg = GetXmlNodeValue("errMsg", node);
                    result = new W82RefundResult();
                    result.State = (int)state;
                    result.Desc = errCode + "|" + errMsg;
                }
                else
                {
                    result = new W82RefundResult();
                    result.State = -1;
                    result.Desc = errInfo;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayHelper", "ReverseOrder:" + ex.ToString());
                result = new W82RefundResult();
                result.State = -1;
                result.Desc = ex.ToString();
            }
            return result;
        }

        /// <summary>
        /// 获取签名串,Key值按升序排序
        /// </summary>
        /// <param name="parms"></param>
        /// <returns></returns>
        private static string GetSignStr(Dictionary<string, object> parms)
        {
            // Entries are ordered with the default string comparer, so this order must match the
            // one GetParmStr uses and the one the gateway expects. For example, {b=2, a=1} gives
            // "a=1&b=2". Values are written with their default string form and are not escaped, so
            // an empty value appears as "attach=".
            var items = from objDic in parms orderby objDic.Key select objDic;
            string strSign = "";
            foreach (var objEntry in items)
            {
                // The ampersand is written before every pair except the first. This works because
                // the string is still empty only until the first non-empty key is appended.
                if (!string.IsNullOrEmpty(strSign))
                    strSign += "&";
                strSign += objEntry.Key + "=" + objEntry.Value;
            }
            return strSign;
        }
        /// <summary>
        /// 获取请求参数串,Key值按升序排序
        /// </summary>
        /// <param name="parms"></param>
        /// <returns></returns>
        private static string GetParmStr(Dictionary<string, object> parms)
        {
            // The keys are sorted the same way as in GetSignStr, so the XML fields appear in
            // signing order with nonceStr in its sorted place. Values pass through
            // SecurityElement.Escape, for example "a<b" becomes "a&lt;b", but keys are written as
            // they are.
            var items = from objDic in parms orderby objDic.Key select objDic;
            string strJson = "";
            foreach (var objEntry in items)
            {
                strJson += ("<" + objEntry.Key + ">" + SecurityElement.Escape(Convert.ToString(objEntry.Value)) + "</" + objEntry.Key + ">");
            }
            // The fields are wrapped in a single xml root element, giving a body such as
            // <xml><a>1</a><b>2</b></xml>.
            return "<xml>" + strJson + "</xml>";
        }

        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="orderDate"></param>
        /// <returns></returns>
        public static W82RefundResult UMPayGetOrderDetail(string orderDate)
        {
            string strResp = "";
            string errInfo = "";
            W82RefundResult result;
            try
            {
                DateTime dtNow = DateTime.Now;
                Dictionary<string, object> objDic = new Dictionary<string, object>();
                // This request uses a fixed literal secKey instead of a configured one.
                objDic.Add("secKey", "YOUR_SEC_KEY");
                objDic.Add("timestamp", dtNow.ToString("yyyyMMddHHmmss"));
                objDic.Add("tradeDate", dtNow.ToString("yyMMdd"));
                objDic.Add("reqTime", dtNow.ToString("yyyyMMddHHmmssfff"));
                objDic.Add("orgNo", Config._UMPaySettingInfo.MerchantId);
                objDic.Add("deviceInfo", Config._UMPaySettingInfo.Channel);
                objDic.Add("orderDate", orderDate);
                objDic.Add("nonceStr", SignUtil.sign(GetSignStr(objDic)));
                // This request goes to GetDetailUrl, not MainUrl, and carries the caller's
                // orderDate text unchanged.
                if (HttpHelper.PostWebRequest(Config._UMPaySettingInfo.GetDetailUrl, GetParmStr(objDic), Config._UMPaySettingInfo.Encoding, ref errInfo, ref strResp, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    result = new W82RefundResult();
                    // The response is not parsed here. State 1 only means the post succeeded, and
                    // the raw body is passed back in Desc for the caller to read.
                    result.State = 1;
                    result.Desc = strResp;
                }
                else
                {
                    result = new W82RefundResult();
                    result.State = -1;
                    result.Desc = errInfo;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayHelper", "UMPayGetOrderDetail:" + ex.ToString());
                result = new W82RefundResult();
                result.State = -1;
                result.Desc = ex.ToString();
            }
            return result;
        }
    }
}
