/*
 * Runs a single-call self-service payment over HTTP POST. The JSON body is parsed into parameters,
 * and a stored procedure then decides whether the order may still be paid. The trade number's
 * leading characters pick a payment channel, with a fallback to the union channel when an app ID
 * is not configured. The terminal's registration is checked, the goods list is converted into the
 * units each channel expects, and the request goes to one payment helper based on spType and the
 * chosen channel. Every return path, including the exception handler, yields UTF-8 JSON encoded as
 * Base64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.IO;
using System.ServiceModel.Web;
using Tiger.NewHandler.Handler;
using Tiger.Alipay.Trade;
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.ServiceModel.Channels;
using System.Runtime.Serialization.Json;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Models;
using System.Data;
using System.Data.SqlClient;
using Tiger.MobileReport.ClientModels;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        #region  投币机 一脸智能

        /// <summary>
        /// 一屏支付
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract, WebInvoke(Method = "POST", UriTemplate = "TigerAppPay", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        public virtual string TigerAppPay(Stream stream)
        {
            // Holds the final JSON. The catch block also fills it, so the single Base64 encoding
            // at the end covers both success and exception paths.
            string jsonString = string.Empty;
            try
            {
                // Reads the whole request body as text before parsing. The reader is disposed
                // right after, so the stream is not touched again.
                StreamReader sr = new StreamReader(stream);
                var str = sr.ReadToEnd();              
                sr.Dispose();

                var jsonStr = ReadJsonParameters(str);
                var spType = jsonStr["spType"];
                var notifyUrl = jsonStr["notifyUrl"];
                var productId = jsonStr["productID"];
                var merchantId = jsonStr["storeID"];
                var terminalId = jsonStr["PosID"];
                var amount = jsonStr["amount"];
                var tradeNo = jsonStr["tradeNo"];
                // Over-long trade numbers keep only their last 30 characters unless they contain
                // "|". For example, a 70-character code with no "|" becomes its characters 40
                // through 69.
                if (tradeNo.Length > 60 && !tradeNo.Contains("|"))
                {
                    tradeNo = tradeNo.Substring(tradeNo.Length - 30, 30);
                }
                //自助机所需支付参数
                var becardNo = jsonStr["becardNo"];
                // These default to productID and storeID. A "gateWayID" key in the request
                // replaces both of them with the same value.
                var gateWayID = productId;
                var PosMerID = merchantId;
                var checkSingle = false;
                if (jsonStr.AllKeys.Contains("checkSingle"))
                {
                    // Any number above zero turns single checking on. A value that is not an
                    // integer throws, and the outer catch turns that into the generic failure
                    // response.
                    checkSingle = Convert.ToInt32(jsonStr["checkSingle"]) > 0;
                }
                var buyerID = "";
                var partyID = "";
                decimal amountPayable = 0;
                // Passes productID as @TradeNo. A null result or "1" stops the payment before any
                // channel is called.
                object orderExists = Tiger.DataAccessEx.DbHelper.GetHelper(GlobalHelper._Global.GolableConStr).ExecuteScalar("UP_CheckOrderExistsSelfPos", new SqlParameter("@TradeNo", productId));
                if (orderExists == null || (orderExists.ToString() == "1"))
                {
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                    {
                        Success = false,
                        Message = string.Format("投币机一次支付,交易号:{0}", productId)
                    })));
                }
                if (jsonStr.AllKeys.Contains("quform"))
                {
                    buyerID = Convert.ToString(jsonStr["quform"]);
                    partyID = Convert.ToString(jsonStr["toaccount"]);
                    // When "quform" is present, the request amount also becomes the starting
                    // amountPayable. The card payment updates it, and it is reported back as
                    // Balance.
                    amountPayable = Convert.ToDecimal(Convert.ToString(jsonStr["amount"]));
                }
                if (jsonStr.AllKeys.Contains("gateWayID"))
                {
                    gateWayID = jsonStr["gateWayID"];
                    PosMerID = jsonStr["gateWayID"];
                }
                string extraCode = string.Empty;
                // Rounds to two places with decimal's default banker's rounding, so "12.345" gives
                // 12.34 and "12.355" gives 12.36.
                decimal cash = Math.Round(Convert.ToDecimal(amount), 2);
                // The CORS header is added only on paths that pass the order check. Responses
                // returned earlier do not carry it.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
                SelfPosType selfPosType = SelfPosType.AliAt2;
                // Maps spType onto the terminal type that drives the final dispatch. An
                // unrecognised value ends the call here.
                switch (spType)
                {
                    case "AliPosWeChat2":
                        selfPosType = SelfPosType.AliPosWeChat2;
                        break;
                    case "AliPosAlipay2":
                        selfPosType = SelfPosType.AliPosAlipay2;
                        break;
                    case "AliPosUnion4":
                        selfPosType = SelfPosType.AliPosUnion4;
                        break;
                    case "AliAt2":
                        selfPosType = SelfPosType.AliAt2;
                        break;
                    default:
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                        {
                            Success = false,
                            Message = "收银机二维码一次支付,参数错误"
                        })));
                }
                var posTypeString = "扫码支付";
                string pidString = "10076";
                // With an empty tradeNo, the classification is skipped and notifyUrl stays as sent
                // by the client. Only this path, or "TESTPAY", can reach the BeCard and TestPay
                // branches below.
                if (!string.IsNullOrEmpty(tradeNo))
                {
                    // Codes shorter than 12 characters are rejected. This also keeps the
                    // two-character prefix lookup in range.
                    if (tradeNo.Length < 12)
                    {
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                        {
                            Success = false,
                            Message = "投币机二维码一次支付,交易号:" + tradeNo
                        })));
                    }
                    // The first two characters choose the channel, its pidString (which later
                    // selects the goods-list format), and the display name.
                    switch (tradeNo.Substring(0, 2))
                    {
                        case "25":
                        case "26":
                        case "27":
                        case "28":
                        case "29":
                        case "30":
                            pidString = "10076";
                            notifyUrl = "AliPosAlipay2";
                            posTypeString = "支付宝支付";
                            break;
                        case "10":
                        case "11":
                        case "12":
                        case "13":
                        case "14":
                        case "15":
                            pidString = "13684";
                            notifyUrl = "AliPosWeChat2";
                            posTypeString = "微信支付";
                            break;
                        case "62":
                            pidString = "13973";
                            notifyUrl = "Union4";
                            posTypeString = "银联支付";
                            break;
                        default:
                            // Codes matching no prefix are recognised only by an embedded marker,
                            // "322" or "520", or by being exactly "TESTPAY". Anything else is
                            // refused.
                            if (tradeNo.Contains("322"))
                            {
                                pidString = "13684";
                                notifyUrl = "Zhihuichengy";
                                posTypeString = "智慧城支付";
                                // Cuts out the first "322" and splits the rest at a comma into an
                                // extra code and the trade number. For example,
                                // "9932212345,67890123" gives extraCode "9912345" and tradeNo
                                // "67890123". A code without a comma makes the [1] index throw,
                                // which ends in the generic failure response.
                                tradeNo = tradeNo.Remove(tradeNo.IndexOf("322"), 3);
                                extraCode = tradeNo.Split(',')[0];
                                tradeNo = tradeNo.Split(',')[1];
                            }
                            else if (tradeNo.Contains("520"))
                            {
                                pidString = "10076";
                                notifyUrl = "AlipayFace";
                                posTypeString = "支付宝刷脸支付";
                                // Only the first "520" is removed, and the remaining text is sent
                                // as the trade number.
                                tradeNo = tradeNo.Remove(tradeNo.IndexOf("520"), 3);
                            }
                            else if (tradeNo != "TESTPAY")
                            {
                                return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                                {
                                    Success = false,
                                    Message = "投币机二维码一次支付,交易号:" + tradeNo
                                })));
                            }
                            break;
                    }
                }
                // When the Alipay or WeChat app ID setting is empty, the payment is routed to the
                // union channel instead. The display name is changed to match.
                if ((notifyUrl == "AliPosAlipay2" && string.IsNullOrEmpty(SCS.ConvertHelper.Chk(GlobalHelper._Global.ServiceConfig.Config["AlipayAppID"], "")))
                    || (notifyUrl == "AliPosWeChat2" && string.IsNullOrEmpty(SCS.ConvertHelper.Chk(GlobalHelper._Global.ServiceConfig.Config["WechatAppID"], ""))))
                {
                    notifyUrl = "Union4";
                    posTypeString = "银联支付";
                }
                W82OrderResult result = default(W82OrderResult);
                // If isCheck is present, the registration call is skipped. The request is refused
                // only when isCheck is empty while a serial is set. When isCheck is absent,
                // ApplyUsersMiddleWare must succeed and its error text is returned on failure.
                if (jsonStr.AllKeys.Contains("isCheck"))
                {
                    if (string.IsNullOrEmpty(Convert.ToString(jsonStr["isCheck"])) && !string.IsNullOrEmpty(CheckSelfPosRegister.Serial))
                    {
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                        {
                            Success = false,
                            Message = "自助机未注册"
                        })));
                    }
                }
                else
                {
                    string errMsg2 = "";
                    if (!CheckSelfPosRegister.ApplyUsersMiddleWare(selfPosType, gateWayID, PosMerID, ref errMsg2))
                    {
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                        {
                            Success = false,
                            Message = errMsg2
                        })));
                    }
                }
                List<object> deductionItemsList = new List<object>();
                // becardNo carries the goods list as JSON. When it yields no items, an empty list
                // is serialised for the helpers.
                var goodsItems = Tiger.Global.JsonTools.JavaJsonToObject<List<ItemInfo>>(becardNo);
                if (goodsItems != null && goodsItems.Count > 0)
                {
                    foreach (ItemInfo item in goodsItems)
                    {
                        // pidString decides the units. "10076" keeps two decimals. "13684"
                        // multiplies by 100 and rounds to a whole number, so a price of 3.5
                        // becomes 350 and a quantity of 2 becomes 200. "13973" does the same but
                        // sends strings.
                        if (pidString == "10076")
                        {
                            deductionItemsList.Add(new
                            {
                                goods_id = item.GoodsId,
                                goods_name = item.GoodsName,
                                price = Math.Round(item.Price, 2),
                                quantity = Math.Round(item.Quantity, 2)
                            });
                        }
                        else if (pidString == "13684")
                        {
                            deductionItemsList.Add(new
                            {
                                goods_id = item.GoodsId,
                                goods_name = item.GoodsName,
                                price = Math.Round(item.Price * 100, 0),
                                quantity = Math.Round(item.Quantity * 100, 0)
                            });
                        }
                        else if (pidString == "13973")
                        {
                            deductionItemsList.Add(new
                            {
                                goods_id = item.GoodsId,
                                goods_name = item.GoodsName,
                                price = Math.Round(item.Price * 100, 0).ToString(),
                                quantity = Math.Round(item.Quantity * 100, 0).ToString()
                            });
                        }
                    }
                }

                // For AliAt2 and AliPosUnion4, notifyUrl picks the helper. For AliPosAlipay2 and
                // AliPosWeChat2, spType alone picks it, and notifyUrl is only echoed back as
                // PayType.
                switch (selfPosType)
                {
                    case SelfPosType.AliAt2:
                    case SelfPosType.AliPosUnion4:
                        switch (notifyUrl)
                        {
                            case "BeCard":
                                posTypeString = "会员卡支付";
                                string cardMsg = "";
                                DateTime payTime = DateTime.Now;
                                // Card payment stamps the current time as yyyyMMddHHmmss.
                                // amountPayable is passed both as an input and by ref, so the
                                // helper's updated value becomes the returned Balance.
                                if (!TigerAppHandler.TigerSelfPosCardPay(buyerID, payTime.ToString("yyyyMMddHHmmss"), terminalId, productId, cash, amountPayable, partyID, ref cardMsg, ref amountPayable))
                                {
                                    // A failed card payment is not an early return. It still
                                    // produces Success = true, with State -1 and the helper's
                                    // message inside Data.
                                    result = new W82OrderResult() { State = -1, Desc = cardMsg };
                                    break;
                                }
                                result = new W82OrderResult() { State = 1, Desc = cardMsg, BuyerLogonID = buyerID };
                                break;
                            case "TestPay":
                                posTypeString = "测试支付";
                                result = new W82OrderResult() { State = 1, Desc = "投币机二维码一次支付Test", BuyerLogonID = "" };
                                break;
                            case "AliPosWeChat2":
                                // The WeChat helper receives the checkSingle flag from the request
                                // here. The AliPosWeChat2 terminal branch below always passes
                                // false.
                                result = BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitOrderAndPay(terminalId, amount, cash, tradeNo, productId, merchantId,
                                    Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), checkSingle);
                                break;
                            case "AliPosAlipay2":
                                result = BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitOrderAndPay(terminalId, amount, cash, tradeNo, "Alipay2", productId, merchantId,
                                    Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), false);
                                break;
                            case "Zhihuichengy":
                                result = ZhihuichengySubmitOrderAndPayHelper.ZhihuichengySubmitOrderAndPay(terminalId, amount, cash, tradeNo, extraCode, productId, merchantId,
                                    Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList));
                                break;
                            case "AlipayFace":
                                // Face payment uses the same Alipay helper as the QR branch. The
                                // only difference is the final flag, true here and false there.
                                result = BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitOrderAndPay(terminalId, amount, cash, tradeNo, "Alipay2", productId, merchantId,
                                    Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), true);
                                break;
                            case "Union4":
                                // Only "1", which sends the payment through the LeShua helper with
                                // "LS" prefixed to the terminal ID, and "3", which uses the union
                                // helper, lead to a payment. Any other setting returns a failure.
                                string payMode = SCS.ConvertHelper.Chk(GlobalHelper._Global.ServiceConfig.Config["EnableSelfTigerPay"], "0");
                                if (payMode == "1")
                                {
                                    result = BLL.LeShua.SubmitOrderAndPayHelper.Pay("LS" + terminalId, amount, cash, tradeNo, "Alipay2", productId, merchantId,
                                        Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), 1);
                                }
                                else if (payMode == "3")
                                {
                                    result = UnionSubmitOrderAndPayHelper.UnionSubmitOrderAndPay(terminalId, amount, cash, tradeNo, "Alipay2", productId, merchantId,
                                        Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList));
                                }
                                else
                                {
                                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                                    {
                                        Success = false,
                                        Message = "投币机二维码一次支付,未定义的支付方式" + payMode
                                    })));
                                }
                                break;
                            default:
                                return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                                {
                                    Success = false,
                                    Message = "投币机二维码一次支付,未定义的支付方式"
                                })));
                        }
                        break;
                    case SelfPosType.AliPosAlipay2:
                        // This terminal type always calls the Alipay helper with the final flag
                        // set to true, whatever channel the trade number selected.
                        result = BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitOrderAndPay(terminalId, amount, cash, tradeNo, "Alipay2", productId, merchantId,
                            Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), true);
                        break;
                    case SelfPosType.AliPosWeChat2:
                        result = BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitOrderAndPay(terminalId, amount, cash, tradeNo, productId, merchantId,
                            Newtonsoft.Json.JsonConvert.SerializeObject(deductionItemsList), false);
                        break;
                    default:
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new
                        {
                            Success = false,
                            Message = "收银机二维码一次支付,参数错误"
                        })));
                }
                // Success here means the middleware call completed. Whether the payment itself
                // went through is carried in Data, for example in its State.
                jsonString = JsonConvert.SerializeObject(new
                {
                    Success = true,
                    Message = "调用中间件成功",
                    Data = result,
                    PayType = notifyUrl,
                    PayName = posTypeString,
                    Balance = amountPayable
                });
            }
            catch (Exception ex)
            {
                // Any exception, including parse and index errors from malformed input, is logged
                // with its full text. The client receives only a generic failure message.
                CommLog.AddLog("TigerAppPay", string.Format("异常描述:{0}", ex.ToString()));
                jsonString = JsonConvert.SerializeObject(new
                {
                    Success = false,
                    Message = "支付中间件服务异常"
                });
            }
            // Encodes the JSON as UTF-8 bytes and then Base64, the same format as every early
            // return.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonString));
        }
        
        #endregion
    }
}
