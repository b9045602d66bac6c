/*
 * Sends scan-code payments, account payments, order queries and refunds to the FuYou gateway, and
 * turns each reply into a result object carrying a numeric State. Each public method follows the
 * same four steps. It fills a parameter dictionary, sorts the keys to build both a plain key-value
 * string for signing and an XML body, and appends the signature made with
 * GlobalHandler.GetPayConfig().fuyou_key. It then URL-encodes the XML twice in Config.Charset and
 * posts it. Finally it URL-decodes the reply once, parses it with JsonTools.FromXml, and maps the
 * result code onto State. Any exception is caught and returned as a negative State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.NewHandler;
using Tiger.Utility;
using Tiger.MiddleWare.Business;

using System.Web;
using Tiger.Alipay.Trade;
using Tiger.Global;
namespace Tiger.MiddleWare.Service.BLL.FuYou
{
    /// <summary>
    /// Holds no fields. Every method builds its own request dictionary, reads merchant settings
    /// from Config and the signing key from GlobalHandler, so calls do not depend on one another's
    /// order.
    /// </summary>
    public class SubmitOrderAndPayHelper
    {
        #region 私有静态方法
        /// <summary>
        /// 判断小票类型
        /// </summary>
        /// <param name="userBarcode"></param>
        /// <returns></returns>
        static string GetPayType(object userBarcode)
        {
            // Only the first two characters of the barcode choose the type. A null barcode throws
            // NullReferenceException and one shorter than two characters throws
            // ArgumentOutOfRangeException; inside Pay both are caught and returned as State -1.
            string stramount = userBarcode.ToString().Substring(0, 2);

            // Six prefixes map to the first order type and six to the second. Any other
            // two-character start falls to OrderTypeOther, which Pay sends as-is and leaves
            // without a TradeNO prefix.
            switch (stramount)
            {
                case FuYouStrings.FirstTypePrefix1:
                case FuYouStrings.FirstTypePrefix2:
                case FuYouStrings.FirstTypePrefix3:
                case FuYouStrings.FirstTypePrefix4:
                case FuYouStrings.FirstTypePrefix5:
                case FuYouStrings.FirstTypePrefix6:
                    return FuYouStrings.OrderTypeFirst;
                case FuYouStrings.SecondTypePrefix1:
                case FuYouStrings.SecondTypePrefix2:
                case FuYouStrings.SecondTypePrefix3:
                case FuYouStrings.SecondTypePrefix4:
                case FuYouStrings.SecondTypePrefix5:
                case FuYouStrings.SecondTypePrefix6:
                    return FuYouStrings.OrderTypeSecond;
                default:
                    return FuYouStrings.OrderTypeOther;
            }
        }
        /// <summary>
        /// Turns a gateway result code into a readable text. The callers prepend this text to the
        /// reply's own message to build Desc.
        /// </summary>
        static string GetErrorDescribe(object code)
        {
            // The object is cast, not converted, so a non-string argument throws
            // InvalidCastException. A null string matches no case and returns ErrorTextDefault.
            switch ((string)code)
            {
                case FuYouStrings.ReturnCodeSuccess:
                    return FuYouStrings.ErrorText01;
                case FuYouStrings.ReturnCodePending1:
                    return FuYouStrings.ErrorText02;
                case FuYouStrings.ReturnCodePending2:
                    return FuYouStrings.ErrorText03;
                case FuYouStrings.ErrorCode04:
                    return FuYouStrings.ErrorText04;
                case FuYouStrings.ErrorCode05:
                    return FuYouStrings.ErrorText05;
                case FuYouStrings.ErrorCode06:
                    return FuYouStrings.ErrorText06;
                case FuYouStrings.ErrorCode07:
                    return FuYouStrings.ErrorText07;
                case FuYouStrings.ErrorCode08:
                    return FuYouStrings.ErrorText08;
                case FuYouStrings.ErrorCode09:
                    return FuYouStrings.ErrorText09;
                case FuYouStrings.ErrorCode10:
                    return FuYouStrings.ErrorText10;
                case FuYouStrings.ErrorCode11:
                    return FuYouStrings.ErrorText11;
                case FuYouStrings.ErrorCode12:
                    return FuYouStrings.ErrorText12;
                case FuYouStrings.ReturnCodeOk:
                    return FuYouStrings.ErrorText13;
                case FuYouStrings.ErrorCode14:
                    return FuYouStrings.ErrorText14;
                case FuYouStrings.ErrorCode15:
                    return FuYouStrings.ErrorText15;
                case FuYouStrings.ErrorCode16:
                    return FuYouStrings.ErrorText16;
                case FuYouStrings.ErrorCode17:
                    return FuYouStrings.ErrorText17;
                case FuYouStrings.ErrorCode18:
                    return FuYouStrings.ErrorText18;
                case FuYouStrings.ReturnCodeFailed:
                    return FuYouStrings.ErrorText19;
                case FuYouStrings.ErrorCode20:
                    return FuYouStrings.ErrorText20;
                case FuYouStrings.ErrorCode21:
                    return FuYouStrings.ErrorText21;
                case FuYouStrings.ErrorCode22:
                    return FuYouStrings.ErrorText22;
                case FuYouStrings.ErrorCode23:
                    return FuYouStrings.ErrorText23;
                case FuYouStrings.ErrorCode24:
                    return FuYouStrings.ErrorText24;
                case FuYouStrings.ErrorCode25:
                    return FuYouStrings.ErrorText25;
                case FuYouStrings.ErrorCode26:
                    return FuYouStrings.ErrorText26;
                case FuYouStrings.ErrorCode27:
                    return FuYouStrings.ErrorText27;
                case FuYouStrings.ErrorCode28:
                    return FuYouStrings.ErrorText28;
                case FuYouStrings.CurrencyCode:
                    return FuYouStrings.ErrorText29;
                case FuYouStrings.ErrorCode30:
                    return FuYouStrings.ErrorText30;
                case FuYouStrings.ErrorCode31:
                    return FuYouStrings.ErrorText31;
                case FuYouStrings.ErrorCode32:
                    return FuYouStrings.ErrorText32;
                case FuYouStrings.ErrorCode33:
                    return FuYouStrings.ErrorText33;
                case FuYouStrings.ErrorCode34:
                    return FuYouStrings.ErrorText34;
                case FuYouStrings.ErrorCode35:
                    return FuYouStrings.ErrorText35;
                case FuYouStrings.ErrorCode36:
                    return FuYouStrings.ErrorText36;
                case FuYouStrings.ErrorCode37:
                    return FuYouStrings.ErrorText37;
                case FuYouStrings.ErrorCode38:
                    return FuYouStrings.ErrorText38;
                case FuYouStrings.ReturnCodePending4:
                    return FuYouStrings.ErrorText39;
                // Pending4 and Pending5 share the same text, so Desc alone cannot tell these two
                // codes apart; Code still can.
                case FuYouStrings.ReturnCodePending5:
                    return FuYouStrings.ErrorText39;
                case FuYouStrings.ReturnCodePending3:
                    return FuYouStrings.ErrorText40;
                default:
                    return FuYouStrings.ErrorTextDefault;
            }
        }
        #endregion

        #region 付款
        /// <summary>
        /// Charges the customer's barcode for amount, sent in fen, under merchant order number
        /// sheetNo. State is 2 for the success, ok and failed result codes, 4 for the five pending
        /// codes, and -1 for anything else, an empty or unparsable reply, or an exception.
        /// </summary>
        public static W82OrderResult Pay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            #region -- 0 --
            DateTime time = DateTime.Now;

            #endregion

            try
            {
                // Runs before any request is built. It looks for a date under either expiry key in
                // GlobalHandler.Func_date; if neither key exists the payment goes ahead with no
                // date check.
                if (NewHandler.GlobalHandler.Func_date.ContainsKey(FuYouStrings.ExpiryDateKey) || NewHandler.GlobalHandler.Func_date.ContainsKey(FuYouStrings.ExpiryDateKeyAlt))
                {
                    // When both keys are present, First takes whichever pair the dictionary
                    // enumerates first, so only one of the two dates is compared.
                    var d = NewHandler.GlobalHandler.Func_date.Where(
                            a => a.Key == FuYouStrings.ExpiryDateKey ||
                            a.Key == FuYouStrings.ExpiryDateKeyAlt
                        ).First();
                    var t = d.Value;
                    // DateTime.Parse uses the current culture. A value it cannot read throws
                    // FormatException, which the catch block logs and returns as State -1.
                    if (DateTime.Now > DateTime.Parse(t))
                    {
                        return new W82OrderResult { State = -1, Desc = "输入的密钥有误" };
                    }
                }

                #region 1,添加请求参数
                // 获取小票类型
                var payType = GetPayType(userBarcode);

                // 请求参数
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(FuYouStrings.CmdIdKey, FuYouStrings.CmdIdValue); //商户业务类型
                dic.Add(FuYouStrings.TransTypeKey, FuYouStrings.TransTypeValue); //交易类型
                dic.Add(FuYouStrings.MchntCdKey, Config.MchID); //富友分配给合作机构的商户代码
                dic.Add(FuYouStrings.NonceStrKey, FuYouStrings.NonceStrValue); //随机字符串
                // A fresh GUID is formatted with "N", giving 32 hex digits without hyphens, so
                // every call sends a different request id even when sheetNo is repeated.
                dic.Add(FuYouStrings.RequestIdKey, Guid.NewGuid().ToString("N")); //请求唯一标识[32位商户自定义唯一]
                // payType also decides, after the reply, which prefix is put on TradeNO, so it
                // must stay the value produced by GetPayType.
                dic.Add(FuYouStrings.OrderTypeKey, payType);
                dic.Add(FuYouStrings.SubjectKey, subject); //商品描述

                // Empty values are still added. They therefore appear both in the signed string
                // and as empty XML elements.
                dic.Add(FuYouStrings.DetailKey, "");
                dic.Add(FuYouStrings.AttachKey, ""); //附加信息，在Response中会原样返回，该参数不要用中文
                dic.Add(FuYouStrings.OrderNoKey, sheetNo); //商户系统内部订单号,唯一
                dic.Add(FuYouStrings.CurrencyKey, FuYouStrings.CurrencyValue); //标价币种
                // The cast truncates toward zero, so 12.345 becomes 1234.5 and then 1234 fen. An
                // amount above about 21,474,836.47 overflows int and throws OverflowException,
                // which is caught as State -1.
                dic.Add(FuYouStrings.AmountKey, ((int)(amount * 100)).ToString()); //交易总金额,单位为分
                dic.Add(FuYouStrings.ClientIpKey, FuYouStrings.ClientIpValue); //支付源ip
                // The time comes from the local clock in FuYouStrings.TimeFormat, taken at the
                // moment the dictionary is filled, not from the time variable set at the start.
                dic.Add(FuYouStrings.TxnTimeKey, DateTime.Now.ToString(FuYouStrings.TimeFormat)); //交易生日
                dic.Add(FuYouStrings.TxnTraceKey, ""); //防止重复交易，每一笔交易的唯一标识
                // The raw barcode string is sent unchanged. Only its first two characters were
                // used to pick the order type.
                dic.Add(FuYouStrings.BarcodeKey, userBarcode); // 用于鉴别扫码参数，
                dic.Add(FuYouStrings.ReserveKey, FuYouStrings.ReserveValue);
                #endregion

                #region 2,添加请求签名
                string pam = "", key = "";
                // Keys are ordered with the default string comparer. The same order feeds both the
                // signed string and the XML, so the two always list fields alike.
                var keys = from m in dic.Keys orderby m ascending select m;
                //遍历
                foreach (string k in keys)
                {
                    // The separator goes only between pairs, because key is empty before the first
                    // one; the result has no leading or trailing separator.
                    if (!String.IsNullOrEmpty(key))
                    {
                        key += FuYouStrings.ParamSeparator;
                    }
                    // With fields A=x and B=y the string grows to A, KeyValueSeparator, x,
                    // ParamSeparator, B, KeyValueSeparator, y. An empty value leaves nothing after
                    // its KeyValueSeparator.
                    key += k + FuYouStrings.KeyValueSeparator + dic[k];
                    // Each field becomes an element named after its key, with the value written
                    // between the tags exactly as stored. Values are not escaped here.
                    pam += FuYouStrings.TagBegin + k + FuYouStrings.TagEnd + dic[k] + FuYouStrings.CloseTagBegin + k + FuYouStrings.TagEnd;
                }

                // The signature covers the joined key-value string, not the XML. The variable key
                // is reused and from here holds the signature.
                key = Sign.sign(key, GlobalHandler.GetPayConfig().fuyou_key);
                // The signature is added as the last element, after all the sorted fields.
                // PaySignTagEnd is the closing form used by both payment methods.
                pam += FuYouStrings.SignTagBegin + key + FuYouStrings.PaySignTagEnd;

                // The address is UrlPrefix, then Config.NetWork, a path separator and
                // Config.PayUrl. JsapiPay posts to the same address.
                string strUrl = FuYouStrings.UrlPrefix + Config.NetWork + FuYouStrings.UrlPathSeparator + Config.PayUrl;
                string result = "";
                #endregion

                #region 3,POST提交
                // The wrapped XML is URL-encoded twice in Config.Charset and placed after
                // PostFieldPrefix. The reply text is written back into result through the ref
                // argument.
                Tiger.Global.HttpHelper.PostWebRequest(strUrl, FuYouStrings.PostFieldPrefix + HttpUtility.UrlEncode(
                    HttpUtility.UrlEncode(FuYouStrings.XmlBegin + pam + FuYouStrings.XmlEnd, Encoding.GetEncoding(Config.Charset)), Encoding.GetEncoding(Config.Charset)
                ), Encoding.GetEncoding(Config.Charset), ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                #endregion

                #region 4,分析结果
                // Reached only when the post returns without throwing. The catch block makes the
                // matching call with false.
                Config.DoMainTest(true);
                // An empty reply means nothing came back to parse, so State is -1 and no Code or
                // TradeNO is set.
                if (string.IsNullOrEmpty(result))
                {
                    return new W82OrderResult()
                        {
                            State = -1,
                            Desc = FuYouStrings.EmptyResponseText
                        };
                }
                // The reply is decoded once, unlike the request, which was encoded twice. The
                // decoded text is then read as XML.
                result = HttpUtility.UrlDecode(result, Encoding.GetEncoding(Config.Charset));
                //解析XML为SortedDictionary
                var resp_dic = JsonTools.FromXml(result);

                // The reply is accepted only if it carries a result code. Any other parsed reply
                // goes to the else branch with the decoded text in Desc.
                if (resp_dic.ContainsKey(FuYouStrings.ResultCodeKey))
                {
                    // Missing trade-number or buyer fields become empty strings rather than
                    // failing. Desc always starts with the text from GetErrorDescribe.
                    W82OrderResult ret = new W82OrderResult
                    {
                        TradeNO = resp_dic.ContainsKey(FuYouStrings.TradeNoKey) ? resp_dic[FuYouStrings.TradeNoKey].ToString() : "",
                        Code = resp_dic.ContainsKey(FuYouStrings.ResultCodeKey) ? resp_dic[FuYouStrings.ResultCodeKey].ToString() : "",

                        Desc = GetErrorDescribe(resp_dic[FuYouStrings.ResultCodeKey].ToString()) + (resp_dic.ContainsKey(FuYouStrings.ResultMessageKey) ? resp_dic[FuYouStrings.ResultMessageKey].ToString() : ""),

                        BuyerLogonID = resp_dic.ContainsKey(FuYouStrings.BuyerIdKey) ? resp_dic[FuYouStrings.BuyerIdKey].ToString() : "",
                    };

                    // The prefix is chosen by the barcode-derived type. If the reply had no trade
                    // number, TradeNO ends up holding only the prefix.
                    if (payType.Equals(FuYouStrings.OrderTypeSecond))
                    {
                        ret.TradeNO = FuYouStrings.SecondTradeNoPrefix + ret.TradeNO;
                    }
                    else if (payType.Equals(FuYouStrings.OrderTypeFirst))
                    {
                        ret.TradeNO = FuYouStrings.FirstTradeNoPrefix + ret.TradeNO;
                    }

                    // The switch reads the same result-code value that filled Code and Desc above.
                    switch (resp_dic[FuYouStrings.ResultCodeKey].ToString())
                    {
                        case FuYouStrings.ReturnCodeSuccess:
                        case FuYouStrings.ReturnCodeOk:
                            ret.State = 2;
                            break;
                        // The failed code gives State 2, the same value as the success and ok
                        // codes in this method, so callers cannot tell them apart by State.
                        case FuYouStrings.ReturnCodeFailed:
                            ret.State = 2;
                            break;
                        case FuYouStrings.ReturnCodePending1:
                        case FuYouStrings.ReturnCodePending2:
                        case FuYouStrings.ReturnCodePending3:
                        case FuYouStrings.ReturnCodePending4:
                        case FuYouStrings.ReturnCodePending5:
                            ret.State = 4;
                            break;
                        // An unlisted code gives -1 here. Query and RefundOrder give 4 for the
                        // same case.
                        default:
                            ret.State = -1;
                            break;
                    }

                    return ret;
                }
                else
                {
                    // Desc carries the whole decoded reply after InvalidResponsePrefix, so the raw
                    // gateway text reaches the caller.
                    return new W82OrderResult()
                    {
                        State = -1,
                        Desc = FuYouStrings.InvalidResponsePrefix + result
                    };
                }
                #endregion
            }
            catch (Exception e)
            {
                // Reached for a parse, cast, overflow, network or date error at any step. Desc
                // then holds only the exception message.
                Config.DoMainTest(false);
                // The full exception text, trimmed, is written to the database log under the pay
                // prefix. JsapiPay uses the same prefix, so its errors log the same way.
                GlobalHelper._Global.WriterErrorLogToDataBase(FuYouStrings.ErrorLogTitle, FuYouStrings.PayErrorLogPrefix + e.ToString().Trim());
                return new W82OrderResult()
                {
                    State = -1,
                    Desc = e.Message
                };
            }
        }
        #endregion

        #region  公众号支付
        /// <summary>
        /// 公众号支付
        /// </summary>
        /// <returns></returns>
        public static W82OrderResult JsapiPay(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            #region -- 0 --
            DateTime time = DateTime.Now;

            #endregion

            // Builds an account-payment request with no barcode, no order type and no expiry
            // check. The reply is mapped the same way as in Pay, except that TradeNO gets no
            // prefix.
            try
            {
                #region 1,添加请求参数
                // 请求参数
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The shared fields match Pay. This request adds version, device, app, Alipay,
                // OpenID, scan, bank and image-flag fields, most of them empty.
                dic.Add(FuYouStrings.CmdIdKey, FuYouStrings.CmdIdValue); //商户业务类型
                dic.Add(FuYouStrings.TransTypeKey, FuYouStrings.TransTypeValue); //交易类型
                dic.Add(FuYouStrings.MchntCdKey, Config.MchID); //富友分配给合作机构的商户代码
                dic.Add(FuYouStrings.NonceStrKey, FuYouStrings.NonceStrValue); //随机字符串
                dic.Add(FuYouStrings.RequestIdKey, Guid.NewGuid().ToString("N")); //请求唯一标识[32位商户自定义唯一]
                dic.Add(FuYouStrings.SubjectKey, subject); //商品描述
                dic.Add(FuYouStrings.DetailKey, "");
                dic.Add(FuYouStrings.TxnTraceKey, "");
                dic.Add(FuYouStrings.ExtendKey, "");
                dic.Add(FuYouStrings.AttachKey, ""); //附加信息，在Response中会原样返回，该参数不要用中文
                dic.Add(FuYouStrings.OrderNoKey, sheetNo); //商户系统内部订单号,唯一
                dic.Add(FuYouStrings.CurrencyKey, FuYouStrings.CurrencyValue);
                dic.Add(FuYouStrings.AmountKey, ((int)(amount * 100)).ToString()); //交易总金额,单位为分
                dic.Add(FuYouStrings.ClientIpKey, FuYouStrings.ClientIpValue); //支付源ip
                // These four keys are written as literals instead of FuYouStrings constants. Their
                // exact spelling and case decide where they fall in the sorted, signed order.
                dic.Add("Device_info", string.Empty); //设备类型
                dic.Add("Version", "1.0"); //版本号
                dic.Add(FuYouStrings.AppIdKey, string.Empty); //微信分配的公众账号ID
                dic.Add(FuYouStrings.AlipayIdKey, string.Empty); //支付宝分配的同中账号
                dic.Add(FuYouStrings.OpenIdKey, string.Empty); //用户公众号下的唯一OpenID
                // ScanType is the only one of the scan and identity fields given a non-empty
                // value; the others are sent as empty strings.
                dic.Add(FuYouStrings.ScanTypeKey, FuYouStrings.ScanTypeValue); //用于鉴别扫码参数
                dic.Add(FuYouStrings.ScanParamKey, string.Empty); //用于鉴别扫码参数
                dic.Add("AdduserId", string.Empty); //微信注册的userid
                dic.Add(FuYouStrings.BankTypeKey, string.Empty); //银行类型
                dic.Add("AuthCode", string.Empty); //微信付款码
                dic.Add(FuYouStrings.ImgFlagKey, FuYouStrings.ImgFlagValue); //付款码支付VSCodeimgFlag
                //交易生日
                dic.Add(FuYouStrings.TxnTimeKey, DateTime.Now.ToString(FuYouStrings.TimeFormat));
                #endregion

                #region 2,添加请求签名
                string pam = "", key = "";
                var keys = from m in dic.Keys orderby m ascending select m;
                //遍历
                foreach (string k in keys)
                {
                    if (!String.IsNullOrEmpty(key))
                    {
                        key += FuYouStrings.ParamSeparator;
                    }
                    key += k + FuYouStrings.KeyValueSeparator + dic[k];
                    pam += FuYouStrings.TagBegin + k + FuYouStrings.TagEnd + dic[k] + FuYouStrings.CloseTagBegin + k + FuYouStrings.TagEnd;
                }

                // The signature is made the same way as in Pay, over the sorted key-value string
                // including every empty field.
                key = Sign.sign(key, GlobalHandler.GetPayConfig().fuyou_key);
                pam += FuYouStrings.SignTagBegin + key + FuYouStrings.PaySignTagEnd;

                string strUrl = FuYouStrings.UrlPrefix + Config.NetWork + FuYouStrings.UrlPathSeparator + Config.PayUrl;
                string result = "";
                #endregion

                #region 3,POST提交
                Tiger.Global.HttpHelper.PostWebRequest(strUrl, FuYouStrings.PostFieldPrefix + HttpUtility.UrlEncode(
                    HttpUtility.UrlEncode(FuYouStrings.XmlBegin + pam + FuYouStrings.XmlEnd, Encoding.GetEncoding(Config.Charset)), Encoding.GetEncoding(Config.Charset)
                ), Encoding.GetEncoding(Config.Charset), ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                #endregion

                #region 4,分析结果
                // As in Pay, reaching this line means the post itself did not throw.
                Config.DoMainTest(true);
                if (string.IsNullOrEmpty(result))
                {
                    return new W82OrderResult()
                        {
                            State = -1,
                            Desc = FuYouStrings.EmptyResponseText
                        };
                }
                result = HttpUtility.UrlDecode(result, Encoding.GetEncoding(Config.Charset));
                //解析XML为SortedDictionary
                var resp_dic = JsonTools.FromXml(result);

                if (resp_dic.ContainsKey(FuYouStrings.ResultCodeKey))
                {
                    W82OrderResult ret = new W82OrderResult
                    {
                        TradeNO = resp_dic.ContainsKey(FuYouStrings.TradeNoKey) ? resp_dic[FuYouStrings.TradeNoKey].ToString() : "",
                        Code = resp_dic.ContainsKey(FuYouStrings.ResultCodeKey) ? resp_dic[FuYouStrings.ResultCodeKey].ToString() : "",

                        Desc = GetErrorDescribe(resp_dic[FuYouStrings.ResultCodeKey].ToString()) + (resp_dic.ContainsKey(FuYouStrings.ResultMessageKey) ? resp_dic[FuYouStrings.ResultMessageKey].ToString() : ""),

                        BuyerLogonID = resp_dic.ContainsKey(FuYouStrings.BuyerIdKey) ? resp_dic[FuYouStrings.BuyerIdKey].ToString() : "",
                    };

                    // No TradeNO prefix is added before this switch, because this method never
                    // derives an order type.
                    switch (resp_dic[FuYouStrings.ResultCodeKey].ToString())
                    {
                        case FuYouStrings.ReturnCodeSuccess:
                        case FuYouStrings.ReturnCodeOk:
                            ret.State = 2;
                            break;
                        case FuYouStrings.ReturnCodeFailed:
                            ret.State = 2;
                            break;
                        case FuYouStrings.ReturnCodePending1:
                        case FuYouStrings.ReturnCodePending2:
                        case FuYouStrings.ReturnCodePending3:
                        case FuYouStrings.ReturnCodePending4:
                        case FuYouStrings.ReturnCodePending5:
                            ret.State = 4;
                            break;
                        default:
                            ret.State = -1;
                            break;
                    }

                    return ret;
                }
                else
                {
                    return new W82OrderResult()
                    {
                        State = -1,
                        Desc = FuYouStrings.InvalidResponsePrefix + result
                    };
                }
                #endregion
            }
            catch (Exception e)
            {
                Config.DoMainTest(false);
                GlobalHelper._Global.WriterErrorLogToDataBase(FuYouStrings.ErrorLogTitle, FuYouStrings.PayErrorLogPrefix + e.ToString().Trim());
                return new W82OrderResult()
                {
                    State = -1,
                    Desc = e.Message
                };
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// Asks the gateway for the state of order sheetNo. For a success or ok code, State follows
        /// the reply's trade state: 1 for success, 2 for failed, 0 for five other listed states and
        /// 4 otherwise. The failed code gives 2, and pending or unknown codes give 4.
        /// </summary>
        public static W82QueryResult Query(string sheetNo, string paytype)
        {
            try
            {
                #region 0
                // Translates the caller's query-type names into the order-type values the gateway
                // expects. Any other value is sent unchanged.
                if (paytype == FuYouStrings.QueryTypeFirst)
                {
                    paytype = FuYouStrings.OrderTypeFirst;
                }
                else if (paytype == FuYouStrings.QueryTypeSecond)
                {
                    paytype = FuYouStrings.OrderTypeSecond;
                }

                // 请求参数
                Dictionary<string, string> dic = new Dictionary<string, string>();

                dic.Add(FuYouStrings.CmdIdKey, FuYouStrings.CmdIdValue); //商户业务类型
                dic.Add(FuYouStrings.TransTypeKey, FuYouStrings.TransTypeValue); //交易类型
                dic.Add(FuYouStrings.MchntCdKey, Config.MchID);
                dic.Add(FuYouStrings.NonceStrKey, FuYouStrings.NonceStrValue); //随机字符串
                // The mapped paytype is sent here and reused below to choose the TradeNO prefix.
                dic.Add(FuYouStrings.OrderTypeKey, paytype);
                dic.Add(FuYouStrings.OrderNoKey, sheetNo);
                dic.Add(FuYouStrings.RequestIdKey, Guid.NewGuid().ToString("N"));

                #endregion


                #region 2,添加请求签名
                string pam = "", key = "";
                var keys = from m in dic.Keys orderby m ascending select m;
                //遍历
                foreach (string k in keys)
                {
                    if (!String.IsNullOrEmpty(key))
                    {
                        key += FuYouStrings.ParamSeparator;
                    }
                    key += k + FuYouStrings.KeyValueSeparator + dic[k];
                    pam += FuYouStrings.TagBegin + k + FuYouStrings.TagEnd + dic[k] + FuYouStrings.CloseTagBegin + k + FuYouStrings.TagEnd;
                }

                key = Sign.sign(key, GlobalHandler.GetPayConfig().fuyou_key);
                // The signature element is closed with QuerySignTagEnd instead of the payment
                // closing tag.
                pam += FuYouStrings.SignTagBegin + key + FuYouStrings.QuerySignTagEnd;

                // Same host as payment, but the path comes from Config.QueryUrl.
                string strUrl = FuYouStrings.UrlPrefix + Config.NetWork + FuYouStrings.UrlPathSeparator + Config.QueryUrl;
                string result = "";
                #endregion

                #region 3,POST提交
                Tiger.Global.HttpHelper.PostWebRequest(strUrl, FuYouStrings.PostFieldPrefix + HttpUtility.UrlEncode(
                    HttpUtility.UrlEncode(FuYouStrings.XmlBegin + pam + FuYouStrings.XmlEnd, Encoding.GetEncoding(Config.Charset)), Encoding.GetEncoding(Config.Charset)
                ), Encoding.GetEncoding(Config.Charset), ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                #endregion

                #region 4,分析结果
                Config.DoMainTest(true);
                if (string.IsNullOrEmpty(result))
                {
                    return new W82QueryResult()
                        {
                            State = -1,
                            Desc = FuYouStrings.EmptyResponseText
                        };
                }
                result = HttpUtility.UrlDecode(result, Encoding.GetEncoding(Config.Charset));
                //解析XML为SortedDictionary
                var resp_dic = JsonTools.FromXml(result);

                if (resp_dic.ContainsKey(FuYouStrings.ResultCodeKey))
                {
                    W82QueryResult ret = new W82QueryResult()
                    {
                        TradeNO = resp_dic.ContainsKey(FuYouStrings.TradeNoKey) ? resp_dic[FuYouStrings.TradeNoKey].ToString() : "",
                        Code = resp_dic.ContainsKey(FuYouStrings.ResultCodeKey) ? resp_dic[FuYouStrings.ResultCodeKey].ToString() : "",

                        Desc = GetErrorDescribe(resp_dic[FuYouStrings.ResultCodeKey].ToString()) + (resp_dic.ContainsKey(FuYouStrings.ResultMessageKey) ? resp_dic[FuYouStrings.ResultMessageKey].ToString() : ""),
                    };

                    // A paytype that matched neither query type at the top leaves TradeNO without
                    // a prefix.
                    if (paytype == FuYouStrings.OrderTypeSecond)
                    {
                        ret.TradeNO = FuYouStrings.SecondTradeNoPrefix + ret.TradeNO;
                    }
                    else if (paytype == FuYouStrings.OrderTypeFirst)
                    {
                        ret.TradeNO = FuYouStrings.FirstTradeNoPrefix + ret.TradeNO;
                    }

                    switch (resp_dic[FuYouStrings.ResultCodeKey].ToString())
                    {
                        case FuYouStrings.ReturnCodeSuccess:
                        case FuYouStrings.ReturnCodeOk:
                            {
                                if (resp_dic.ContainsKey(FuYouStrings.TradeStateKey))
                                {
                                    // The trade state is upper-cased before matching, so the case
                                    // of the gateway's text does not matter.
                                    switch (resp_dic[FuYouStrings.TradeStateKey].ToString().ToUpper())
                                    {
                                        case FuYouStrings.TradeStateSuccess:
                                            ret.State = 1;//成功
                                            break;
                                        case FuYouStrings.TradeStateOther1:
                                            ret.State = 0;
                                            break;
                                        case FuYouStrings.TradeStateOther2:
                                            ret.State = 0;
                                            break;
                                        case FuYouStrings.TradeStateOther3:
                                            ret.State = 0;
                                            break;
                                        case FuYouStrings.TradeStateOther4:
                                            ret.State = 0;
                                            break;
                                        case FuYouStrings.TradeStateFailed:
                                            ret.State = 2;//失败
                                            break;
                                        case FuYouStrings.TradeStateOther5:
                                            ret.State = 0;
                                            break;
                                        // A trade state outside the listed ones gives 4, the same
                                        // as a missing trade state below.
                                        default:
                                            ret.State = 4;
                                            break;
                                    }
                                }
                                else
                                {
                                    // A success code with no trade state still yields 4, not 1.
                                    ret.State = 4;
                                }

                            }
                            break;
                        // This is the only place a non-success result code gives 2. Every other
                        // code handled here, listed or not, yields 4.
                        case FuYouStrings.ReturnCodeFailed:
                            ret.State = 2;
                            break;
                        case FuYouStrings.ReturnCodePending1:
                        case FuYouStrings.ReturnCodePending2:
                        case FuYouStrings.ReturnCodePending3:
                        case FuYouStrings.ReturnCodePending4:
                        case FuYouStrings.ReturnCodePending5:
                            ret.State = 4;
                            break;
                        default:
                            ret.State = 4;
                            break;
                    }

                    return ret;
                }
                else
                {
                    // A reply without a result code gives State -1, unlike RefundOrder, which
                    // gives 4 for the same case.
                    return new W82QueryResult
                        {
                            State = -1,
                            Desc = FuYouStrings.InvalidResponsePrefix + result
                        };
                }
                #endregion

            }
            catch (Exception e)
            {
                Config.DoMainTest(false);
                // Query errors are logged under their own prefix before -1 is returned.
                GlobalHelper._Global.WriterErrorLogToDataBase(FuYouStrings.ErrorLogTitle, FuYouStrings.QueryErrorLogPrefix + e.ToString().Trim());
                return new W82QueryResult()
                {
                    State = -1,
                    Desc = e.Message
                };
            }
        }
        #endregion

        #region 退款
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="sheetNo">小票单号</param>
        /// <param name="paytype">支付类型</param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(string sheetNo, string paytype, decimal amount)
        {
            // Refunds amount on order sheetNo. State is 1 for success or ok, 2 for failed and 4
            // for pending or unknown codes. An empty reply gives 0, a reply without a result code
            // gives 4, and an exception gives -1.
            try
            {
                #region 0
                // Query-type names are mapped to order types exactly as in Query; other values
                // pass through.
                if (paytype == FuYouStrings.QueryTypeFirst)
                {
                    paytype = FuYouStrings.OrderTypeFirst;
                }
                else if (paytype == FuYouStrings.QueryTypeSecond)
                {
                    paytype = FuYouStrings.OrderTypeSecond;
                }

                // 请求参数
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(FuYouStrings.CmdIdKey, FuYouStrings.CmdIdValue); //商户业务类型
                dic.Add(FuYouStrings.TransTypeKey, FuYouStrings.TransTypeValue); //交易类型
                dic.Add(FuYouStrings.MchntCdKey, Config.MchID);
                dic.Add(FuYouStrings.NonceStrKey, FuYouStrings.NonceStrValue); //随机字符串
                dic.Add(FuYouStrings.OrderNoKey, sheetNo);
                dic.Add(FuYouStrings.RequestIdKey, Guid.NewGuid().ToString("N"));

                dic.Add(FuYouStrings.OrderTypeKey, paytype);
                // The refund number is built only from sheetNo, so calling this twice for the same
                // order sends the same refund number.
                dic.Add(FuYouStrings.RefundNoKey, "refund_" + sheetNo);
                dic.Add(FuYouStrings.RefundAmountKey, ((int)(amount * 100)).ToString());
                // Refund amount and total amount are both built from the same argument, so the
                // request always refunds the whole of the amount passed in. The same truncation
                // and overflow rules as Pay apply.
                dic.Add(FuYouStrings.TotalAmountKey, ((int)(amount * 100)).ToString());
                // The currency is sent as FuYouStrings.CurrencyCode under the refund currency key,
                // not the CurrencyValue used by the payment requests.
                dic.Add(FuYouStrings.RefundCurrencyKey, FuYouStrings.CurrencyCode);

                #endregion


                #region 2,添加请求签名
                string pam = "", key = "";
                var keys = from m in dic.Keys orderby m ascending select m;
                //遍历
                foreach (string k in keys)
                {
                    if (!String.IsNullOrEmpty(key))
                    {
                        key += FuYouStrings.ParamSeparator;
                    }
                    key += k + FuYouStrings.KeyValueSeparator + dic[k];
                    pam += FuYouStrings.TagBegin + k + FuYouStrings.TagEnd + dic[k] + FuYouStrings.CloseTagBegin + k + FuYouStrings.TagEnd;
                }

                key = Sign.sign(key, GlobalHandler.GetPayConfig().fuyou_key);
                // The signature element is closed with RefundSignTagEnd.
                pam += FuYouStrings.SignTagBegin + key + FuYouStrings.RefundSignTagEnd;

                // The path comes from Config.RefundUrl.
                string strUrl = FuYouStrings.UrlPrefix + Config.NetWork + FuYouStrings.UrlPathSeparator + Config.RefundUrl;
                string result = "";
                #endregion

                #region 3,POST提交
                Tiger.Global.HttpHelper.PostWebRequest(strUrl, FuYouStrings.PostFieldPrefix + HttpUtility.UrlEncode(
                    HttpUtility.UrlEncode(FuYouStrings.XmlBegin + pam + FuYouStrings.XmlEnd, Encoding.GetEncoding(Config.Charset)), Encoding.GetEncoding(Config.Charset)
                ), Encoding.GetEncoding(Config.Charset), ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                #endregion

                #region 4,分析结果
                Config.DoMainTest(true);
                // An empty reply gives State 0 here, where Pay and Query give -1.
                if (string.IsNullOrEmpty(result))
                {
                    return new W82RefundResult
                        {
                            State = 0,
                            Desc = FuYouStrings.EmptyResponseText
                        };
                }
                result = HttpUtility.UrlDecode(result, Encoding.GetEncoding(Config.Charset));
                //解析XML为SortedDictionary
                var resp_dic = JsonTools.FromXml(result);

                if (resp_dic.ContainsKey(FuYouStrings.ResultCodeKey))
                {
                    // TradeNO is read from the refund trade-number key and gets no prefix.
                    var ret = new W82RefundResult()
                    {
                        TradeNO = resp_dic.ContainsKey(FuYouStrings.RefundTradeNoKey) ? resp_dic[FuYouStrings.RefundTradeNoKey].ToString() : "",
                        Code = resp_dic.ContainsKey(FuYouStrings.ResultCodeKey) ? resp_dic[FuYouStrings.ResultCodeKey].ToString() : "",

                        Desc = GetErrorDescribe(resp_dic[FuYouStrings.ResultCodeKey].ToString()) + (resp_dic.ContainsKey(FuYouStrings.ResultMessageKey) ? resp_dic[FuYouStrings.ResultMessageKey].ToString() : ""),
                    };

                    // Success and ok give 1 here, where Pay gives 2 for the same codes.
                    switch (resp_dic[FuYouStrings.ResultCodeKey].ToString())
                    {
                        case FuYouStrings.ReturnCodeSuccess:
                        case FuYouStrings.ReturnCodeOk:
                            ret.State = 1;
                            break;
                        case FuYouStrings.ReturnCodeFailed:
                            ret.State = 2;
                            break;
                        case FuYouStrings.ReturnCodePending1:
                        case FuYouStrings.ReturnCodePending2:
                        case FuYouStrings.ReturnCodePending3:
                        case FuYouStrings.ReturnCodePending4:
                        case FuYouStrings.ReturnCodePending5:
                            ret.State = 4;
                            break;
                        default:
                            ret.State = 4;
                            break;
                    }

                    return ret;
                }
                else
                {
                    // A reply without a result code gives State 4, so the caller sees it the same
                    // way as a pending refund.
                    return new W82RefundResult
                    {
                        State = 4,
                        Desc = FuYouStrings.InvalidResponsePrefix + result
                    };
                }
                #endregion

            }
            catch (Exception e)
            {
                // Unlike the other three methods, this catch writes nothing to the error log. The
                // exception message is returned only in Desc.
                Config.DoMainTest(false);
                return new W82RefundResult()
                {
                    State = -1,
                    Desc = e.Message
                };
            }
        }
        #endregion

        public static W82QueryResult QueryRefundOrder(string sheetNo)
        {
            try
            {
                return new W82QueryResult();
            }
            catch (Exception e)
            {
                return new W82QueryResult()
                {
                    State = -2,
                    Desc = e.Message
                };
            }
        }
    }
}
