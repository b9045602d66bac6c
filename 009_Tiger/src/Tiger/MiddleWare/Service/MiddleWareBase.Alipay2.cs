using System;
using System.Runtime.CompilerServices;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// POS 契约（控制台客户端副本）中有、而各部分没有写出的操作：支付宝当面付下单/预下单/查询/撤销与会员积分支付。
    /// 主体是 BLL 的支付宝帮助类和会员卡帮助类（Service.svc.cs 外提的同名帮助方法所调的那些），授权检查同其他支付操作。
    /// </summary>
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult Alipay2SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            W82OrderResult result = new W82OrderResult();
            string errMsg = "";
            if (!CheckPayRights(ref errMsg) || !CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID, ref errMsg))
            {
                result.State = 99;
                result.Desc = errMsg;
                return result;
            }
            return BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitOrderAndPay(sheetNo, subject, amount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82PartialOrderResult Alipay2SubmitPartialOrder(string sheetNo, string subject, decimal amount, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            W82PartialOrderResult result = new W82PartialOrderResult();
            string errMsg = "";
            if (!CheckPayRights(ref errMsg) || !CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID, ref errMsg))
            {
                result.State = 99;
                result.Desc = errMsg;
                return result;
            }
            return BLL.Alipay.SubmitOrderAndPayHelper.Alipay2SubmitPartialOrder(sheetNo, subject, amount, cashierNo, branchNo, terminalID, itemString);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82QueryResult Alipay2QueryOrder(string sheet_no)
        {
            W82QueryResult result = new W82QueryResult();
            string errMsg = "";
            if (!CheckPayRights(ref errMsg))
            {
                result.State = 99;
                result.Desc = errMsg;
                return result;
            }
            return BLL.Alipay.SubmitOrderAndPayHelper.QueryOrder(sheet_no);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82CancelResult Alipay2CancelOrder(string orderid)
        {
            W82CancelResult result = new W82CancelResult();
            string errMsg = "";
            if (!CheckPayRights(ref errMsg))
            {
                result.State = 99;
                result.Desc = errMsg;
                return result;
            }
            return BLL.Alipay.SubmitOrderAndPayHelper.CancelOrder(orderid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg VipIntegralPay(string accountID, string cardID, string voucherNo, DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount)
        {
            return VipIntegralPay2(accountID, cardID, voucherNo, payDate, branchNo, posID, payInt, payAmount, "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg VipIntegralPay2(string accountID, string cardID, string voucherNo, DateTime payDate, string branchNo, string posID, decimal payInt, decimal payAmount, string operID)
        {
            W82RetMsg result = new W82RetMsg();
            string errMsg = "";
            if (!CheckPayRights(ref errMsg))
            {
                result.State = false;
                result.Msg = errMsg;
                return result;
            }
            return Service.BLL.VipCardHelper.VipIntegralPay(accountID, cardID, voucherNo, payDate, branchNo, posID, payInt, payAmount, operID);
        }

        /// <summary>
        /// 升级中、未注册（且不允许未注册使用）、权限已停用时拒绝，errMsg 为原因
        /// </summary>
        private bool CheckPayRights(ref string errMsg)
        {
            if (GlobalHelper.MustUpGrade)
            {
                errMsg = "服务器升级中";
                return false;
            }
            if (!CheckRegister.UserRights.HasRights() && !GlobalHelper.allow_noregedit_use)
            {
                errMsg = "未注册";
                return false;
            }
            if (GlobalHelper.StopRights)
            {
                errMsg = "没有使用权限";
                return false;
            }
            return true;
        }
    }
}
