/*
 * Exposes Alipay refund and refund-query calls, WeChat order, partial refund, query, close and
 * refund calls, and an OK payment order call as overridable entry points of MiddleWareBase. Every
 * path first reaches a GlobalHelper.MustUpGrade check. While that flag is set, the call is refused
 * with State 99 and a text chosen per method from TigerNumberMiddleWare.Current, and no helper is
 * called. Otherwise the WeChat order and partial-refund paths pass the order number, and for
 * orders also the user barcode, through CheckAlipayWechatSheetNo, which can rewrite them and fails
 * the call with State 0 and its message. Accepted calls go to the Alipay, Wechat or OkPaySDK
 * SubmitOrderAndPayHelper classes, and their results are returned unchanged.
 */
using System.Management;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.XPath;
using Newtonsoft.Json;
using Tiger.Alipay.Trade;
using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL;
using Tiger.Utility;
using TigerData.Client.Model;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Microsoft.SqlServer.Server;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 商家支付宝当面付网关
    /// </summary>
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        #region 支付宝执行方法

        #region 退款接口

        /// <summary>
        /// //实现操作支付宝当面付退款
        /// </summary>
        /// <param name="trandNo">交易号（出款机后台交易序列)</param>
        /// <param name="sheetNo">支付宝交易号</param>
        /// <param name="amount">交易金额，对应Api接口订单金额</param>
        /// <returns>返回退款结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult Alipay2RefundOrder(string trandNo, string sheetNo, decimal amount)
        {
            // When no upgrade is required, the trade number, sheet number and amount go straight
            // to the Alipay helper with no number check in this layer. Otherwise a State 99 result
            // carrying the Alipay refund text is built and returned in their place.
            if (!GlobalHelper.MustUpGrade) return BLL.Alipay.SubmitOrderAndPayHelper.ReFundOrder(trandNo, sheetNo, amount);
            W82RefundResult W82RefundResult = new W82RefundResult();
            W82RefundResult.State = 99;
            W82RefundResult.Desc = TigerNumberMiddleWare.Current.AlipayW82Refund;
            return W82RefundResult;
        }

        /// <summary>
        /// //实现操作支付宝当面付退款(出款机扫收取退货入款商品单)
        /// </summary>
        /// <param name="alypayTradeNo">原支付订单支付宝交易号</param>
        /// <param name="tigerPaySheetNo">原支付订单老虎机交易号</param>
        /// <param name="tigerRefundSheetNo">本次退货的老虎机交易号</param>
        /// <param name="amount">退款金额</param>
        /// <returns>返回退款结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult Alipay2RefundOrder2(string alypayTradeNo, string tigerPaySheetNo, string tigerRefundSheetNo,
            decimal amount)
        {
            // Same gate as Alipay2RefundOrder, but this calls the four-argument ReFundOrder
            // overload, which also receives tigerRefundSheetNo alongside the original Alipay and
            // Tiger numbers.
            if (!GlobalHelper.MustUpGrade) return BLL.Alipay.SubmitOrderAndPayHelper.ReFundOrder(alypayTradeNo, tigerPaySheetNo, tigerRefundSheetNo, amount);
            W82RefundResult W82RefundResult = new W82RefundResult();
            W82RefundResult.State = 99;
            W82RefundResult.Desc = TigerNumberMiddleWare.Current.AlipayW82Refund;
            return W82RefundResult;
        }

        #endregion

        #region 查询接口

        /// <summary>
        /// 查询支付宝退款订单
        /// </summary>
        /// <param name="alypayTradeNo">原支付订单支付宝交易号</param>
        /// <param name="tigerPaySheetNo">原支付订单老虎机交易号</param>
        /// <param name="tigerRefundSheetNo">本次退款的老虎机交易号</param>
        /// <returns>退款操作返回成功返回交易号，失败返回空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82QueryResult Alipay2QueryRefundOrder(string alypayTradeNo, string tigerPaySheetNo,
            string tigerRefundSheetNo)
        {
            // Queries share the upgrade gate but use the AlipayW82QueryRefund text, not the refund
            // text, when refused.
            if (!GlobalHelper.MustUpGrade)
                return BLL.Alipay.SubmitOrderAndPayHelper.QueryReFundOrder(alypayTradeNo, tigerPaySheetNo, tigerRefundSheetNo);
            W82QueryResult W82QueryResult = new W82QueryResult();
            W82QueryResult.State = 99;
            W82QueryResult.Desc = TigerNumberMiddleWare.Current.AlipayW82QueryRefund;
            return W82QueryResult;
        }

        #endregion

        #endregion
        #region 微信支付当面付下单请求
        /// <summary>
        /// 老虎出款机微信当面付下单请求
        /// </summary>
        /// <param name="sheetNo">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="amount">交易金额</param>
        /// <param name="userBarcode">条形码</param>
        /// <returns>返回下单结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult Wechat1SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID)
        {
            // The result is created up front so the upgrade branch can fill it; the later failure
            // branches replace it with fresh objects.
            W82OrderResult W82OrderResult = new W82OrderResult();
            if (GlobalHelper.MustUpGrade)
            {
                W82OrderResult.State = 99;
                W82OrderResult.Desc = TigerNumberMiddleWare.Current.Wechat1SubmitOrderAndPay;
                return W82OrderResult;
            }
            string msg = "";
            // The first argument selects the order-number check (true), as opposed to the barcode
            // check below (false). sheetNo is passed both by value and by ref, so the check reads
            // the caller's value and may overwrite the local copy that is later sent to the
            // helper.
            if (CheckAlipayWechatSheetNo(true, sheetNo, ref sheetNo, ref msg) == false)
            {
                W82OrderResult = new W82OrderResult();
                // State 0 marks a rejected input, distinct from the State 99 used for the upgrade
                // refusal; Desc carries whatever message the check wrote into msg.
                W82OrderResult.State = 0;
                W82OrderResult.Desc = msg;
                return W82OrderResult;
            }
            // msg is reused from the first check. It only reaches the result when this check
            // returns false, and the barcode is checked only after the order number has passed.
            if (CheckAlipayWechatSheetNo(false, userBarcode, ref userBarcode, ref msg) == false)
            {
                W82OrderResult = new W82OrderResult();
                W82OrderResult.State = 0;
                W82OrderResult.Desc = msg;
                return W82OrderResult;
            }

            // Item info is null here, and the helper is called with the trailing flag set to
            // false; the possibly rewritten sheetNo and userBarcode are what the helper receives.
            return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, null, false);
        }

        #endregion

        #region 微信当面付2.0(带附加数据)

        /// <summary>
        /// 老虎出款机微信当面付下单请求(带附加信息)
        /// </summary>
        /// <param name="sheetNo">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="amount">交易金额</param>
        /// <param name="userBarcode">条形码</param>
        /// <returns>返回下单结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult Wechat2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] itemInfo)
        {
            // Delegates to Wechat3SubmitOrderAndPay with null as item info. This overload
            // therefore gets the same upgrade gate and both number checks, and it ends in the same
            // helper call as Wechat1SubmitOrderAndPay.
            return Wechat3SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, null);
        }

        #endregion

        #region 德国OK游戏机微信当面付下单请求

        /// <summary>
        /// 老虎德国OK游戏机微信当面付下单请求
        /// </summary>
        /// <param name="sheetNo">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="amount">交易金额</param>
        /// <param name="userBarcode">条形码</param>
        /// <returns>返回下单结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult Wechat3SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string itemInfo)
        {
            W82OrderResult W82OrderResult = new W82OrderResult();
            // The refusal text here is the Wechat3SubmitOrderAndPay entry, so requests arriving
            // through Wechat2SubmitOrderAndPay report this text as well.
            if (GlobalHelper.MustUpGrade)
            {
                W82OrderResult.State = 99;
                W82OrderResult.Desc = TigerNumberMiddleWare.Current.Wechat3SubmitOrderAndPay;
                return W82OrderResult;
            }
            string msg = "";

            // Same order-number check as Wechat1SubmitOrderAndPay; a failure returns State 0
            // before the barcode is examined.
            if (CheckAlipayWechatSheetNo(true, sheetNo, ref sheetNo, ref msg) == false)
            {
                W82OrderResult = new W82OrderResult();
                W82OrderResult.State = 0;
                W82OrderResult.Desc = msg;
                return W82OrderResult;
            }

            // The barcode check runs second, and a failure in it also stops the call before the
            // helper is reached.
            if (CheckAlipayWechatSheetNo(false, userBarcode, ref userBarcode, ref msg) == false)
            {
                W82OrderResult = new W82OrderResult();
                W82OrderResult.State = 0;
                W82OrderResult.Desc = msg;
                return W82OrderResult;
            }

            // itemInfo is forwarded as given, including null, which is what it is when the call
            // comes through Wechat2SubmitOrderAndPay.
            return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, itemInfo, false);
        }


        #endregion

        #region 微信操作部分退款

        /// <summary>
        /// 老虎出款机微信当面付部分退款
        /// </summary>
        /// <param name="sheetNO">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="sheetAmt">交易金额</param>
        /// <param name="branchNo">门店编号</param>
        /// <param name="terminalID">设备编号</param>
        /// <param name="otherParameters">其它参数</param>
        /// <returns>返回部分退款结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82PartialOrderResult Wechat1SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo,
            string terminalID, string[] otherParameters)
        {
            // Forwards to Wechat2SubmitPartialOrdery with null item info, so the upgrade gate and
            // the order-number check there apply to this entry too.
            return Wechat2SubmitPartialOrdery(sheetNO, subject, sheetAmt, branchNo, terminalID, null);
        }

        /// <summary>
        /// 老虎出款机微信当面付部分退款
        /// </summary>
        /// <param name="sheetNO">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="sheetAmt">交易金额</param>
        /// <param name="branchNo">门店编号</param>
        /// <param name="terminalID">设备编号</param>
        /// <param name="itemInfo">商品明细列表</param>
        /// <returns>返回部分退款结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82PartialOrderResult Wechat2SubmitPartialOrdery(string sheetNO, string subject, decimal sheetAmt, string branchNo,
            string terminalID, string itemInfo)
        {
            W82PartialOrderResult W82PartialOrderResult = new W82PartialOrderResult();
            // A refused partial refund reports State 99 with the Wechat2SubmitPartialOrdery text,
            // whichever of the two overloads was called.
            if (GlobalHelper.MustUpGrade)
            {
                W82PartialOrderResult.State = 99;
                W82PartialOrderResult.Desc = TigerNumberMiddleWare.Current.Wechat2SubmitPartialOrdery;
                return W82PartialOrderResult;
            }
            string msg = "";
            // Only the order number is checked for partial refunds, because no barcode is
            // involved. The possibly rewritten sheetNO is what reaches the helper.
            if (CheckAlipayWechatSheetNo(true, sheetNO, ref sheetNO, ref msg) == false)
            {
                W82PartialOrderResult = new W82PartialOrderResult();
                W82PartialOrderResult.State = 0;
                W82PartialOrderResult.Desc = msg;
                return W82PartialOrderResult;
            }

            // sheetAmt and itemInfo pass through untouched; any rule on the refunded amount is
            // left to the helper.
            return BLL.Wechat.SubmitOrderAndPayHelper.Wechat1SubmitPartialOrdery(sheetNO, subject, sheetAmt, branchNo, terminalID, itemInfo);
        }

        #endregion

        #region 微信当面付订单查询接口（根据支付宝返回的交易号进行查询订单）

        /// <summary>
        /// 微信当面付查询老虎出款机订单号查询状态
        /// </summary>
        /// <param name="sheetNo">老虎出款机流水号</param>
        /// <param name="trandNo">老虎出款机交易编号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82QueryResult Wechat1QueryOrder(string trandNo, string sheetNo)
        {
            // Queries run no number check in this layer; both numbers reach the helper as given,
            // with the trailing flag false.
            if (!GlobalHelper.MustUpGrade) return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryOrder(trandNo, sheetNo, false);
            W82QueryResult W82QueryResult = new W82QueryResult();
            W82QueryResult.State = 99;
            W82QueryResult.Desc = TigerNumberMiddleWare.Current.Wechat1QueryOrder;
            return W82QueryResult;
        }

        #endregion

        #region 微信当面付订单关闭（已扫码的订单暂时无法关闭）

        /// <summary>
        /// 关闭微信当面付订单
        /// </summary>
        /// <param name="sheetNo">老虎出款机流水号</param>
        /// <param name="trandNo">老虎出款机交易编号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82CancelResult Wechat1CancelOrder(string trandNo, string sheetNo)
        {
            // Closing follows the same pattern as the query: an upgrade gate, then a direct
            // hand-off with the trailing flag false, with no number check.
            if (!GlobalHelper.MustUpGrade) return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1CancelOrder(trandNo, sheetNo, false);
            W82CancelResult W82CancelResult = new W82CancelResult();
            W82CancelResult.State = 99;
            W82CancelResult.Desc = TigerNumberMiddleWare.Current.Wechat1CancelOrder;
            return W82CancelResult;
        }

        #endregion

        #region 微信当面付订单退款

        /// <summary>
        /// 微信当面付订单退款操作操作
        /// </summary>
        /// <param name="trandNo">老虎交易号</param>
        /// <param name="sheetNo">老虎交订单号</param>
        /// <param name="amount">退款金额</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult Wechat1RefundOrder(string trandNo, string sheetNo, decimal amount)
        {
            // The same amount is passed as both the order amount and the refund amount, matching
            // the two separate values Wechat1RefundOrder2 takes. For example, amount 12.50 reaches
            // the helper as 12.50 and 12.50.
            if (!GlobalHelper.MustUpGrade) return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1RefundOrder(trandNo, sheetNo, amount, amount, false);
            W82RefundResult W82RefundResult = new W82RefundResult();
            W82RefundResult.State = 99;
            W82RefundResult.Desc = TigerNumberMiddleWare.Current.Wechat1RefundOrder;
            return W82RefundResult;
        }

        /// <summary>
        /// 老虎出款机微信当面付订单退款操作(出款机用)
        /// </summary>
        /// <param name="alypayTradeNo">原支付订单支付宝交易号</param>
        /// <param name="tigerPaySheetNo">原支付订单老虎机交易号</param>
        /// <param name="tigerRefundSheetNo">本次退款的老虎机交易号</param>
        /// <param name="sheetAmount">老虎交易的订单触发金额</param>
        /// <param name="refundAmount">退款金额</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult Wechat1RefundOrder2(string alypayTradeNo, string tigerPaySheetNo,
            string tigerRefundSheetNo, decimal sheetAmount, decimal refundAmount)
        {
            // Here the order and refund amounts are independent. For example, sheetAmount 30.00
            // with refundAmount 10.00 sends both values unchanged to the six-argument
            // Wechat1RefundOrder overload, together with both Tiger sheet numbers.
            if (!GlobalHelper.MustUpGrade) return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1RefundOrder(alypayTradeNo, tigerPaySheetNo, tigerRefundSheetNo, sheetAmount, refundAmount, false);
            W82RefundResult W82RefundResult = new W82RefundResult();
            W82RefundResult.State = 99;
            W82RefundResult.Desc = TigerNumberMiddleWare.Current.Wechat1RefundOrder;
            return W82RefundResult;
        }

        #endregion

        #region 查询微信当面付退款订单

        /// <summary>
        /// 查询微信退款订单
        /// </summary>
        /// <param name="wechatRefundTrandNo">微信退款订单交易号</param>
        /// <param name="wechatTrandNo">微信支付订单交易号</param>
        /// <param name="tigerPaySheetNO">原支付订单老虎机交易号</param>
        /// <param name="tigerRefundSheetNo">本次退款的老虎机交易号</param>
        /// <returns>退款操作返回成功返回交易号，失败返回空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82QueryResult Wechat1QueryRefundOrder(string wechatRefundTrandNo, string wechatTrandNo, string tigerPaySheetNO,
            string tigerRefundSheetNo)
        {
            // All four numbers, two WeChat and two Tiger, go to the helper unchecked; no
            // validation of them happens in this layer.
            if (!GlobalHelper.MustUpGrade) return Tiger.MiddleWare.Service.BLL.Wechat.SubmitOrderAndPayHelper.Wechat1QueryRefundOrder(wechatRefundTrandNo, wechatTrandNo, tigerPaySheetNO, tigerRefundSheetNo, false);
            W82QueryResult W82QueryResult = new W82QueryResult();
            W82QueryResult.State = 99;
            // The refusal uses the QueryRefundOrder text, not a WeChat-specific entry.
            W82QueryResult.Desc = TigerNumberMiddleWare.Current.QueryRefundOrder;
            return W82QueryResult;
        }

        #endregion

        #region 德国版公共方法

        /// <summary>
        /// 老虎德国版码上付
        /// </summary>
        /// <param name="sheetNo">商家订单号</param>
        /// <param name="subject">商品描述</param>
        /// <param name="amount">交易金额</param>
        /// <param name="userBarcode">条形码</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="terminalID">设备编号</param>
        /// <param name="otherParameters">其它参数(名,值)</param>
        /// <returns>返回下单结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult OKSubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string[] otherParameters)
        {
            W82OrderResult W82OrderResult = new W82OrderResult();
            // OK payments pass four gates in order: the upgrade flag, user rights, the stop-rights
            // flag, then ApplyUsersMiddleWare for this branch and terminal. The first three gates
            // reuse this object and the same text.
            if (GlobalHelper.MustUpGrade)
            {
                W82OrderResult.State = 99;
                W82OrderResult.Desc = TigerNumberMiddleWare.Current.OKSubmitOrderAndPay;
                return W82OrderResult;
            }
            // Missing user rights (not registered) are refused with the same State 99 and text as
            // the upgrade case, so callers cannot tell the two apart from the result.
            if (!CheckRegister.UserRights.HasRights())
            {
                W82OrderResult.State = 99;
                W82OrderResult.Desc = TigerNumberMiddleWare.Current.OKSubmitOrderAndPay;
                return W82OrderResult;
            }
            // Stopped rights block payment.
            if (GlobalHelper.StopRights)
            {
                W82OrderResult.State = 99;
                W82OrderResult.Desc = TigerNumberMiddleWare.Current.OKSubmitOrderAndPay;
                return W82OrderResult;
            }
            string msg = "";
            // ApplyUsersMiddleWare returns true to let the payment through and can write a reason
            // into msg. A null terminalID makes the ToString call throw NullReferenceException
            // before any result is returned.
            var result = CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString(), ref msg);
            if (result)
            {
                // No order-number or barcode check runs on this path; every value, including
                // otherParameters, goes to the OkPaySDK helper as given.
                return BLL.OkPaySDK.SubmitOrderAndPayHelper.SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, branchNo, terminalID, otherParameters);
            }

            W82OrderResult = new W82OrderResult();
            // A refused application still reports State 99, but unlike the earlier gates, Desc is
            // whatever ApplyUsersMiddleWare wrote into msg, not the fixed OKSubmitOrderAndPay
            // text.
            W82OrderResult.State = 99;
            W82OrderResult.Desc = msg;
            return W82OrderResult;
        }

        #endregion
    }

}
