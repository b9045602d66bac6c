/*
 * Handles the app's POST payment-query call. It parses a URL-encoded form body and picks a payment
 * provider from the orderid code, the paytype value and an optional subreceid. It then runs that
 * provider's order query or cancellation and returns the result as JSON wrapped in Base64. With
 * istest=1 the request is forced to orderid 9501 and posid 202, and the global test flag is turned
 * on if it was off; the finally block turns it back off. Any exception is mailed and answered with
 * a generic failure, so callers always receive a Base64 string.
 */
using Aop.Api.Response;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;
using System;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Web;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL.LeShua;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.ServiceModel.Web.WebInvoke(Method = "POST", UriTemplate = "TigerAppQuery", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        [System.ServiceModel.OperationContract]

        public string TigerAppQuery(Stream stream)
        {
            string myresult = "";
            // Records whether this request itself turned on the shared SQLHelper.IsTest flag, so
            // the finally block resets only a flag it set and leaves one that was already on.
            bool switchedTest = false;
            try
            {
                StreamReader streamreader = new StreamReader(stream);
                // The whole body is read as a URL-encoded form, such as
                // "orderid=9501&paytype=微信&outtradeorder=...". A key that is absent reads as null
                // rather than as an empty string.
                System.Collections.Specialized.NameValueCollection formVariables = System.Web.HttpUtility.ParseQueryString(streamreader.ReadToEnd(), Encoding.UTF8);

                // The stream was fully consumed above, so this call returns an empty string and
                // changes none of the parsed values.
                streamreader.ReadToEnd();//清空缓存数据，处理Chrome浏览器谷歌支付502错误问题
                #region   
                string userid = "";
                string username = "";
                string printname = "";
                string name = "";
                string istest = "";
                string realname = "";

                string orderid = "";
                string posid = "";
                string outtradeorder = "";

                string money = "";
                string auth_code = "";
                string wxxz = "";
                string orderno = "";
                string applynum = "1";
                // paytype maps "支付宝" to Alipay, "微信" to Wechat and "云闪付" to UnionQR. Any other
                // value, or no key at all, leaves All, which later means: query Alipay first, then
                // fall back to WeChat.
                SelfPosType selfpostype = SelfPosType.All;
                if (formVariables.AllKeys.Contains("applynum"))
                {
                    applynum = formVariables["applynum"];
                }
                if (formVariables.AllKeys.Contains("paytype"))
                {
                    if (formVariables["paytype"] == "支付宝")
                    {
                        selfpostype = SelfPosType.Alipay;
                    }
                    else if (formVariables["paytype"] == "微信")
                    {
                        selfpostype = SelfPosType.Wechat;
                    }
                    else if (formVariables["paytype"] == "云闪付")
                    {
                        selfpostype = SelfPosType.UnionQR;
                    }
                    else
                    {
                        selfpostype = SelfPosType.All;
                    }
                }
                else
                {
                    selfpostype = SelfPosType.All;
                }
                #endregion

                // These indexer reads return null for absent keys. Only auth_code and orderno are
                // guarded by AllKeys checks, so a missing outtradeorder, for example, is passed on
                // as null.
                userid = formVariables["userid"];
                username = formVariables["username"];
                printname = formVariables["printname"];
                name = formVariables["name"];
                istest = formVariables["istest"];
                realname = formVariables["realname"];

                orderid = formVariables["orderid"];
                posid = formVariables["posid"];
                outtradeorder = formVariables["outtradeorder"];

                // Whenever test mode is already on, every call mails the incoming outtradeorder
                // before any query runs.
                if (SQLHelper.IsTest)
                {
                    GlobalHelper._Global.SendMail("dev@mail.example", "需求：传入测试参数", "调用的接口：TigerAppQuery，参数=" + outtradeorder);
                }

                // istest=1 overrides the caller's orderid and posid, so the 9501 branch always
                // runs with posid 202.
                if (istest == "1")
                {
                    orderid = "9501";
                    posid = "202";
                    // IsTest is a static flag, so while this request runs, concurrent requests
                    // also see test mode.
                    if (!SQLHelper.IsTest)
                    {
                        SQLHelper.IsTest = true;
                        switchedTest = true;
                    }
                }

                money = formVariables["money"];
                if (formVariables.AllKeys.Contains("auth_code"))
                    auth_code = formVariables["auth_code"];
                wxxz = formVariables["wxxz"];
                orderno = "";
                if (formVariables.AllKeys.Contains("orderno"))
                    orderno = formVariables["orderno"];

                // For an orderid that matches no case (say "1234") and has no subreceid, myresultq
                // keeps this default value and is still returned with Success true.
                W82QueryResult myresultq = default(W82QueryResult);
                // A subreceid key routes the query to LeShua whatever the orderid is.
                // Convert.ToDecimal turns a missing money into 0, but a non-numeric money throws
                // and ends in the generic error reply.
                if (formVariables.AllKeys.Contains("subreceid"))
                {
                    //乐刷服务商转微信
                    string subreceid = formVariables["subreceid"];

                    myresultq = Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(subreceid, outtradeorder, Convert.ToDecimal(money), 1);
                }
                else
                {
                    // orderid selects the provider path: 9500 queries WeChat, 9502 cancels on
                    // WeChat, 9999 runs the WeChat product query, and 9501 and 9516–9522 choose by
                    // paytype.
                    switch (orderid)
                    {
                        case "9500":
                            myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder(userid, posid, outtradeorder, false);
                            break;
                        case "9502":
                            //取消订单
                            myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.CancelOrder(userid, posid, outtradeorder);
                            break;
                        case "9516":
                        case "9517":
                        case "9518":
                        case "9519":
                        case "9520":
                        case "9521":
                        case "9522":
                            // In the 9516–9522 range, Alipay is queried by printname. With paytype
                            // All, the WeChat query result replaces the Alipay one unless the
                            // Alipay response carries refund data.
                            switch (selfpostype)
                            {
                                case SelfPosType.Wechat:
                                    myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder(userid, posid, outtradeorder, false);
                                    break;
                                case SelfPosType.Alipay:
                                case SelfPosType.All:
                                    {
                                        myresultq = Tiger.MiddleWare.Service.AliPayHelper.TradeQuery(printname, outtradeorder);
                                        if (selfpostype == SelfPosType.Alipay)
                                        {
                                            break;
                                        }
                                        //含有退票
                                        if (myresultq.trade_query_response_r.trade_refund_response != null)
                                        {
                                            break;
                                        }
                                        myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder(userid, posid, outtradeorder, false);
                                        break;
                                    }
                                case SelfPosType.UnionQR:
                                    // The UnionPay lookup takes only outtradeorder; userid, posid
                                    // and printname play no part in it.
                                    myresultq = Tiger.MiddleWare.Service.BLL.UnionPay.QrCodeHelper.BackTransCard(outtradeorder);
                                    break;
                            }
                            break;
                        case "9999":
                            // Both branches call the same Wechat1QueryOrder_Product with the same
                            // arguments, so paytype has no effect for 9999.
                            if (selfpostype == SelfPosType.Wechat)
                            {
                                myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder_Product(userid, posid, outtradeorder);
                            }
                            else
                                myresultq = BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder_Product(userid, posid, outtradeorder);
                            break;
                        case "9501":
                            // Same selection as the 9516–9522 range, except that Alipay is looked
                            // up by userid instead of printname, and WeChat uses
                            // Wechat2QueryOrder.
                            switch (selfpostype)
                            {
                                case SelfPosType.Wechat:
                                    myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat2QueryOrder(userid, posid, outtradeorder);
                                    break;
                                case SelfPosType.Alipay:
                                case SelfPosType.All:
                                    {
                                        myresultq = Tiger.MiddleWare.Service.AliPayHelper.TradeQuery(userid, outtradeorder);
                                        if (selfpostype == SelfPosType.Alipay)
                                        {
                                            break;
                                        }
                                        //含有退票
                                        if (myresultq.trade_query_response_r.trade_refund_response != null)
                                        {
                                            break;
                                        }
                                        myresultq = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat2QueryOrder(userid, posid, outtradeorder);
                                        break;
                                    }
                                case SelfPosType.UnionQR:
                                    myresultq = Tiger.MiddleWare.Service.BLL.UnionPay.QrCodeHelper.BackTransCard(outtradeorder);
                                    break;
                            }
                            break;
                    }
                }

                //中间件能够执行到此，说明调用都正确
                var textResult = Common.GetResult(true, "成功", myresultq);

                return Common.GetResult(textResult);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes only into the mail. The
                // caller gets a generic message with null Data, also Base64-encoded.
                GlobalHelper._Global.SendMail("support@mail.example", "错误", "错误" + ex.ToString());

                return Common.GetResult(Common.GetResult(false, "服务器错误，请联系系统员！"));
            }
            finally
            {
                // finally runs after both the success and the error return, so a flag this request
                // turned on is reset even when a provider call throws.
                if (switchedTest)
                {
                    SQLHelper.IsTest = false;
                }
            }
        }

        /// <summary>
        /// App 查询接口的应答：Success/Message/Data 的 JSON（同 TigerAppPay），再以 Base64 返回
        /// </summary>
        private static class Common
        {
            /// <summary>
            /// The anonymous type's property names become the JSON keys Success, Message and Data.
            /// When data is omitted it serializes as "Data":null under Newtonsoft's default
            /// settings.
            /// </summary>
            public static string GetResult(bool success, string message, object data = null)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { Success = success, Message = message, Data = data });
            }

            /// <summary>
            /// For example, {"Success":true} becomes the Base64 of its UTF-8 bytes, so clients must
            /// decode the Base64 before they can parse the JSON.
            /// </summary>
            public static string GetResult(string jsonString)
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonString));
            }
        }
    }
}
