/*
 * Exposes the UMPay and NaHuaSuan scan-to-pay operations of the middleware: submitting a payment,
 * querying, refunding, reversing or cancelling an order, and listing transaction details. Every
 * method follows the same sequence. It first passes three global gates (a required upgrade,
 * missing user rights, rights stopped by an administrator), then runs an address authorization
 * check in the two submit methods only, and then forwards the arguments unchanged to the matching
 * static helper, which is aliased as UMPayHandler or NaHuaSuanHandler. Gate failures return State
 * 99, while authorization failures and exceptions return State -1, each with a human-readable
 * Desc. None of the methods keeps state of its own; they read shared flags from GlobalHelper and
 * CheckRegister.
 */
using System;
using System.ServiceModel;
using Tiger.Alipay.Trade;
using Tiger.NewHandler;
using Tiger.MiddleWare.Service.BLL;
using UMPayHandler = Tiger.MiddleWare.Service.BLL.UMPay.NormalUMPayHelper;
using NaHuaSuanHandler = Tiger.MiddleWare.Service.BLL.NaHuaSuan.NaHuaSuanPayHelper;

namespace Tiger.MiddleWare.Service
{
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        #region Implement IMiddleWare Members U秒接口

        //易联付扫码支付(被扫)
        public virtual W82OrderResult UMPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            // Created up front so that any gate below can fill State and Desc and return it; on
            // success it is replaced by whatever the helper returns.
            W82OrderResult wfResult = new W82OrderResult();

