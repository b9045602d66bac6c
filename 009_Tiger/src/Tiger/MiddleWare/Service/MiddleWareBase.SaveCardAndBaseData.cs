/*
 * Exposes stored-value card payments, card top-ups, card edits, VIP card lookups and basic
 * catalogue maintenance (classes, brands, units, suppliers, items, stock orders) as virtual
 * service entry points. Each method forwards its arguments to one static helper (SaveCardHelper,
 * VipCardHelper, PELVORAPortHelper or ElementaryHelper) and returns that helper's result
 * unchanged. The card and VIP methods first run the same licence gate built from GlobalHelper
 * flags and CheckRegister.UserRights, and return a failed result without calling the helper if it
 * rejects. The catalogue, stock, flow and TY methods forward with no gate at all.
 */
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using MiddleWareHelper = Tiger.MiddleWare.Service.BLL.PELVORAPortHelper;
using System;
using System.ServiceModel;
using Tiger.Global;
using Tiger.Utility;
using System.Data.SqlClient;
using System.Web.Services;
using System.Runtime.CompilerServices;
using Tiger.NewHandler;
using System.Web.Configuration;
using Communication.Core;

namespace Tiger.MiddleWare.Service
{
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method, so it always runs in its own stack
        /// frame; every entry point below carries the same attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg SaveCardPay(string accountId, string cardId, DateTime payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd)
        {
            // The gate checks in this order: MustUpGrade first, then HasRights, then StopRights.
            // StopRights is only looked at when MustUpGrade is false and HasRights is true, so a
            // set StopRights does not block a call that passed through either earlier branch.
            W82RetMsg list = new W82RetMsg();
            if (GlobalHelper.MustUpGrade)
            {
                list = new W82RetMsg();
                // When allow_noregedit_use is true this branch does not return, and execution
                // falls through to the helper call as if the checks had passed.
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Msg = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    // Unlike the other two rejections, this one returns State false with no Msg
                    // set, so callers get a failure without an explanation text.
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                // The message says the cloud service has stopped and asks the caller to contact an
                // administrator.
                list.State = false;
                list.Msg = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }

            // The helper takes the pay date as text. Because no culture is passed, each ':' in the
            // format is replaced by the current culture's time separator; 'HH' gives a 24-hour
            // clock and 'mm' gives minutes.
            return SaveCardHelper.SaveCardPay(accountId, cardId, payDate.ToString("yyyy-MM-dd HH:mm:ss"), voucherNo, branchNo, payAmt, residualAmount, pwd);

        }

        /// <summary>
        /// The extra params values in others are accepted but ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg ICRMSaveCardPay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd, params string[] others)
        {
            // With exactly six arguments, C# picks the private overload below, because it applies
            // in normal form while this method only applies in expanded params form. So this call
            // does not recurse.
            return ICRMSaveCardPay(cardId, payDate, voucherNo, cashierNo, payAmt, pwd);

        }

        /// <summary>
        /// Uses the same three-step gate as SaveCardPay; payDate is already text here and is passed
        /// through without any parsing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private W82RetMsg ICRMSaveCardPay(string cardId, string payDate, string voucherNo, string cashierNo, decimal payAmt, string pwd)
        {
            W82RetMsg list = new W82RetMsg();
            if (GlobalHelper.MustUpGrade)
            {
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Msg = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                list.State = false;
                list.Msg = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }
            // Only reached when the gate passes or is bypassed by allow_noregedit_use; the
            // caller-supplied cashierNo goes to SaveIcrmPayment as is.
            return SaveIcrmPayment(cardId, payDate, voucherNo, cashierNo, payAmt, pwd);
        }

