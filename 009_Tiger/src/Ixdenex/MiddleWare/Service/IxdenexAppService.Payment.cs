/*
 * Exposes web POST endpoints for a phone app and self-service terminals. Each endpoint reads the
 * raw JSON body, flattens it with ReadJsonParameters into name/value pairs, picks out the keys it
 * knows and hands them to a handler. Each returns a JSON string carrying Success and Message.
 * TigerAppReGetItemPrice first checks that the terminal is registered before pricing.
 * TigerAppGetPaymentDesc builds its own sentence listing the supported payment methods, from the
 * request codes and from configuration. Any exception is logged through
 * GlobalHelper._Global.SetLog and turned into a Success false reply, so callers always get a
 * string back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using LitJson;
using Newtonsoft.Json;
using Tiger.NewHandler.Handler;
using Tiger.Global;
using Tiger.Utility;
using Tiger.MiddleWare.Models;
using System.Linq;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        /// <summary>
        /// 手机APP重新获取一次价格
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppReGetItemPrice", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public string TigerAppReGetItemPrice(System.IO.Stream stream)
        {
            string rs = "";
            try
            {
                // The body is read to the end in one go; closing the reader also closes the
                // request stream, so nothing else can read it afterwards.
                StreamReader strm = new StreamReader(stream);
                string reqData = strm.ReadToEnd();
                strm.Close();

                string sn = "";

                string priceBarcode = "";
                string priceQty = "";
                object backInfo = null;

                string SelfPosCode = "";
                string Path = "";

                // Stays Unknow when the request has none of the three terminal code keys, and that
                // value is what the registration check receives.
                SelfPosType SelfType = SelfPosType.Unknow;


                NameValueCollection ParaDictionary = ReadJsonParameters(reqData);

                // Both values are read whether or not the keys exist; a missing key gives null
                // here.
                SelfPosCode = ParaDictionary["SelfPosCode"];
                Path = ParaDictionary["Path"];

                // The order sets precedence: if a request has both SelfPosCode and AppSelfPosCode,
                // the terminal is treated as SelfPos.
                if (ParaDictionary.AllKeys.Contains("SelfPosCode"))
                {
                    SelfType = SelfPosType.SelfPos;
                }
                else if (ParaDictionary.AllKeys.Contains("NegativeSelfPosCode"))
                {
                    SelfType = SelfPosType.NegativeSelfPos;
                }
                else if (ParaDictionary.AllKeys.Contains("AppSelfPosCode"))
                {
                    SelfType = SelfPosType.APPSelfPos;
                }

                //判断终端是否正常
                if (CheckSelfPosRegister.ApplyUsersMiddleWare(SelfType, SelfPosCode, Path, ref sn)==false)
                {
                    rs = "{\"Success\":false,\"Message\":\"" + sn + "\"}";
                    return rs;
                }

                // A non-empty CheckSelfPosRegister.Serial after a passing check also ends the
                // request with Success false, reusing the sn text.
                if (!string.IsNullOrEmpty(CheckSelfPosRegister.Serial))
                {
                    rs = "{\"Success\":false,\"Message\":\"" + sn + "\"}";
                    return rs;
                }

                if (ParaDictionary.AllKeys.Contains("Barcode"))
                {
                    priceBarcode = ParaDictionary["Barcode"].ToString();
                }
                if (ParaDictionary.AllKeys.Contains("Quantity"))
                {
                    priceQty = ParaDictionary["Quantity"].ToString();
                }
                // When SaleUsers is present it replaces the Path value read earlier, so
                // ReGetItemPrice receives SaleUsers rather than Path.
                if (ParaDictionary.AllKeys.Contains("SaleUsers"))
                {
                    Path = ParaDictionary["SaleUsers"].ToString();
                }

                // backInfo is spliced into the reply without quotes, so its string form must
                // already be valid JSON for the reply to parse.
                if (PriceHandler.ReGetItemPrice(priceBarcode, priceQty, Path, ref backInfo))
                {
                    rs = "{\"Success\":true,\"Message\":" + backInfo + "}";
                }
                else
                {
                    rs = "{\"Success\":false,\"Message\":" + backInfo + "}";
                }
            }
            catch (Exception err)
            {
                // The full exception, including the stack trace, is both logged and returned in
                // the Message field.
                GlobalHelper._Global.SetLog("Error", "ErrorDetail=" + err.ToString());
                rs = "{\"Success\":false,\"Message\":\"" + "rnError detail:" + err.ToString() + "rn" + "\"}";
            }
            return rs;
        }

        /// <summary>
        /// 手机APP初始化
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppInit", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public string TigerAppInit(System.IO.Stream stream)
        {
            string rs = "";
            try
            {
                StreamReader strm = new StreamReader(stream);
                string reqData = strm.ReadToEnd();
                strm.Close();

                string Barcode = "";
                string PriceType = "";

                NameValueCollection ParaDictionary = ReadJsonParameters(reqData);

                // A missing Barcode or PriceType key leaves an empty string, not null, for the
                // handler.
                if (ParaDictionary.AllKeys.Contains("Barcode"))
                {
                    Barcode = ParaDictionary["Barcode"].ToString();
                }
                if (ParaDictionary.AllKeys.Contains("PriceType"))
                {
                    PriceType = ParaDictionary["PriceType"].ToString();
                }

                // The reply is whatever InitApp returns, so its JSON shape is set there and not
                // here.
                rs = StoreImpl.InitApp(Barcode, PriceType);
            }
            catch (Exception err)
            {
                GlobalHelper._Global.SetLog("Error", "ErrorDetail=" + err.ToString());
                rs = "{\"Success\":false,\"Message\":\"" + "rnError detail:" + err.ToString() + "rn" + "\"}";
            }
            return rs;
        }

           

        /// <summary>
        /// 手机APP新增支付流水
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppAddPayFlow", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public string TigerAppAddPayFlow(System.IO.Stream stream)
        {
            string rs = "";
            try
            {
                StreamReader strm = new StreamReader(stream);
                string reqData = strm.ReadToEnd();
                strm.Close();

                string PaymentCode = "";
                string WXPayCode = "";

                NameValueCollection ParaDictionary = ReadJsonParameters(reqData);

                // Missing keys fall back to empty strings before AddPayFlow is called.
                if (ParaDictionary.AllKeys.Contains("PaymentCode"))
                {
                    PaymentCode = ParaDictionary["PaymentCode"].ToString();
                }
                if (ParaDictionary.AllKeys.Contains("WXPayCode"))
                {
                    WXPayCode = ParaDictionary["WXPayCode"].ToString();
                }

                // The handler's string is returned unchanged as the response body.
                rs = SamllToolsImpl.AddPayFlow(PaymentCode, WXPayCode);
            }
            catch (Exception err)
            {
                GlobalHelper._Global.SetLog("Error", "ErrorDetail=" + err.ToString());
                rs = "{\"Success\":false,\"Message\":\"" + "rnError detail:" + err.ToString() + "rn" + "\"}";
            }
            return rs;
        }

         /// <summary>
        /// 超市APP初始化
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppSmileInit", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public string TigerAppSmileInit(System.IO.Stream stream)
        {
            string rs = "";
            try
            {
                StreamReader strm = new StreamReader(stream);
                string reqData = strm.ReadToEnd();
                strm.Close();

                string PaymentCode = "";
                string WXPayCode = "";

                NameValueCollection ParaDictionary = ReadJsonParameters(reqData);

                // Takes the same two keys as TigerAppAddPayFlow but passes them to
                // TigerAppSmileHandler.Init instead.
                if (ParaDictionary.AllKeys.Contains("PaymentCode"))
                {
                    PaymentCode = ParaDictionary["PaymentCode"].ToString();
                }
                if (ParaDictionary.AllKeys.Contains("WXPayCode"))
                {
                    WXPayCode = ParaDictionary["WXPayCode"].ToString();
                }

                rs = TigerAppSmileHandler.Init(PaymentCode, WXPayCode);
            }
            catch (Exception err)
            {
                GlobalHelper._Global.SetLog("Error", "ErrorDetail=" + err.ToString());
                rs = "{\"Success\":false,\"Message\":\"" + "rnError detail:" + err.ToString() + "rn" + "\"}";
            }
            return rs;
        }

        /// <summary>
        /// 获取超市POS目前显示的支付方式说明
        /// </summary>
        [OperationContract]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppGetPaymentDesc", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public string TigerAppGetPaymentDesc(System.IO.Stream stream)
        {
            string rs = "";

            try
            {
                StreamReader strm = new StreamReader(stream);
                string reqData = strm.ReadToEnd();
                strm.Close();

                string PaymentCode = "";
                string WXPayCode = "";

                NameValueCollection ParaDictionary = ReadJsonParameters(reqData);

                if (ParaDictionary.AllKeys.Contains("PaymentCode"))
                {
                    PaymentCode = ParaDictionary["PaymentCode"].ToString();
					// The default applies only when the PaymentCode key is present with an empty
					// value, the Alipay right is open, and SelfPosMiddleWareVipInfoPayment is
					// unset; an absent key stays "".
					if (CheckRegister.OpenRights.Alipay && PaymentCode == "" && GlobalHelper._Global.GetVarString("SelfPosMiddleWareVipInfoPayment", "") == "")
					{
						PaymentCode = "14";
					}
                }
                if (ParaDictionary.AllKeys.Contains("WXPayCode"))
                {
                    WXPayCode = ParaDictionary["WXPayCode"].ToString();
					// Same rule for WXPayCode: present but empty, WechatPay right open, and
					// SelfPosMiddleWareVipInfoPaymentWXPayCode unset gives "98".
					if (CheckRegister.OpenRights.WechatPay && WXPayCode == "" && GlobalHelper._Global.GetVarString("SelfPosMiddleWareVipInfoPaymentWXPayCode", "") == "")
					{
						WXPayCode = "98";
					}
                }

                #region 获取支付方式说明
                // Which branch runs depends only on the Success value a freshly built Result
                // carries, since nothing else sets it here.
                Result rsObj = new Result();
                if (rsObj.Success)
                {
                    rs += "支持";  //前缀
                    List<string> msgList = new List<string>();

                    //几个关键支付方式
                    if (PaymentCode.Contains("14") || PaymentCode == ("98"))
                    {
                        msgList.Add("会员");
                    }

                    if (WXPayCode == ("104"))
                    {
                        msgList.Add("支付宝付款码");
                    }

                    if (PaymentCode == ("19"))
                    {
                        msgList.Add("银联在线");
                    }

                    // The AutoZero entry is read from system configuration with "N" as the
                    // default, so only an explicit "Y" adds it.
                    if (GlobalHelper._Global.GetSystemConfig("AutoZero", "N") == "Y")
                    {
                        msgList.Add("整零兑换");
                    }

                    // Only the exact value "1" for SelfPosSupportScancashVoucher adds this entry;
                    // an unset variable yields "".
                    if (GlobalHelper._Global.GetVarString("SelfPosSupportScancashVoucher", "") == ("1"))
                    {
                        msgList.Add("支付宝代金券");
                    }

                    //循环输出
                    if (msgList.Count > 0)
                    {
                        // Each item is followed by a full-width comma. For example, with items 会员
                        // and 整零兑换 the text is "支持会员，整零兑换，" before trimming.
                        foreach (string s in msgList)
                        {
                            rs += s + "，";
                        }

                        // Count() here is the LINQ character count, equal to the length, so this
                        // drops the final comma: "支持会员，整零兑换，" becomes "支持会员，整零兑换".
                        rs = rs.Substring(0, rs.Count() - 1);
                    }

                    // With an empty list, no separator is added or removed and the result is just
                    // "支持等支付方式".
                    rs += "等支付方式";         //后缀

                    // The text is wrapped as a quoted JSON string; it contains only fixed Chinese
                    // phrases, so no escaping is involved.
                    rs = "{\"Success\":true,\"Message\":\"" + rs + "\"}";
                }
                else
                {
                    rs = "{\"Success\":false,\"Message\":\"" + rsObj.Message + "\"}";
                }
                #endregion

            }
            catch (Exception err)
            {
                GlobalHelper._Global.SetLog("Error", "ErrorDetail=" + err.ToString());
                rs = "{\"Success\":false,\"Message\":\"" + "rnError detail:" + err.ToString() + "rn" + "\"}";
            }
            return rs;
        }

        /// <summary>
        /// Turns a flat JSON object into a NameValueCollection so callers can test keys with
        /// AllKeys.Contains and index by name.
        /// </summary>
        private static NameValueCollection ReadJsonParameters(string reqData)
        {
            NameValueCollection parameters = new NameValueCollection();
            // A null body is turned into an empty string before parsing. Every value must convert
            // to a string; otherwise deserialization throws and the caller's catch block sends the
            // failure reply.
            Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(reqData ?? "");
            // A null result, for example from a body that is the literal null, leaves the
            // collection empty, so every key lookup falls back to the callers' defaults.
            if (values != null)
            {
                foreach (KeyValuePair<string, string> item in values)
                {
                    parameters.Add(item.Key, item.Value);
                }
            }
            return parameters;
        }
       
        }
    }
