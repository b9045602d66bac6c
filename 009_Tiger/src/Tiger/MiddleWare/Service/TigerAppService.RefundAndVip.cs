/*
 * These are WCF web-HTTP POST endpoints for the app: a refund-status query routed by payment
 * channel, a VIP lookup, enabling and binding a VIP card, stored-value card info, and a package
 * list. Most of them read the whole request body, pass it through GetDecodeContent, and pull
 * fields out by name with JsonHelper.GetValueString. Each then calls one business helper and wraps
 * the result in a ResultMessage with errcode 0, or logs the exception and uses errcode 3. That
 * serialized ResultMessage is then placed as a string into the jsonArray of a second
 * ResultMessage, so every client receives JSON nested inside JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.Services;
using LitJson;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.ServiceModel.Activation;
using ICSharpCode.SharpZipLib.GZip;
using Tiger.Alipay.Trade;
using Tiger.NewHandler.Handler;
using Tiger.MiddleWare.Service.Common;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// TigerAPP
    /// </summary>
    public partial class TigerAppService
    {


        #region 退款信息查询

        /// <summary>
        /// APP端退款信息查询
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppRefundQuery", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppRefundQuery(Stream stream)
        {
            // This holds the inner serialized envelope. At the end it becomes the jsonArray string
            // of the outer envelope, not a nested object.
            string strResult = "";
            try
            {
                // The body is read to the end in one go, then decoded. Only after decoding is it
                // searched for fields.
                StreamReader reader = new StreamReader(stream);
                string jsonString = reader.ReadToEnd().GetDecodeContent();
                reader.Close();

                string payType = "";  //平台类型
                string payWay = "";   //交易来源

                // payType picks the channel branch. The branches below are separate ifs keyed on
                // "1", "2", "3", "8" and "10", and at most one of them can match a given value.
                payType = JsonHelper.GetValueString(jsonString, "payType");
                payWay = JsonHelper.GetValueString(jsonString, "payWay");


                string appid = JsonHelper.GetValueString(jsonString, "app_id");
                string appsecret = JsonHelper.GetValueString(jsonString, "app_secret");
                string customNumber = JsonHelper.GetValueString(jsonString, "customNumber");
                string orderNo = JsonHelper.GetValueString(jsonString, "OrderNo");
                string refundNo = JsonHelper.GetValueString(jsonString, "outrefundNo");
                string transactionId = JsonHelper.GetValueString(jsonString, "transactionId");
                
                // This stays null when payType matches no branch, or when payType is "1" but
                // payWay is neither "XiaoChengXu" nor "GongZhongHao". The response is still
                // errcode 0, with data null.
                W82QueryResult refundQueryResult = null;

                //微信支付
                if (payType == "1")
                {
                    // Both WeChat sources call the same helper with the same arguments. Only the
                    // final boolean differs: true for "XiaoChengXu" and false for "GongZhongHao".
                    if (payWay == "XiaoChengXu")
                    {
                        refundQueryResult = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryRefundOrder(appid, appsecret, orderNo, refundNo, transactionId, true);
                    }
                    else if (payWay == "GongZhongHao")
                    {
                        refundQueryResult = Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryRefundOrder(appid, appsecret, orderNo, refundNo, transactionId, false);
                    }
                }

                //银联支付
                if (payType == "2")
                {
                    // The UnionPay query takes its arguments in the order orderNo, refundNo,
                    // customNumber. It ignores app_id, app_secret and transactionId.
                    refundQueryResult = Tiger.MiddleWare.Service.BLL.UnionPay.SubmitOrderAndPayHelper.UnionPayQueryRefundOrder(orderNo, refundNo, customNumber);
                }

                //支付宝支付
                if (payType == "3")
                {
                    //支付宝查询退款
                    if (payWay == "Alipay")
                    {
                        // Only the exact payWay "Alipay" takes this overload, keyed by
                        // customNumber, refundNo and orderNo.
                        refundQueryResult = Tiger.MiddleWare.Service.BLL.Alipay.SubmitOrderAndPayHelper.AlipayQueryRefundOrder(customNumber, refundNo, orderNo);
                    }

                    else
                    {
                        // Any other payWay under payType "3", including an empty one, lands here.
                        // This overload takes orderNo with app_id and app_secret, and refundNo is
                        // not passed at all.
                        refundQueryResult = Tiger.MiddleWare.Service.BLL.Alipay.SubmitOrderAndPayHelper.AlipayQueryRefundOrder(customNumber, orderNo, appid, appsecret);
                    }

                }

                //汇行支付
                if (payType == "8")
                {
                    // The payType argument is always "8" inside this branch.
                    refundQueryResult = Tiger.MiddleWare.Service.BLL.AggregationPay.SubmitOrderAndPayHelper.HxkjQueryRefundOrder(refundNo, payType);
                }

                //龙支付
                if (payType == "10")
                {
                    // Only the refund number is passed. All other request fields are ignored for
                    // this channel.
                    refundQueryResult = Tiger.MiddleWare.Service.BLL.TigerCashierPayment.SubmitOrderAndPayHelper.TigerCashierPaymentQueryRefundOrder(refundNo);
                }

                // Success is reported whenever no exception was thrown, whether or not any branch
                // produced a result.
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = refundQueryResult, jsonArray = "" });
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the log. The client gets errcode 3 and a
                // fixed message naming the method, with no exception details.
                GlobalHelper._Global.GetLogger("TigerAppService").Error("[TigerAppRefundQuery]程序错误,信息为：", new Exception("[TigerAppService]程序错误,信息为：" + ex.ToString()));
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = "[TigerAppRefundQuery]程序错误", data = null, jsonArray = "" });
            }
            // Only jsonArray is set on the outer envelope; its errcode, errmsg and data keep their
            // defaults. Callers must parse jsonArray as a second JSON document to read the real
            // status.
            return JsonHelper.ObjToJsonString(new ResultMessage() { jsonArray = strResult });
        }
        #endregion


        /// <summary>
        /// APP获取VIP
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppGetVipInfo", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppGetVipInfo(Stream stream)
        {
            string jsonString = "";
            string strResult = "";
            string customNumber = "";
            try
            {
                StreamReader reader = new StreamReader(stream);
                jsonString = reader.ReadToEnd().GetDecodeContent();
                reader.Close();

                customNumber = JsonHelper.GetValueString(jsonString, "customNumber");
                // A comma-separated value keeps only its first entry, so "A01,B02" becomes "A01".
                // A value that starts with a comma leaves an empty string to look up.
                if (customNumber.Contains(','))
                {
                    customNumber = customNumber.Split(',')[0];
                }
            
                // The VIP data is fetched and serialized inside the try, so a failure in GetVip is
                // reported as errcode 3.
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = BLL.WangLianPayment.GetVipInfo.GetVip(customNumber), jsonArray = "" });
        
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.GetLogger("TigerAppService").Error("[TigerAppGetVipInfo]程序错误,信息为：", new Exception("[TigerAppService]程序错误,信息为：" + ex.ToString()));
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = "[TigerAppGetVipInfo]程序错误", data = null, jsonArray = "" });
            }

            return JsonHelper.ObjToJsonString(new ResultMessage() { jsonArray = strResult });
        }

        /// <summary>
        /// 开通并绑定VIP
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppEnableVipInfo", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppEnableVipInfo(Stream stream)
        {
            string jsonString = "";
            string strResult = "";
            // One strMsg is passed by ref to every helper below. On any failure response, the
            // message returned is whatever the last helper wrote. It remains "保存成功" if none of
            // them overwrote it.
            string strMsg = "保存成功";

            string vipCardNo = "";
            string phone = "";
            string customIDs = "";
            string customNumber = "";
            try
            {
                StreamReader reader = new StreamReader(stream);
                jsonString = reader.ReadToEnd().GetDecodeContent();
                reader.Close();

                vipCardNo = JsonHelper.GetValueString(jsonString, "vipCardNo");
                phone = JsonHelper.GetValueString(jsonString, "phone");
                customIDs = JsonHelper.GetValueString(jsonString, "customIDs");
                customNumber = JsonHelper.GetValueString(jsonString, "customNumber");
                      
                // Enabling the card gates everything else. If it returns false, neither saving nor
                // binding is attempted, and the response carries strMsg with errcode 3.
                if (BLL.WangLianPayment.EnableVipInfo.GetEnableVip(vipCardNo, phone, ref strMsg))
                {
                    // The presence of a comma picks the bind path. The first entry is bound as
                    // beginNoCY and the second as beginNoHY, and any third entry is ignored.
                    // Because a comma guarantees at least two elements, indexing [1] cannot go out
                    // of range.
                    if (customIDs.Contains(','))
                    {
                        string[] customNumbers = customIDs.Split(',');
                        if (!string.IsNullOrEmpty(customNumbers[0]))
                        {
                            // The results of the two GetSaveVipInfo calls are ignored. Only the
                            // bind call at 204 decides between errcode 0 and 3.
                            BLL.WangLianPayment.EnableVipInfo.GetSaveVipInfo(vipCardNo, customNumbers[0], ref strMsg);
                        }
                        // For input like "A01," the second entry is empty, so this save is
                        // skipped. An empty string is still passed to the bind as beginNoHY.
                        if (!string.IsNullOrEmpty(customNumbers[1]))
                        {
                            BLL.WangLianPayment.EnableVipInfo.GetSaveVipInfo(vipCardNo, customNumbers[1], ref strMsg);
                        }
                        // The bind is keyed by the separate customNumber field, not by either
                        // entry in customIDs. It runs even when both saves were skipped.
                        if (Tiger.NewHandler.Handler.TigerAppHandler.TigerAppBindVipInfo(customNumber, new Dictionary<string, string>() {
                            { "beginNoCY",customNumbers[0] },
                            {"beginNoHY",customNumbers[1] }
                        }, ref strMsg))
                        {
                            strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = "", jsonArray = "" });
                        }
                        else
                        {
                            strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = strMsg, data = null, jsonArray = "" });
                        }
                    }
                    else
                    {
                        // Without a comma, the whole customIDs value is passed, together with
                        // phone, to create the VIP. vipCardNo and customNumber are not used on
                        // this path.
                        if (Tiger.NewHandler.Handler.TigerAppHandler.TigerAppCreateVipInfo(phone, customIDs, ref strMsg))
                        {
                            strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = "", jsonArray = "" });
                        }
                        else
                        {
                            strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = strMsg, data = null, jsonArray = "" });
                        }
                    }                                                                         
                }
                else
                {
                    // This branch is reached only when enabling fails. strMsg here is what
                    // GetEnableVip left in it.
                    strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = strMsg, data = null, jsonArray = "" });
                }
      

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.GetLogger("TigerAppService").Error("[TigerAppEnableVipInfo]程序错误,信息为：", new Exception("[TigerAppService]程序错误,信息为：" + ex.ToString()));
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = "[TigerAppEnableVipInfo]程序错误", data = null, jsonArray = "" });
            }

            return JsonHelper.ObjToJsonString(new ResultMessage() { jsonArray = strResult });
        }


        /// <summary>
        /// 会员卡
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppGetSaveCardInfo", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppGetSaveCardInfo(Stream stream)
        {
            string jsonString = "";
            string strResult = "";
            string customNumber = "";
            try
            {
                StreamReader reader = new StreamReader(stream);
                jsonString = reader.ReadToEnd().GetDecodeContent();
                reader.Close();

                // Unlike TigerAppGetVipInfo, a comma-separated customNumber is not split here. The
                // full raw value goes to GetSaveCardInfos.
                customNumber = JsonHelper.GetValueString(jsonString, "customNumber");

                // The card info is fetched inside the try, so a lookup failure is reported as
                // errcode 3 with a generic message.
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = BLL.WangLianPayment.GetSaveCardInfo.GetSaveCardInfos(customNumber), jsonArray = "" });

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.GetLogger("TigerAppService").Error("[TigerAppGetSaveCardInfo]程序错误,信息为：", new Exception("[TigerAppService]程序错误,信息为：" + ex.ToString()));
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = "[TigerAppGetSaveCardInfo]程序错误", data = null, jsonArray = "" });
            }

            return JsonHelper.ObjToJsonString(new ResultMessage() { jsonArray = strResult });
        }


        /// <summary>
        /// 统计大屏 套餐
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TigerAppGetItemBags", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string TigerAppGetItemBags(Stream stream)
        {
            // The request stream is never read. Any body sent to this endpoint has no effect on
            // the result.
            string strResult = "";
            try
            {

                // GetBagsInfo takes no arguments, so every caller receives the same package data.
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 0, errmsg = "操作成功", data = BLL.WangLianPayment.GetBags.GetBagsInfo(), jsonArray = "" });
            }
            catch (Exception ex)
            {
                // As in the other endpoints, the exception goes to the "TigerAppService" logger.
                // The client sees only errcode 3.
                GlobalHelper._Global.GetLogger("TigerAppService").Error("[TigerAppGetItemBags]程序错误,信息为：", new Exception("[TigerAppService]程序错误,信息为：" + ex.ToString()));
                strResult = JsonHelper.ObjToJsonString(new ResultMessage() { errcode = 3, errmsg = "[TigerAppGetItemBags]程序错误", data = null, jsonArray = "" });
            }
            // The outer envelope again carries the inner JSON string only in jsonArray.
            return JsonHelper.ObjToJsonString(new ResultMessage() { jsonArray = strResult });
        }
    }
}