        /// <summary>
        /// Column names, column values and the card ID are handed to
        /// SaveCardHelper.EditSaveCardInfo as raw strings. Nothing here splits them or checks how
        /// they line up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditSaveCardInfo(string columnsNames, string columnsValues, string cardID)
        {
            W82RetMsg list = new W82RetMsg();
            if (GlobalHelper.MustUpGrade)
            {
                list = new W82RetMsg();
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Msg = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                list.State = false;
                list.Msg = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }

            return SaveCardHelper.EditSaveCardInfo(columnsNames, columnsValues, cardID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string[] GetChargePlan()
        {
            // This method has no message object, so every rejection returns null. Callers must
            // null-check, and they cannot tell a licence failure from a stopped service.
            if (GlobalHelper.MustUpGrade)
            {
                if (!GlobalHelper.allow_noregedit_use)
                {
                    return null;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    return null;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                return null;
            }
            // Whether a successful call can also return null or an empty array depends on
            // SaveCardHelper.GetChargePlan.
            return SaveCardHelper.GetChargePlan();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg SaveCardCharge(string operID, string cardID, decimal addAmount, decimal realAmount, decimal ResidualAmount, string branchNo)
        {
            // Gated like SaveCardPay. The three amounts and branchNo reach
            // SaveCardHelper.SaveCardCharge unvalidated, so a zero or negative value is not
            // rejected here.
            W82RetMsg list = new W82RetMsg();
            if (GlobalHelper.MustUpGrade)
            {
                list = new W82RetMsg();
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Msg = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                list.State = false;
                list.Msg = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }
            return SaveCardHelper.SaveCardCharge(operID, cardID, addAmount, realAmount, ResidualAmount, branchNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg GetSaveCardSaleFlow(out W82SaveCardSaleFlow[] saleflows, string cardID)
        {
            // No licence gate; saleflows is whatever the helper assigns, and the returned message
            // reports its outcome.
            return SaveCardHelper.GetSaveCardSaleFlow(out saleflows, cardID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82NewRetMsg SaveCardEditVipCardIntegral(string custID, string flowNo, string cardID, decimal integral)
        {
            // W82NewRetMsg carries its text in Message rather than Msg, but the gate logic is the
            // same as in the W82RetMsg methods.
            W82NewRetMsg list = new W82NewRetMsg();
            if (GlobalHelper.MustUpGrade)
            {
                list = new W82NewRetMsg();
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Message = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                list.State = false;
                list.Message = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }

            // Filled by ApplyUsersMiddleWare through ref, so any text it writes becomes the
            // failure message returned below.
            string message = "";
            // A second check that runs after the global gate; custID is passed for both of its
            // first two arguments. Only a true result lets the integral change reach
            // VipCardHelper.
            if (CheckRegister.ApplyUsersMiddleWare(custID, custID, ref message) == true)
                return Service.BLL.VipCardHelper.EditVipCardIntegral(custID, flowNo, cardID, integral);

            // A fresh result is built here, so State false is set explicitly rather than relying
            // on the object created before the gate.
            list = new W82NewRetMsg();
            list.State = false;
            list.Message = message;

            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82BranchStock GetBranchStock(string item_no)
        {
            // From here down through the order queries, calls go straight to the helper with no
            // licence gate, so they succeed or fail only as the helper decides.
            return MiddleWareHelper.GetBranchStock(item_no);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82BranchStock[] GetBranchStocks() { return MiddleWareHelper.GetBranchStocks(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditClassInfo(string classNo, string newClassName)
        {
            return MiddleWareHelper.EditClassInfo(classNo, newClassName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DeleteClassInfo(string classNo)
        {
            return MiddleWareHelper.DeleteClassInfo(classNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertClassInfo(string classNo, string className)
        {
            return MiddleWareHelper.InsertClassInfo(classNo, className);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditBrandInfo(string brandNo, string newBrandName)
        {
            return MiddleWareHelper.EditBrandInfo(brandNo, newBrandName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DeleteBrandInfo(string brandNo)
        {
            return MiddleWareHelper.DeleteBrandInfo(brandNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertBrandInfo(string brandNo, string brandName)
        {
            return MiddleWareHelper.InsertBrandInfo(brandNo, brandName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditUnitInfo(string unitNo, string newUnitName)
        {
            return MiddleWareHelper.EditUnitInfo(unitNo, newUnitName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DeleteUnitInfo(string unitNo)
        {
            return MiddleWareHelper.DeleteUnitInfo(unitNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertUnitInfo(string unitNo, string unitName)
        {
            return MiddleWareHelper.InsertUnitInfo(unitNo, unitName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditSupInfo(string[] editColumns, W82HLSupInfo newSupInfo)
        {
            // editColumns tells the helper which fields of newSupInfo to apply; the array is
            // passed through unchecked, so null or empty handling is left to the helper.
            return MiddleWareHelper.EditSupInfo(editColumns, newSupInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DeleteSupInfo(string supNo)
        {
            return MiddleWareHelper.DeleteSupInfo(supNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertSupInfo(W82HLSupInfo supInfo)
        {
            return MiddleWareHelper.InsertSupInfo(supInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg EditItemInfo(string[] editColumns, W82ItemInfo newItem)
        {
            // Works the same way as EditSupInfo: editColumns picks the fields of newItem to write.
            return MiddleWareHelper.EditItemInfo(editColumns, newItem);
        }

        /// <summary>
        /// 批量插入商品信息
        /// </summary>
        /// <param name="itemInfos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82RetMsg InsertItemInfos(W82ItemInfo[] itemInfos)
        {
            // Not virtual, unlike its neighbours, so subclasses cannot override the batch insert.
            // The whole array goes to the helper in one call.
            return MiddleWareHelper.InsertItemInfos(itemInfos);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertItemInfo(W82ItemInfo itemInfo)
        {
            return MiddleWareHelper.InsertItemInfo(itemInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DeleteItemInfo(string itemNo)
        {
            return MiddleWareHelper.DeleteItemInfo(itemNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg InsertInOrderInfo(W82ReturnOrderInfo inStockOrderInfo)
        {
            // The in-stock order is passed typed as W82ReturnOrderInfo, the same type
            // GetReturnOrders returns.
            return MiddleWareHelper.InsertInOrderInfo(inStockOrderInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82SaleFlow[] GetBranchSaleFlows(decimal comNo) { return MiddleWareHelper.GetBranchSaleFlows(comNo); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82PayFlow[] GetBranchPayFlows(decimal comNo) { return MiddleWareHelper.GetBranchPayFlows(comNo); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82InOrderInfo[] GetInStockOrders(DateTime startDate, DateTime endDate) { return MiddleWareHelper.GetInStockOrders(startDate, endDate); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82ReturnOrderInfo[] GetReturnOrders(DateTime startDate, DateTime endDate) { return MiddleWareHelper.GetReturnOrders(startDate, endDate); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82SaveCardInfo GetVipCardInfo(string cardId)
        {
            // Gated like the W82RetMsg methods, but the failure is reported inside a
            // W82SaveCardInfo through its State and Message fields, so callers read the card
            // object itself to detect a rejection.
            W82SaveCardInfo list = new W82SaveCardInfo();
            if (GlobalHelper.MustUpGrade)
            {
                list = new W82SaveCardInfo();
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    list.Message = "未通过软件授权验证,请联系软件供应商!";
                    return list;
                }
            }
            else if (!CheckRegister.UserRights.HasRights())
            {
                //服务授权不合法；
                if (!GlobalHelper.allow_noregedit_use)
                {
                    list.State = false;
                    return list;
                }
            }
            else if (GlobalHelper.StopRights)
            {
                list.State = false;
                list.Message = "云服务已经停止，请联系管理人员进行处理！";
                return list;
            }

            // Card lookup goes to VipCardHelper. The ApplyUsersMiddleWare check used by
            // SaveCardEditVipCardIntegral is not applied here.
            return Service.BLL.VipCardHelper.GetVipCardInfo(cardId);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg TYGetOneVipCardInfo(out W82PublicVipInfo vipInfo, string cardId)
        {
            // The TY methods forward to ElementaryHelper with no licence gate; vipInfo is assigned
            // by the helper.
            return ElementaryHelper.TYGetOneVipCardInfo(out vipInfo, cardId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg TYGetVipCardInfo(out byte[] data, string where, bool isCompress, string endDate = "")
        {
            // endDate is optional, so callers may leave it out; isCompress is passed on to the
            // helper, which fills data as a byte array.
            return ElementaryHelper.TYGetVipCardInfo(out data, where, isCompress, endDate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg TYInsertIntoVipCardInfo(W82PublicVipInfo vipInfo)
        {
            // Inserts go through unchanged, and the result reports the insert outcome from
            // ElementaryHelper.
            return ElementaryHelper.TYInsertIntoVipCardInfo(vipInfo);
        }
    }
}