            // The gates run in a fixed order and the first failure wins. For example, if both
            // MustUpGrade and StopRights are true, the caller sees only the upgrade message, with
            // State 99.
            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            // HasRights is evaluated on every call, before StopRights is checked.
            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            // ApplyUsersMiddleWare fills errMsg through the ref parameter. That text becomes Desc,
            // so an authorization refusal shows up as State -1 with the checker's own message
            // rather than one of the fixed State 99 texts.
            String errMsg = "";
            //验证管理端授权地址
            if (!Tiger.MiddleWare.Service.BLL.CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString().GetIpAddress(), ref errMsg))
            {
                // A fresh result object is used here, so the authorization failure carries only
                // State and Desc.
                wfResult = new W82OrderResult();
                wfResult.State = -1;
                wfResult.Desc = errMsg;
                return wfResult;
            }

            // The UMPay helper receives all nine arguments in the same order, including
            // attachAmount, which the NaHuaSuan submit does not take.
            try
            {
                wfResult = UMPayHandler.SubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            catch (Exception exp)
            {
                // Any exception from the helper is turned into State -1, and Desc holds the full
                // exp.ToString() text, including the exception type and stack trace. Callers
                // therefore always receive a result object instead of an exception.
                wfResult = new W82OrderResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            // Either the helper's result, unchanged, or the State -1 result built from the
            // exception.
            return wfResult;
        }

        //易联付订单查询
        public virtual W82QueryResult UMPayQueryOrder(string sheetNo)
        {
            // Query, refund, reverse and detail calls apply only the three global gates and skip
            // the address authorization that submitting requires.
            W82QueryResult wfResult = new W82QueryResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // The lookup is keyed only by sheetNo, so the caller must reuse the sheetNo it
                // passed to UMPaySubmitOrderAndPay.
                wfResult = UMPayHandler.QueryOrder(sheetNo);
            }
            catch (Exception exp)
            {
                wfResult = new W82QueryResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }

        //易联付订单退货接口
        public virtual W82RefundResult UMPayRefundOrder(string sheetNo, decimal orderAmount)
        {
            // Same gate sequence as the query, with the result typed as W82RefundResult.
            W82RefundResult wfResult = new W82RefundResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // orderAmount is passed through as given; no range or sign check happens at this
                // level.
                wfResult = UMPayHandler.RefundOrder(sheetNo, orderAmount);
            }
            catch (Exception exp)
            {
                wfResult = new W82RefundResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }

        //易联付撤销订单
        public virtual W82RefundResult UMPayReverseOrder(string sheetNo, decimal orderAmount)
        {
            // Differs from UMPayRefundOrder only in the helper method it calls. Both return
            // W82RefundResult, so callers read the outcome from the same fields.
            W82RefundResult wfResult = new W82RefundResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // The reversal is identified by sheetNo plus orderAmount, just like a refund.
                wfResult = UMPayHandler.ReverseOrder(sheetNo, orderAmount);
            }
            catch (Exception exp)
            {
                wfResult = new W82RefundResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }

        //易联付查询交易明细
        public virtual W82RefundResult UMPayGetOrderDetail(string orderDate)
        {
            // This method also returns W82RefundResult, and its State and Desc follow the same 99
            // / -1 convention as the other methods.
            W82RefundResult wfResult = new W82RefundResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // orderDate is forwarded as a raw string; parsing it and interpreting its format
                // is left entirely to the helper.
                wfResult = UMPayHandler.UMPayGetOrderDetail(orderDate);
            }
            catch (Exception exp)
            {
                wfResult = new W82RefundResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }
        #endregion

        #region Implement IMiddleWare Members NaHuaSuan接口

        //NaHuaSuan扫码支付
        public virtual W82OrderResult NaHuaSuanSubmitOrder(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            // Mirrors UMPaySubmitOrderAndPay step for step, including the address authorization,
            // but without an attachAmount argument.
            W82OrderResult wfResult = new W82OrderResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            // As in the UMPay submit, errMsg receives the refusal text from ApplyUsersMiddleWare.
            String errMsg = "";
            //验证管理端授权地址
            if (!Tiger.MiddleWare.Service.BLL.CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString().GetIpAddress(), ref errMsg))
            {
                wfResult = new W82OrderResult();
                wfResult.State = -1;
                wfResult.Desc = errMsg;
                return wfResult;
            }

            try
            {
                // NaHuaSuanHandler.SubmitOrderAndPay takes eight arguments; the same sheetNo later
                // identifies the order in the NaHuaSuan query, refund and cancel calls.
                wfResult = NaHuaSuanHandler.SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            catch (Exception exp)
            {
                wfResult = new W82OrderResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            // The helper's result is returned unchanged, or the State -1 result if the helper
            // threw.
            return wfResult;
        }

        //NaHuaSuan订单查询
        public virtual W82QueryResult NaHuaSuanQueryOrder(string sheetNo)
        {
            // The three global gates repeat here with identical messages, so a caller cannot tell
            // which payment channel produced a State 99 result.
            W82QueryResult wfResult = new W82QueryResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // Failures inside the helper reach the caller only as State -1 with the exception
                // text in Desc.
                wfResult = NaHuaSuanHandler.QueryOrder(sheetNo);
            }
            catch (Exception exp)
            {
                wfResult = new W82QueryResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }

        //NaHuaSuan订单退货接口
        public virtual W82RefundResult NaHuaSuanRefundOrder(string sheetNo, decimal orderAmount)
        {
            // NaHuaSuan refunds take the same sheetNo and orderAmount pair as UMPay refunds.
            W82RefundResult wfResult = new W82RefundResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // The amount is forwarded without validation, as in the UMPay refund.
                wfResult = NaHuaSuanHandler.RefundOrder(sheetNo, orderAmount);
            }
            catch (Exception exp)
            {
                wfResult = new W82RefundResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            return wfResult;
        }

        //NaHuaSuan取消订单
        public virtual W82CancelResult NaHuaSuanCancelOrder(string sheetNo)
        {
            // Cancelling returns its own W82CancelResult type, but it still uses the State 99 / -1
            // convention for failures.
            W82CancelResult wfResult = new W82CancelResult();

            if (GlobalHelper.MustUpGrade)
            {
                wfResult.State = 99;
                wfResult.Desc = "对不起！当前使用的通讯中间件版本过低，请与开发商联系升级。";
                return wfResult;
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                wfResult.State = 99;
                wfResult.Desc = "系统维护升级中，请与开发商联系。";
                return wfResult;
            }

            if (GlobalHelper.StopRights)
            {
                wfResult.State = 99;
                wfResult.Desc = "您的用户权限已被管理员关闭，请与开发商联系开通。";
                return wfResult;
            }

            try
            {
                // Only sheetNo is sent to the helper; unlike a refund or reversal, no amount is
                // passed.
                wfResult = NaHuaSuanHandler.CancelOrder(sheetNo);
            }
            catch (Exception exp)
            {
                wfResult = new W82CancelResult()
                {
                    State = -1,
                    Desc = exp.ToString()
                };
            }
            // On success this is the helper's own W82CancelResult; otherwise it is the State 99 or
            // State -1 result built above.
            return wfResult;
        }

        #endregion
    }
}
