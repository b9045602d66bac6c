/*
 * Builds signed requests to the payment gateway for barcode payment, order query and refund, posts
 * them, and turns the gateway's reply into the middleware's common result types. Each request
 * method fills a parameter dictionary from Config._UMPaySettingInfo and signs it through
 * GetSignStr and NormalSignUtil.HmacSign. It then posts the key=value text from GetParmStr to the
 * configured MainUrl, splits the '&'-separated reply into a dictionary and maps res_code to a
 * W82OrderResultState. A failed post, a reply without res_code, or any exception yields State -1
 * with explanatory text in Desc, and exceptions are also written to the database error log.
 * Reversal and daily order detail send nothing and return -1 at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using System.Xml;
using Tiger.Global;
using Tiger.MiddleWare.Service.BLL.UMPay;

using TigerData.Client.Model;

namespace Tiger.MiddleWare.Service.BLL.UMPay
{
    /// <summary>
    /// 用于联系MiddleWare跟UMPay交互中间的封装调用方法，用于将联联的专有属性封装转换成MiddleWare所需的通用属性类
    /// </summary>
    public class NormalUMPayHelper
    {
        /// <summary>
        /// 获取签名字符串
        /// </summary>
        /// <param name="parms">提交参数集合</param>
        /// <returns>签名字符串</returns>
        private static string GetSignStr(Dictionary<string, object> parms)
        {
            // Values are appended with no keys or separators, in the dictionary's enumeration
            // order, so the signature depends on the order in which parameters were added. Empty
            // strings add nothing and the int amount adds its digits: merchant "M1", request "R9"
            // and amount 1234 give "M1R91234".
            string result = "";
            foreach (KeyValuePair<string, object> item in parms)
            {
                result += item.Value;

            }
            return result;
        }

        /// <summary>
        /// 获取参数字符串
        /// </summary>
        /// <param name="parms">提交参数集合</param>
        /// <returns>参数字符串</returns>
        private static string GetParmStr(Dictionary<string, object> parms)
        {
            // Builds the posted body as one key=value pair per line, with no URL encoding of keys
            // or values. For example, charset UTF-8 followed by amount 1234 gives
            // "charset=UTF-8\namount=1234". An empty dictionary gives "".
            string result = "";
            foreach (KeyValuePair<string, object> item in parms)
            {
                if (result != "")
                {
                    result += "\n";
                }
                result += item.Key + "=" + item.Value;
            }
            return result;
        }

        /// <summary>
        /// 联联提交下单申请及支付申请
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <param name="amount">支付金额</param>
        /// <param name="userBarcode">支付条码</param>
        /// <returns></returns>
        public static W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            try
            {
                DateTime time = DateTime.Now;
                Dictionary<string, object> parms = new Dictionary<string, object>();

                // "1" stays as the charset value when the configured encoding equals neither UTF-8
                // nor the GBK encoding returned by Encoding.GetEncoding.
                string charset = "1";
                if (Config._UMPaySettingInfo.Encoding == Encoding.UTF8)
                {
                    charset = "UTF-8";
                }
                else if (Config._UMPaySettingInfo.Encoding == Encoding.GetEncoding("gbk"))
                {
                    charset = "GBK";
                }

                parms.Add("charset", charset);
                // Keys with empty values are still posted as "key=" lines, and they add nothing to
                // the sign string.
                parms.Add("notify_url", "");
                parms.Add("merchant_id", Config._UMPaySettingInfo.MerchantId);
                parms.Add("req_no", sheetNo);

                parms.Add("Version", "3.3");
                parms.Add("service_id", Config._UMPaySettingInfo.SubmitOrderPayCode);

                parms.Add("pay_type", "02");
                parms.Add("user_id", "");
                // The sign slot is added empty here so that its place among the posted lines is
                // fixed before signing; the signing step overwrites the value in place.
                parms.Add("sign", "");

                // The amount is sent in the smallest currency unit, so 12.34 becomes 1234.
                // Convert.ToInt32 rounds a fractional result to the nearest even integer. An
                // amount too large for int throws OverflowException, which the catch turns into
                // State -1.
                parms.Add("amount", Convert.ToInt32(amount * 100));
                parms.Add("device_info", "1");
                // expire_time is the moment of the call, formatted as a 14-digit year-to-second
                // stamp.
                parms.Add("expire_time", time.ToString("yyyyMMddHHmmss"));

                // sheetNo serves as both req_no and order_id, so repeating a call for one sheet
                // repeats both values.
                parms.Add("order_id", sheetNo);

                parms.Add("trade_cls", "WWW");
                parms.Add("period", "1");
                parms.Add("commodity_info", itemString);

                parms.Add("bank_type", "");
                parms.Add("card_org", "");

                parms.Add("auth_code", userBarcode);
                parms.Add("store_id", "0");
                parms.Add("terminal_id", "0");
                parms.Add("goods_tag", "0");
                parms.Add("attach", "0");
                parms.Add("operator_id", cashierNo);

                // Signing runs after every other key is present, and the still-empty sign value
                // contributes nothing to the concatenation. The string goes through the
                // one-argument HmacSign, and that result is signed again with DataKey. The indexer
                // then replaces the value without changing its position in the posted body.
                parms["sign"] = NormalSignUtil.HmacSign(NormalSignUtil.HmacSign(GetSignStr(parms)), Config._UMPaySettingInfo.DataKey);
                string ResultStr = "";
                string ReultHtml = "";
                // PostWebRequest's result picks the branch. On true, the reply body is read from
                // ReultHtml. On false, the text it left in ResultStr is returned as Desc with
                // State -1.
                if (Tiger.Global.HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(parms), Config._UMPaySettingInfo.Encoding, ref ResultStr, ref  ReultHtml, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    // The raw body is kept for splitting, because decoding first would turn
                    // encoded '&' or '=' inside a value into separators. The decoded copy serves
                    // only as the fallback message.
                    string rawHtml = ReultHtml;
                    ReultHtml = HttpUtility.UrlDecode(ReultHtml);
                    string[] ResultList = rawHtml.Split('&');
                    Dictionary<string, string> Result = new Dictionary<string, string>();
                    for (int i = 0; i < ResultList.Length; i++)
                    {
                        string keyStr = ResultList[i];
                        // Each pair is split on '=' and both halves are URL-decoded. Only the
                        // first two pieces are used, so a value containing a literal '=' is cut
                        // there. A segment without '=' throws IndexOutOfRangeException and a
                        // repeated key throws ArgumentException, and both end in the catch with
                        // State -1.
                        Result.Add(HttpUtility.UrlDecode(keyStr.Split('=')[0]), HttpUtility.UrlDecode(keyStr.Split('=')[1]));
                    }

                    W82OrderResult returnResult = new W82OrderResult();
                    if (Result.ContainsKey("res_code"))
                    {
                        // The trimmed res_msg is preferred; without it, the whole decoded body
                        // becomes Desc.
                        string msg = ReultHtml;
                        if (Result.ContainsKey("res_msg"))
                        {
                            msg = Result["res_msg"].Trim();
                        }

                        string resCode = Result["res_code"];
                        W82OrderResultState state;
                        // Payment maps "0000" to Success and both "0001" and "0002" to
                        // WAIT_PAYING; any other code, for example "1001", maps to Fail.
                        if (resCode == "0000")
                        {
                            state = W82OrderResultState.Success;
                        }
                        else if (resCode == "0001" || resCode == "0002")
                        {
                            state = W82OrderResultState.WAIT_PAYING;
                        }
                        else
                        {
                            state = W82OrderResultState.Fail;
                        }

                        returnResult.State = (int)state;
                        returnResult.Desc = msg;

                        return returnResult;
                    }

                    // A reply that parses but has no res_code gets -1 instead of a mapped state,
                    // with the decoded body appended to a fixed prefix.
                    returnResult.State = -1;
                    returnResult.Desc = "无相关返回信息：" + ReultHtml;
                    return returnResult;
                }

                W82OrderResult failResult = new W82OrderResult();
                failResult.State = -1;
                failResult.Desc = ResultStr;
                return failResult;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is both logged and returned
                // in Desc.
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayWebHelper", "SubmitOrderAndPay Exception: " + ex.ToString());
                
                
                W82OrderResult returnResult = new W82OrderResult();
                returnResult.State = -1;
                returnResult.Desc = ex.ToString();

                return returnResult;
            }
        }

        /// <summary>
        /// 根据节点名获取值
        /// </summary>
        /// <param name="nodeName">节点名</param>
        /// <returns></returns>
        private static string GetXmlNodeValue(object nodeName, object node)
        {
            try
            {
                // nodeName is used as an XPath relative to node and the match's InnerXml is
                // returned, so any markup inside it is kept. If node is not an XmlNode, or nothing
                // matches, the resulting exception is caught and its text is returned in place of
                // a value.
                XmlNode ret = (node as XmlNode).SelectSingleNode(nodeName as string);
                return ret.InnerXml;
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        /// <summary>
        /// 联联查询订单接口
        /// </summary>
        /// <param name="sheetNo">订单号</param>
        /// <returns></returns>
        public static W82QueryResult QueryOrder(string sheetNo)
        {
            try
            {
                DateTime time = DateTime.Now;
                Dictionary<string, object> parms = new Dictionary<string, object>();

                parms.Add("merchant_id", Config._UMPaySettingInfo.MerchantId);
                // Here req_no is the call time to the millisecond (17 digits) and is separate from
                // order_id, so two requests made in the same millisecond share it.
                parms.Add("req_no", time.ToString("yyyyMMddHHmmssfff"));

                parms.Add("Version", "3.3");
                parms.Add("service_id", Config._UMPaySettingInfo.QueryOrderCode);

                parms.Add("pay_type", "01");
                parms.Add("order_id", sheetNo);
                parms.Add("user_id", "");

                // sign is computed before it exists in the dictionary, so the sign string covers
                // only the preceding values, and sign becomes the last line of the posted body.
                parms.Add("sign", NormalSignUtil.HmacSign(NormalSignUtil.HmacSign(GetSignStr(parms)), Config._UMPaySettingInfo.DataKey));
                string ResultStr = "";
                string ReultHtml = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(parms), Config._UMPaySettingInfo.Encoding, ref ResultStr, ref  ReultHtml, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    string rawHtml = ReultHtml;
                    ReultHtml = HttpUtility.UrlDecode(ReultHtml);
                    string[] ResultList = rawHtml.Split('&');
                    Dictionary<string, string> Result = new Dictionary<string, string>();
                    for (int i = 0; i < ResultList.Length; i++)
                    {
                        string keyStr = ResultList[i];
                        Result.Add(HttpUtility.UrlDecode(keyStr.Split('=')[0]), HttpUtility.UrlDecode(keyStr.Split('=')[1]));
                    }

                    if (Result.ContainsKey("res_code"))
                    {
                        string msg = ReultHtml;
                        if (Result.ContainsKey("res_msg"))
                        {
                            msg = Result["res_msg"].Trim();
                        }

                        string resCode = Result["res_code"];
                        W82OrderResultState state;
                        // Unlike payment, a query treats only "0001" as waiting, so "0002" maps to
                        // Fail here.
                        if (resCode == "0000")
                        {
                            state = W82OrderResultState.Success;
                        }
                        else if (resCode == "0001")
                        {
                            state = W82OrderResultState.WAIT_PAYING;
                        }
                        else
                        {
                            state = W82OrderResultState.Fail;
                        }

                        W82QueryResult returnResult = new W82QueryResult();
                        returnResult.State = (int)state;
                        returnResult.Desc = msg;

                        return returnResult;
                    }

                    W82QueryResult noCodeResult = new W82QueryResult();
                    noCodeResult.State = -1;
                    noCodeResult.Desc = "无相关返回信息：" + ReultHtml;
                    return noCodeResult;
                }

                W82QueryResult failResult = new W82QueryResult();
                failResult.State = -1;
                failResult.Desc = ResultStr;
                return failResult;
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayWebHelper", "QueryOrder Exception: " + ex.ToString());
              
                W82QueryResult returnResult = new W82QueryResult();
                returnResult.State = -1;
                returnResult.Desc = ex.ToString();

                return returnResult;
            }
        }

        /// <summary>
        /// 联联退货接口
        /// </summary>
        /// <param name="sheetNo">原订单号</param>
        /// <param name="orderAmount">原订单金额</param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(string sheetNo, decimal orderAmount)
        {
            try
            {
                DateTime time = DateTime.Now;
                Dictionary<string, object> parms = new Dictionary<string, object>();

                parms.Add("merchant_id", Config._UMPaySettingInfo.MerchantId);
                // req_no is time-based as in QueryOrder, while order_id carries the original sheet
                // number.
                parms.Add("req_no", time.ToString("yyyyMMddHHmmssfff"));

                parms.Add("Version", "3.3");
                parms.Add("service_id", Config._UMPaySettingInfo.RefundOrderCode);

                parms.Add("pay_type", "01");
                parms.Add("order_id", sheetNo);
                // Same conversion to the smallest unit as payment: the given amount is sent whole,
                // and no separate refund amount parameter is added.
                parms.Add("amount", Convert.ToInt32(orderAmount * 100));
                parms.Add("user_id", "");

                parms.Add("sign", NormalSignUtil.HmacSign(NormalSignUtil.HmacSign(GetSignStr(parms)), Config._UMPaySettingInfo.DataKey));
                string ResultStr = "";
                string ReultHtml = "";
                if (Tiger.Global.HttpHelper.PostWebRequest(Config._UMPaySettingInfo.MainUrl, GetParmStr(parms), Config._UMPaySettingInfo.Encoding, ref ResultStr, ref  ReultHtml, GlobalHelper._Global._MiddleWareArgs.HttpsTls))
                {
                    string rawHtml = ReultHtml;
                    ReultHtml = HttpUtility.UrlDecode(ReultHtml);
                    string[] ResultList = rawHtml.Split('&');
                    Dictionary<string, string> Result = new Dictionary<string, string>();
                    for (int i = 0; i < ResultList.Length; i++)
                    {
                        string keyStr = ResultList[i];
                        Result.Add(HttpUtility.UrlDecode(keyStr.Split('=')[0]), HttpUtility.UrlDecode(keyStr.Split('=')[1]));
                    }

                    if (Result.ContainsKey("res_code"))
                    {
                        string msg = ReultHtml;
                        if (Result.ContainsKey("res_msg"))
                        {
                            msg = Result["res_msg"].Trim();
                        }

                        W82OrderResultState ReState;
                        // Refunds have no waiting state: any code other than "0000", including
                        // "0001", maps to Fail.
                        if (Result["res_code"] == "0000")
                        {
                            ReState = W82OrderResultState.Success;
                        }
                        else
                        {
                            ReState = W82OrderResultState.Fail;
                        }

                        W82RefundResult returnResult = new W82RefundResult();
                        returnResult.State = (int)ReState;
                        returnResult.Desc = msg;

                        return returnResult;
                    }

                    W82RefundResult noCodeResult = new W82RefundResult();
                    noCodeResult.State = -1;
                    noCodeResult.Desc = "无相关返回信息：" + ReultHtml;
                    return noCodeResult;
                }

                W82RefundResult failResult = new W82RefundResult();
                failResult.State = -1;
                failResult.Desc = ResultStr;
                return failResult;
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("UMPayWebHelper", "RefundOrder Exception: " + ex.ToString());
               
                W82RefundResult returnResult = new W82RefundResult();
                returnResult.State = -1;
                returnResult.Desc = ex.ToString();

                return returnResult;
            }
        }

        /// <summary>
        /// 联联冲正订单
        /// </summary>
        /// <param name="sheetNo">原订单号</param>
        /// <param name="orderAmount">原订单金额</param>
        /// <returns></returns>
        public static W82RefundResult ReverseOrder(string sheetNo, decimal orderAmount)
        {
            // No request is made and both parameters are ignored; callers always get State -1 with
            // a fixed message saying the service is not offered.
            W82RefundResult returnResult = new W82RefundResult();
            returnResult.State = -1;
            returnResult.Desc = "联联无该服务";

            return returnResult;
        }

        /// <summary>
        /// 联联获取某天的订单信息
        /// </summary>
        /// <param name="orderDate">那天的日期</param>
        /// <returns></returns>
        public static W82RefundResult UMPayGetOrderDetail(string orderDate)
        {
            // As with reversal, orderDate is ignored and nothing is sent; the result is a
            // W82RefundResult with State -1 and the same fixed message.
            W82RefundResult returnResult = new W82RefundResult();
            returnResult.State = -1;
            returnResult.Desc = "联联无该服务";

            return returnResult;
        }

    }
}
