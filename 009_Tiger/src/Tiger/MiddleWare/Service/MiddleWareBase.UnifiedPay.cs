/*
 * Acts as the single entry point that sends an order query, a refund or a refund query to the
 * payment channel a trade number belongs to, and it also holds a member-notice relay and a
 * partial-payment submission. Each of the three payment methods starts from the channel configured
 * under "ZhiFuPT:PayPlatform". That channel is then overridden either by the second segment of a
 * "DT_"-prefixed number or by a two-digit prefix of the number's last underscore segment. The
 * resulting string is compared with PayPlatform members converted to their integer text, and the
 * first matching branch forwards to a channel helper such as AlipayRefundQueryHandler,
 * RedundantOrderServices, the LeShua helper or the LKLOffical classes; if nothing matches, an
 * empty result object comes back. The notice and partial-payment methods check or adjust their
 * inputs first and turn exceptions into failure results instead of letting them propagate.
 */
using System;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Models;
using System.ServiceModel;
using Tiger.App.Service;
using System.Runtime.CompilerServices;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Business;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service
{
     /// <summary>
     /// 客户端服务和网站的中间件
     /// </summary>
     public abstract partial class MiddleWareBase : IMiddleWare
     {
          #region 统统意义上的支付

          /// <summary>
          /// 统统意义上的支付宝\微信统一查单接口
          /// </summary>
          /// <param name="tradeNo">交易号或支付宝交易号或微信交易号</param>
          /// <param name="otherParameters">其他参数</param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual W82QueryResult TigerPayQueryOrder(string tradeNo, string sheetNo, string[] otherParameters)
          {
               // The configured channel is the fallback: it stays in effect when the number has no
               // "DT_" prefix and its two-digit prefix is not listed in the switch below.
               string tradeType = GlobalHelper._Global["ZhiFuPT:PayPlatform"].ToString();
               W82QueryResult w82QueryRet = new W82QueryResult();
               // The literal "Unknown" in configuration switches off every channel. Callers get
               // State -1 with the explanatory Desc, and no channel helper is called.
               if (tradeType == "Unknown")
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "中间件未开启支付宝功能";
                    return w82QueryRet;
               }
               // Only the trade number is checked here. sheetNo is not checked, and branches that
               // call sheetNo.ToString() or format it need it to be non-null.
               if (string.IsNullOrEmpty(tradeNo))
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "请求参数non-null验证不通过";
                    return w82QueryRet;
               }
               // A "DT_" number names its channel directly. For example, "DT_7_abc" splits into
               // DT, 7 and abc, so tradeType becomes "7". That text must equal the integer value
               // of a PayPlatform member, not one of the two-digit prefixes below, to select a
               // branch. tradeNo itself is not stripped in this case.
               if (tradeNo.StartsWith("DT_"))
               {
                    //根据前缀去查询对应支付宝或者微信的数据
                    String[] split = tradeNo.Split('_');
                    // Index 1 always exists because the number has an underscore right after DT.
                    // For "DT_" alone it is the empty string, which matches no branch and ends at
                    // the empty result.
                    tradeType = split[1];
               }
               else
               {
                    // Only the text after the last underscore is kept, so "shop_A_2812345" becomes
                    // "2812345". This stripped value is the trade number that later branches
                    // forward when no third extra parameter replaces it.
                    if (tradeNo.IndexOf("_") >= 0)
                    {
                         tradeNo = tradeNo.Substring(tradeNo.LastIndexOf("_") + 1);
                    }
                    // The first two characters choose the channel. A remaining segment shorter
                    // than two characters, for example from "abc_1", makes Substring throw
                    // ArgumentOutOfRangeException, and this method does not catch it.
                    string tradeHeader = tradeNo.Substring(0, 2);
                    // Each prefix maps to a PayPlatform member written as integer text, the same
                    // form as the configured value, so both compare the same way below. An
                    // unlisted prefix leaves the configured channel in place. Prefixes 23, 48, 56,
                    // 66, 68 and 98 pick members that no branch below names, so those numbers fall
                    // through to the empty result.
                    switch (tradeHeader)
                    {
                         case "13":
                              // Example: "1398765" sets tradeType to the Alipay member's integer
                              // text, which then selects the AlipayRefundQueryHandler branch
                              // further down.
                              tradeType = (int)PayPlatform.Alipay + "";
                              break;
                         case "18":
                              tradeType = (int)PayPlatform.WechatpayII + "";
                              break;
                         case "23":
                              tradeType = (int)PayPlatform.WechatpayIV + "";
                              break;
                         case "28":
                              tradeType = (int)PayPlatform.Wechatpay + "";
                              break;
                         case "43":
                              tradeType = (int)PayPlatform.LeShua + "";
                              break;
                         case "48":
                              tradeType = (int)PayPlatform.ALipayIV + "";
                              break;
                         case "51":
                              tradeType = (int)PayPlatform.Yunduojifen + "";
                              break;
                         case "56":
                              tradeType = (int)PayPlatform.UnionPayIV + "";
                              break;
                         case "58":
                              tradeType = (int)PayPlatform.Wechatpay_vsPassage + "";
                              break;
                         case "66":
                              tradeType = (int)PayPlatform.WechatpayIII + "";
                              break;
                         case "68":
                              tradeType = (int)PayPlatform.UnionPay_Wechatpay + "";
                              break;
                         case "76":
                              tradeType = (int)PayPlatform.QFPay + "";
                              break;
                         case "78":
                              tradeType = (int)PayPlatform.Wechatpay_QFPay + "";
                              break;
                         case "88":
                              tradeType = (int)PayPlatform.RBPay + "";
                              break;
                         case "98":
                              tradeType = (int)PayPlatform.UnionPay_ALipay + "";
                              break;
                         case "99":
                              tradeType = (int)PayPlatform.ZSZPay + "";
                              break;
                         case "11":
                              tradeType = (int)PayPlatform.UnionPay + "";
                              break;
                    }
               }

               // LeShua is settled first whenever a third extra parameter exists.
               // otherParameters[2] is then the number sent to LeShua, together with sheetNo and
               // mode 1; the refund-query method passes mode 2 instead.
               if (otherParameters != null && otherParameters.Length >= 3 && tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 1);
               }
               // This second check compares the whole trade number, already stripped if it had
               // underscores, with LeShua's integer text. A caller can therefore pass that value
               // as tradeNo and the real number in otherParameters[2], and LeShua is used even
               // when the prefix or the configuration chose another channel.
               if (tradeNo == ((int)PayPlatform.LeShua + "") && otherParameters != null && otherParameters.Length >= 3)
               {
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 1);
               }

               // Yunduojifen and the server-hosted WeChat channel both go through
               // RedundantOrderServices, with the order key first and the trade number second.
               if (tradeType == (int)PayPlatform.Yunduojifen + "")
               {
                    // The third extra parameter is used only when it differs from sheetNo. An
                    // equal or missing value falls back to sheetNo, and a null sheetNo would throw
                    // at the ToString call.
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         return RedundantOrderServices.Instance.Query(otherParameters[2].ToString(), tradeNo);
                    }
                    else
                    {
                         return RedundantOrderServices.Instance.Query(sheetNo.ToString(), tradeNo);
                    }
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_vsPassage + "")
               {
                    //微信服务器承载
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         // Same choice as in the Yunduojifen branch: otherParameters[2] replaces
                         // sheetNo only when the two differ.
                         return RedundantOrderServices.Instance.Query(otherParameters[2].ToString(), tradeNo);
                    }
                    else
                    {
                         return RedundantOrderServices.Instance.Query(sheetNo.ToString(), tradeNo);
                    }
               }
               else if (tradeType == (int)PayPlatform.Alipay + "")
               {
                    //支付宝
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         // For Alipay, the third parameter replaces the trade number only when it
                         // differs from sheetNo. The description argument is sheetNo passed to
                         // String.Format with no arguments. Braces inside sheetNo are therefore
                         // read as format items, and a null sheetNo throws ArgumentNullException.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format(sheetNo))));
                    }
                    // Reached when there is no third parameter or it equals sheetNo.
                    // Convert.ToInt32 succeeds because tradeType was just matched against an
                    // enum's integer text.
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format(sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.Wechatpay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Unlike Alipay, WeChat uses otherParameters[2] whenever it exists, even
                         // when it equals sheetNo. The description is sheetNo wrapped in the
                         // refund-number label rather than the raw sheet number.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }
                    // Without a third parameter the stripped trade number is sent, together with
                    // the PayPlatform integer parsed back from tradeType.
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.QFPay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // QFPay, which prefix 76 selects, follows the same parameter rule and
                         // labelled description as WeChat.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.YeSoft + "")
               {
                    //业盛
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // YeSoft has no prefix in the switch above, so this branch can only be
                         // reached through the configured channel or a "DT_" number.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.RBPay + "")
               {
                    //融宝
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Prefix 88 leads here, with the same call shape as WeChat.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == ((int)PayPlatform.ZSZPay + ""))
               {
                    //掌上中付
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Prefix 99 leads here. Its arguments are built the same way as in the
                         // RBPay branch.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }  
               else if (tradeType == (int)PayPlatform.ALipayII + "")
               {
                         // ALipayII is also reachable only through configuration or "DT_". The
                         // LKLOffical query is keyed by sheetNo and ignores tradeNo and
                         // otherParameters. Its last argument is the access application name when
                         // CanViewAccessApplication is set, and otherwise the "WXPay:appid"
                         // configuration value.
                         return LKLOfficalQuery.AlipayOrWxQuery(sheetNo,(int)PayPlatform.ALipayII, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.WechatpayII + "")
               {
                    // Prefix 18 leads here, with the same sheetNo lookup and application identity
                    // as the ALipayII branch.
                    return LKLOfficalQuery.AlipayOrWxQuery(sheetNo, (int)PayPlatform.WechatpayII, GlobalHelper.AccessApplicationId,GlobalHelper.CanViewAccessApplication?GlobalHelper.AccessApplicationName:GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.UnionPay + "")
               {
                    // Prefix 11 maps to UnionPay, which is looked up by sheetNo in the same way.
                    // The refund methods also handle UnionPayOld, which has no branch in this
                    // method.
                    return LKLOfficalQuery.AlipayOrWxQuery(sheetNo ,(int)PayPlatform.UnionPay, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_QFPay + "")
               {
                    //乾符微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Prefix 78 leads here. otherParameters[2] is used whenever it is
                         // present, regardless of sheetNo.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    } 
                    return AlipayRefundQueryHandler.Query(tradeNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.ALipayIII + "")
               {
                    // ALipayIII is selectable only by configuration or "DT_". This call gets both
                    // the sheet number and the trade number, while the refund-query method calls
                    // the one-argument form.
                    return CardPointAlipayOrWxQuery(sheetNo,tradeNo);
               }
               else if (tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 1);
                    }
                    // The LeShua checks at the top already returned whenever otherParameters has
                    // three elements. The stripped trade number is therefore what reaches LeShua
                    // from this branch, for example for a prefix-43 number.
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(tradeNo, sheetNo, 1);
               }
               else if (tradeType == (int)PayPlatform.wechatpay_FKPassage + "")
               {
                    // The FK passage channel is queried by sheetNo only; the trade number only
                    // served to choose the channel.
                    return TigerWechatQueryByOUTRADENO(sheetNo);
               }
               // No branch matched. A new W82QueryResult with its default fields is returned,
               // unlike the explicit State -1 results at the top.
               return new W82QueryResult();
          }

          /// <summary>
          /// 统统意义上的退款
          /// </summary>
          /// <param name="trandNo"></param>
          /// <param name="sheetNo"></param>
          /// <param name="amount"></param>
          /// <param name="otherParameters"></param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual W82RefundResult TigerPayRefundOrder(string trandNo, string sheetNo,
                                                           decimal amount, string[] otherParameters)
          {
               // The refund path repeats TigerPayQueryOrder's channel resolution step for step, so
               // a change to the prefix table or the "DT_" rule has to be made in all three
               // methods to keep them consistent.
               W82RefundResult w82QueryRet = new W82RefundResult();
               string tradeType = GlobalHelper._Global["ZhiFuPT:PayPlatform"].ToString();
               // Same guard as the order query: State -1 with an explanatory Desc, and no channel
               // is contacted.
               if (tradeType == "Unknown")
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "中间件未开启支付宝功能";
                    return w82QueryRet;
               }
               // sheetNo and amount are not validated here; a zero or negative amount is passed on
               // to the chosen channel as it is.
               if (string.IsNullOrEmpty(trandNo))
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "请求参数non-null验证不通过";
                    return w82QueryRet;
               }
               // As in the order query, a "DT_" number takes its second segment as the channel's
               // integer text and is not stripped.
               if (trandNo.StartsWith("DT_"))
               {
                    //根据前缀去查询对应支付宝或者微信的数据
                    String[] split = trandNo.Split('_');
                    tradeType = split[1];
               }
               else
               {
                    if (trandNo.IndexOf("_") >= 0)
                    {
                         trandNo = trandNo.Substring(trandNo.LastIndexOf("_") + 1);
                    }
                    // Throws ArgumentOutOfRangeException when the segment after the last
                    // underscore has fewer than two characters.
                    string tradeHeader = trandNo.Substring(0, 2);
                    switch (tradeHeader)
                    {
                         case "13":
                              tradeType = ((int)PayPlatform.Alipay + "");
                              break;
                         case "18":
                              tradeType = (int)PayPlatform.WechatpayII + "";
                              break;
                         case "23":
                              tradeType = (int)PayPlatform.WechatpayIV + "";
                              break;
                         case "28":
                              tradeType = (int)PayPlatform.Wechatpay + "";
                              break;
                         case "43":
                              tradeType = (int)PayPlatform.LeShua + "";
                              break;
                         case "48":
                              tradeType = (int)PayPlatform.ALipayIV + "";
                              break;
                         case "51":
                              tradeType = (int)PayPlatform.Yunduojifen + "";
                              break;
                         case "56":
                              tradeType = (int)PayPlatform.UnionPayIV + "";
                              break;
                         case "58":
                              tradeType = (int)PayPlatform.Wechatpay_vsPassage + "";
                              break;
                         case "66":
                              tradeType = (int)PayPlatform.WechatpayIII + "";
                              break;
                         case "68":
                              tradeType = (int)PayPlatform.UnionPay_Wechatpay + "";
                              break;
                         case "76":
                              tradeType = (int)PayPlatform.QFPay + "";
                              break;
                         case "78":
                              tradeType = (int)PayPlatform.Wechatpay_QFPay + "";
                              break;
                         case "88":
                              tradeType = (int)PayPlatform.RBPay + "";
                              break;
                         case "98":
                              tradeType = (int)PayPlatform.UnionPay_ALipay + "";
                              break;
                         case "99":
                              tradeType = (int)PayPlatform.ZSZPay + "";
                              break;
                         case "11":
                              tradeType = (int)PayPlatform.UnionPay + "";
                              break;
                    }
               }

               // LeShua refunds send only otherParameters[2] and the amount; sheetNo is not passed
               // to LeShua at all.
               if (otherParameters != null && otherParameters.Length >= 3 && tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.RefundOrder(otherParameters[2], amount);
               }
               // Same whole-number check as in the order query: a tradeNo equal to LeShua's
               // integer text routes to LeShua whatever channel was chosen.
               if (trandNo == ((int)PayPlatform.LeShua + "") && otherParameters != null && otherParameters.Length >= 3)
               {
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.RefundOrder(otherParameters[2], amount);
               }
               // Yunduojifen refunds pass the order key, the stripped trade number and the
               // labelled sheet number. The order key is otherParameters[2] only when it differs
               // from sheetNo.
               if (tradeType == (int)PayPlatform.Yunduojifen + "")
               {
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         return RedundantOrderServices.Instance.Refund(otherParameters[2].ToString(), trandNo,
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }

                    return RedundantOrderServices.Instance.Refund(sheetNo.ToString(), trandNo,
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_vsPassage + "")
               {
                    //微信服务器承载
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         // Same three-argument refund and the same rule as Yunduojifen for the
                         // server-hosted WeChat channel.
                         return RedundantOrderServices.Instance.Refund(otherParameters[2].ToString(), trandNo,
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
                    }

                    return RedundantOrderServices.Instance.Refund(sheetNo.ToString(), trandNo,
                                                              ((String.Format("退款单号【{0}】", sheetNo))));
               }
               else if (tradeType == (int)PayPlatform.Alipay + "")
               {
                    //支付宝
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Unlike the Alipay order query, an Alipay refund uses otherParameters[2]
                         // whenever it exists, and the description is the labelled refund number
                         // rather than sheetNo passed straight through String.Format.
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))),amount);
               }
               else if (tradeType == (int)PayPlatform.Wechatpay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // WeChat, QFPay, YeSoft, RBPay, ZSZPay and QFPay-WeChat refunds share
                         // this shape: the number is otherParameters[2] if present, else the trade
                         // number, followed by the platform integer, the label and the amount.
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.QFPay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.YeSoft + "")
               {
                    //业盛
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.RBPay + "")
               {
                    //融宝
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.ZSZPay + "")
               {
                    //掌上中付
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
                    }
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.ALipayII + "")
               {
                    // LKLOffical refunds are keyed by sheetNo with an empty second argument.
                    // tradeNo and otherParameters are not used, and the application identity
                    // follows the same fallback as in the order query.
                    return LKLOfficalRefund.Refund(sheetNo, "",amount, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.WechatpayII + "")
               {
                    return LKLOfficalRefund.Refund(sheetNo, "",amount, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.UnionPayOld + "")
               {
                    // UnionPayOld appears only in the refund and refund-query methods and is
                    // reachable through configuration or "DT_"; prefix 11 maps to UnionPay
                    // instead.
                    return LKLOfficalRefund.Refund(sheetNo, "",amount, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_QFPay + "")
               {
                    //乾符微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Refund(otherParameters[2],
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))),amount);
                    } 
                    return AlipayRefundQueryHandler.Refund(trandNo,
                                                               Convert.ToInt32(tradeType),
                                                              ((String.Format("退款单号【{0}】", sheetNo))), amount);
               }
               else if (tradeType == (int)PayPlatform.ALipayIII + "")
               {
                    // ALipayIII refunds go by sheetNo and amount only.
                    return CardPointAlipayOrWxRefund(sheetNo, amount);
               } 
               else if (tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.RefundOrder(otherParameters[2], amount);
                    }
                    // Reached with the stripped trade number, because a three-element
                    // otherParameters was already handled by the LeShua checks at the top.
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.RefundOrder(trandNo, amount);
               }
               else if (tradeType ==(int)PayPlatform.UnionPay + "")
               {
                    // UnionPay, selected by prefix 11, makes the same LKLOffical refund call as
                    // UnionPayOld.
                    return LKLOfficalRefund.Refund(sheetNo,"",amount,GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.wechatpay_FKPassage + "")
               {
                    // The FK passage refund is keyed by sheetNo and carries the amount.
                    return TigerWechatRefundByOUTRADENO(sheetNo, amount);
               }
               // Unmatched channels, including the prefixes whose members have no branch here, get
               // an empty W82RefundResult rather than an error state.
               return new W82RefundResult();
          }

          /// <summary>
          /// 统统意义上的退款查询
          /// </summary>
          /// <param name="trandNo"></param>
          /// <param name="sheetNo"></param>
          /// <param name="otherParameters"></param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual W82QueryResult TigerPayQueryRefundOrder(string trandNo, string sheetNo, string[] otherParameters)
          {
               // Channel resolution is again the same as in TigerPayQueryOrder. What differs below
               // is LeShua mode 2, the argument order for RedundantOrderServices and the +50
               // offset passed to AlipayRefundQueryHandler.
               string tradeType = GlobalHelper._Global["ZhiFuPT:PayPlatform"].ToString();
               W82QueryResult w82QueryRet = new W82QueryResult();
               if (tradeType == "Unknown")
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "中间件未开启支付宝功能";
                    return w82QueryRet;
               }
               if (string.IsNullOrEmpty(trandNo))
               {
                    w82QueryRet.State = -1;
                    w82QueryRet.Desc = "请求参数non-null验证不通过";
                    return w82QueryRet;
               }
               if (trandNo.StartsWith("DT_"))
               {
                    //根据前缀去查询对应支付宝或者微信的数据
                    String[] split = trandNo.Split('_');
                    tradeType = split[1];
               }
               else
               {
                    if (trandNo.IndexOf("_") >= 0)
                    {
                         trandNo = trandNo.Substring(trandNo.LastIndexOf("_") + 1);
                    }
                    // Throws ArgumentOutOfRangeException for a remaining segment shorter than two
                    // characters, just like the other two methods.
                    string tradeHeader = trandNo.Substring(0, 2);
                    switch (tradeHeader)
                    {
                         case "13":
                              tradeType = ((int)PayPlatform.Alipay + "");
                              break;
                         case "18":
                              tradeType = (int)PayPlatform.WechatpayII + "";
                              break;
                         case "23":
                              tradeType = (int)PayPlatform.WechatpayIV + "";
                              break;
                         case "28":
                              tradeType = (int)PayPlatform.Wechatpay + "";
                              break;
                         case "43":
                              tradeType = (int)PayPlatform.LeShua + "";
                              break;
                         case "48":
                              tradeType = (int)PayPlatform.ALipayIV + "";
                              break;
                         case "51":
                              tradeType = (int)PayPlatform.Yunduojifen + "";
                              break;
                         case "56":
                              tradeType = (int)PayPlatform.UnionPayIV + "";
                              break;
                         case "58":
                              tradeType = (int)PayPlatform.Wechatpay_vsPassage + "";
                              break;
                         case "66":
                              tradeType = (int)PayPlatform.WechatpayIII + "";
                              break;
                         case "68":
                              tradeType = (int)PayPlatform.UnionPay_Wechatpay + "";
                              break;
                         case "76":
                              tradeType = (int)PayPlatform.QFPay + "";
                              break;
                         case "78":
                              tradeType = (int)PayPlatform.Wechatpay_QFPay + "";
                              break;
                         case "88":
                              tradeType = (int)PayPlatform.RBPay + "";
                              break;
                         case "98":
                              tradeType = (int)PayPlatform.UnionPay_ALipay + "";
                              break;
                         case "99":
                              tradeType = (int)PayPlatform.ZSZPay + "";
                              break;
                         case "11":
                              tradeType = (int)PayPlatform.UnionPay + "";
                              break;
                    }
               }

               // Mode 2 rather than 1 is what sets this LeShua call apart from the order query
               // with the same arguments.
               if (otherParameters != null && otherParameters.Length >= 3 && tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 2);
               }
               if (trandNo == ((int)PayPlatform.LeShua + "") && otherParameters != null && otherParameters.Length >= 3)
               {
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 2);
               }
               // Here the first argument is otherParameters[2] or the trade number, and sheetNo
               // moves to the second slot. The order query does it the other way: sheetNo or the
               // extra value first, then the trade number.
               if (tradeType == (int)PayPlatform.Yunduojifen + "")
               {
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         return RedundantOrderServices.Instance.Query(otherParameters[2].ToString(), sheetNo);
                    }
                    // Without a distinct third parameter the trade number goes first. The
                    // condition still compares otherParameters[2] with sheetNo, not with the trade
                    // number.
                    return RedundantOrderServices.Instance.Query(trandNo, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_vsPassage + "")
               {
                    //微信服务器承载
                    if (otherParameters != null && otherParameters.Length >= 3 && sheetNo != otherParameters[2])
                    {
                         return RedundantOrderServices.Instance.Query(otherParameters[2].ToString(), sheetNo);
                    }
                    return RedundantOrderServices.Instance.Query(trandNo, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.Alipay + "")
               {
                    //支付宝
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // The platform integer is increased by 50 before the call, so for the
                         // same channel the handler receives a different code than
                         // TigerPayQueryOrder sends. A tradeType of "7" would arrive as 57.
                         // sheetNo is passed as it is, neither labelled nor formatted.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.Wechatpay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         // Same +50 offset for WeChat, with otherParameters[2] used whenever
                         // present.
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.QFPay + "")
               {
                    //微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.YeSoft + "")
               {
                    //业盛
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.RBPay + "")
               {
                    //融宝
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.ZSZPay + "")
               {
                    //掌上中付
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    }
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.ALipayII + "")
               {
                    // LKLOffical refund queries take sheetNo and the application identity only;
                    // there is no platform code and no trade number.
                    return LKLOfficalRefundQuery.Query(sheetNo, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.WechatpayII + "")
               {
                    return LKLOfficalRefundQuery.Query(sheetNo, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.UnionPayOld + "")
               {
                    return LKLOfficalRefundQuery.Query(sheetNo, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.Wechatpay_QFPay + "")
               {
                    //乾符微信
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return AlipayRefundQueryHandler.Query(otherParameters[2],
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
                    } 
                    return AlipayRefundQueryHandler.Query(trandNo,
                                                               Convert.ToInt32(tradeType) + 50, sheetNo);
               }
               else if (tradeType == (int)PayPlatform.ALipayIII + "")
               {
                    // One-argument form of CardPointAlipayOrWxQuery, looked up by sheetNo alone.
                    return CardPointAlipayOrWxQuery(sheetNo);
               } 
               else if (tradeType == (int)PayPlatform.LeShua + "")
               {
                    //乐刷
                    if (otherParameters != null && otherParameters.Length >= 3)
                    {
                         return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(otherParameters[2], sheetNo, 2);
                    }
                    // Reached with the stripped trade number, since the top checks handled the
                    // three-parameter case with mode 2.
                    return Tiger.MiddleWare.Service.BLL.LeShua.SubmitOrderAndPayHelper.Query(trandNo, sheetNo, 2);
               }
               else if (tradeType == (int)PayPlatform.UnionPay + "")
               {
                    // UnionPay uses the same LKLOffical refund query as ALipayII, WechatpayII and
                    // UnionPayOld.
                    return LKLOfficalRefundQuery.Query(sheetNo, GlobalHelper.AccessApplicationId, GlobalHelper.CanViewAccessApplication ? GlobalHelper.AccessApplicationName : GlobalHelper._Global["WXPay:appid"].ToString());
               }
               else if (tradeType == (int)PayPlatform.wechatpay_FKPassage + "")
               {
                    // The FK passage refund query is keyed by sheetNo only.
                    return TigerWechatQueryRefundByOUTRADENO(sheetNo);
               }
               // Unmatched channels return an empty W82QueryResult, in the same way as the order
               // query.
               return new W82QueryResult();
          }
          #endregion

          /// <summary>
          /// 会员服务通知接口
          /// </summary>
          /// <param name="sendType">会员方的发送类型Enum.NoticeType</param>
          /// <param name="branchNo">服务器编号</param>
          /// <param name="vipNo">会员号</param>
          /// <param name="flowNo">商户单号</param>
          /// <param name="amount">交易金额</param>
          /// <param name="time">时间</param>
          /// <param name="other1">参数1</param>
          /// <param name="other2">参数2</param>
          /// <param name="other3">参数3</param>
          /// <param name="otherParameters">其他参数</param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual Tiger.MiddleWare.Models.W82RetMsg SendVipNotice1(string sendType, string branchNo, string vipNo, string flowNo, decimal amount, decimal integral, string time,
                                             string other1, string other2, string other3, string otherParameters)
          {
               // The three loose values and otherParameters are packed into a four-element array.
               // SendVipNotice therefore always takes its exactly-four branch and forwards them in
               // this order.
               Tiger.MiddleWare.Models.W82RetMsg w82RetMsg = SendVipNotice(sendType, branchNo, vipNo, flowNo,
                                                                   amount, integral , time,
                                                                   new string[] { other1, other2, other3, otherParameters }); return w82RetMsg;
          }


          /// <summary>
          /// 会员服务通知接口
          /// </summary>
          /// <param name="sendType">会员方的发送类型Enum.NoticeType</param> 
          /// <param name="vipNo">会员号</param>
          /// <param name="flowNo">商户单号</param>
          /// <param name="amount">交易金额</param>
          /// <param name="time">时间</param>
          /// <param name="parameters">其他参数</param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual W82RetMsg SendVipNotice(string sendType, string branchNo, string vipNo, string flowNo, decimal amount, decimal integral, string time,
                                             string[] parameters)
          {
               // Every exit below replaces this placeholder with either a success or a failure
               // object.
               Tiger.MiddleWare.Models.W82RetMsg w82RetMsg = new W82RetMsg();
               try
               {
                    #region 取得参数值
                    // A request header with a non-zero TerminalID overrides the supplied branchNo
                    // with that terminal number as text. In that case the caller's branchNo never
                    // reaches the log or the handler.
                    if (CurrentReqHead != null && CurrentReqHead.TerminalID != 0)
                    {
                         //手机端请求的  取当前请求的用户编号转为字符
                         branchNo = CurrentReqHead.TerminalID + "";
                    }
                    // A null parameters array skips both the log entry and AddVipNotice, yet the
                    // method still reports success below.
                    if (parameters != null)
                    {
                         // Exactly four extras are logged and forwarded in order, and an empty
                         // string is passed as the last AddVipNotice argument.
                         if (parameters.Length == 4)
                         {
                              WriteLogCenter.WriteLog(GlobalHelper._Global,
                              Utility.LogEnumDefine.LogType.MidWareLog, string.Format("发出会员整合接口请求：{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                              sendType, branchNo, vipNo, flowNo, amount, integral, time,
                              parameters[0], parameters[1], parameters[2], parameters[3]));
                              //不带交易明细
                              Tiger.MiddleWare.Service.BLL.VipNoticeHandler.GetInstance().AddVipNotice(sendType, branchNo, vipNo, flowNo, amount, integral, time,
                                                                        parameters[0], parameters[1], parameters[2],
                                                                        parameters[3],string.Empty);


                         }
                         else
                         {
                              // Any other length, including arrays longer than four, drops every
                              // extra value and sends four empty strings instead.
                              WriteLogCenter.WriteLog(GlobalHelper._Global,
                              Utility.LogEnumDefine.LogType.MidWareLog, string.Format("发出会员整合接口请求：{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}",
                              sendType, branchNo, vipNo, flowNo, amount, integral, time,
                              "", "", "", ""));
                              //不带交易明细
                              Tiger.MiddleWare.Service.BLL.VipNoticeHandler.GetInstance().AddVipNotice(sendType, branchNo, vipNo, flowNo, amount, integral, time,
                                                                        "", "", "", "",String.Empty);
                         }

                    }
                    #endregion

                    // Success means only that the calls above did not throw; nothing returned by
                    // AddVipNotice is checked.
                    w82RetMsg = new W82RetMsg();
                    w82RetMsg.State = true;
                    w82RetMsg.Msg = "成功";

               }
               catch (Exception e)
               {
                    // Any exception from the logging or from AddVipNotice is logged in full and
                    // turned into State false with a fixed message instead of propagating.
                    WriteLogCenter.WriteLog(GlobalHelper._Global,
                              Utility.LogEnumDefine.LogType.MidWareLog, e.ToString());
                    w82RetMsg = new W82RetMsg { State = false, Msg = "失败" };
               }
               return w82RetMsg;
          }

          /// <summary>
          /// 云支付的部分扣款
          /// </summary>
          /// <param name="sheetNo">总的单号</param>
          /// <param name="subject">先关描述</param>
          /// <param name="amount">开卡处理总金额</param>
          /// <param name="branchNo">门店号</param>
          /// <param name="terminalID">操作员</param>
          /// <param name="payTime">付款时间</param>
          /// <param name="otherParameters">其他参数</param>
          /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual W82PartialOrderResult YunPaySubmitPartialOrdery(string sheetNo, string subject,
               decimal amount, string branchNo, string terminalID,
               string payTime, string[] otherParameters)
          {
               // remark is filled by the sheet-number check and is also returned as Desc on the
               // exception path below, so a check that passed without writing it leaves that Desc
               // empty.
               string remark = "";
               W82PartialOrderResult paRetValue = new W82PartialOrderResult();
               string desc = "";

               //检查传入参数的有效性      
               if (!CheckAlipayWechatSheetNo(true,sheetNo, ref sheetNo, ref  remark))
               {
                    // The sheet-number check can rewrite sheetNo through its ref argument, and the
                    // rewritten value is what gets submitted. On failure, its remark becomes the
                    // Desc with State 99.
                    paRetValue.State = 99;
                    paRetValue.Desc = remark;
                    return paRetValue;
               }
               // terminalID is dereferenced here, outside the try block, so a null terminalID
               // throws to the caller. A failed registration check returns State 0, unlike the 99
               // used by the other rejections.
               if (!BLL.CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString(), ref desc))
               {
                    paRetValue.State = 0;
                    paRetValue.Desc = desc;
                    return paRetValue;
               }
               // The rights check takes no arguments and runs after registration, so when both
               // fail the registration message is the one reported.
               if (!CheckRegister.UserRights.HasRights())
               {
                    paRetValue.State = 99;
                    paRetValue.Desc = "无权限开卡处理或者积分代码";
                    return paRetValue;
               }
               try
               {
                    // Only the submission itself is inside the try block, and its result is
                    // returned unchanged.
                    return Tiger.MiddleWare.Service.BLL.RedundantOrderServices.Instance.PartialOrderPayOrder(
                              sheetNo, subject,
                         amount, branchNo, terminalID.ToString(),
                         payTime);
               }
               catch (System.Exception ex)
               {
                    // The builder is filled only when an inner exception exists, and then it holds
                    // the outer exception's stack trace; otherwise the log line uses ex.Message.
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                    if (ex.InnerException != null)
                    {
                         stringBuilder.Append(ex.StackTrace);
                    }
                    // The log line puts remark, which may be empty, before the error text,
                    // separated by a vertical bar.
                    WriteLogCenter.WriteLog(GlobalHelper._Global, LogEnumDefine.LogType.MidwareBussinessLog,
                                            remark + "|" + (ex.InnerException != null ? stringBuilder.ToString() : ex.Message));
                    // Submission failures return State 99 with remark as Desc, so the exception
                    // details appear only in the log.
                    paRetValue.State = 99;
                    paRetValue.Desc = remark;
                    return paRetValue;
               }
          }

     }
}
