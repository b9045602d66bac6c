/*
 * Wraps a set of middleware service calls so that each failure comes back inside a result object
 * instead of being thrown out of the try block. The electronic-coupon methods pass their arguments
 * to DZQHandler and copy its return flag and out strings into W82NewRetMsg or W82RetMsg. The
 * TYFake methods only construct empty model objects. GetOnline serializes the online list, and
 * GetItemPlu checks a GUID before a PLU lookup. The four BestPay methods run the same gates in the
 * same order (upgrade flag, user rights, stop flag) before calling BastPayHelper, and only the
 * submit call adds a per-terminal check.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data.Sql;
using System.Runtime.CompilerServices;
using System.ServiceModel.Web;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.Web.Services;
using System.Web.Services.Protocols;

using System.ServiceModel.Activation;
using System.Security.Principal;
using System.Security.Policy;
using System.Runtime.Remoting.Contexts;
using System.Security.AccessControl;


using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Tiger.MiddleWare.Service.BLL;
using Tiger.NewHandler.Handler;

using Tiger.Alipay.Trade;



namespace Tiger.MiddleWare.Service
{
    public abstract partial class MiddleWareBase : IMiddleWare
    {

        #region 储值卡另外一套接口





           

        #endregion
             

        #region 电子券相关
        /// <summary>
        /// 获得电子券分摊 2011.12.20 Edited
        /// </summary>
        /// <param name="branchNo">门店编号</param>
        /// <param name="vipNo">会员号码</param>
        /// <param name="itemStr">商品清单</param>        
        /// <returns>false 失败，消息指示原因，true 成功，currentWord返回分摊使用情况反馈消息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82NewRetMsg DZQGetdzqCalc(string branchNo, string vipNo, string itemStr)
        {
            // Created before the try so the success path can fill it in. The catch replaces it
            // with a new object that sets only Message and an empty RetValue, so State keeps the
            // type's default there.
            W82NewRetMsg wm = new W82NewRetMsg();
            try
            {
                // Both out values are overwritten by the handler call. The initial empty strings
                // only matter if the call throws before assigning them.
                string eMessage = "";
                string eCurrentWord = "";
                // The handler's boolean becomes State. The out message explains a failure, and
                // eCurrentWord carries the allocation feedback that is returned as RetValue.
                wm.State = DZQHandler.DZQGetdzqCalc(branchNo, vipNo, itemStr, out eMessage, out eCurrentWord);
                wm.Message = eMessage;
                wm.RetValue = eCurrentWord;
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept, not the stack trace, unlike the BestPay methods further
                // down.
                wm = new W82NewRetMsg
                {
                    Message = ex.Message,
                    RetValue = ""
                };
            }
            return wm;
        }


        /// <summary>
        /// 电子券使用 2011.12.20 Edited
        /// </summary>
        /// <param name="branchNo">门店编号</param>
        /// <param name="flowNo">交易流水号</param>
        /// <param name="dzqNo">电子券号码</param>
        /// <returns>false 失败，消息指示原因，true 成功，currentWord返回电子券使用情况反馈消息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RetMsg DZQUsedzqCalc(string branchNo, string flowNo, string dzqNo)
        {
            try
            {
                string eMessage = "";
                // Here the result is built inside the try, so the failure path below has to
                // construct its own object.
                W82RetMsg wa = new W82RetMsg();
                // Only one out value exists for coupon use: the handler's message, which becomes
                // Msg for both success and failure.
                wa.State = DZQHandler.DZQUsedzqCalc(branchNo, flowNo, dzqNo, out eMessage);

                wa.Msg = eMessage;                

                return wa;
            }
            catch (Exception ex)
            {
                // Msg is the only field set on failure, so State is left at the W82RetMsg default.
                return new W82RetMsg
                {
                    Msg = ex.Message
                };
            }
        }

        /// <summary>
        /// 使用电子券进行一笔收款计算 2012.10.18 Edited
        /// </summary>
        /// <param name="branchNo">门店编号</param>
        /// <param name="payString">支付方式清单</param>
        /// <param name="saleString">销售清单</param>
        /// <param name="vipNo">会员号码</param>
        /// <returns>false 失败，消息指示原因，true 成功，currentWord返回电子券使用情况反馈消息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82NewRetMsg DZQCreateCalc(string branchNo, string payString, string saleString, string vipNo)
        {
            // wm is returned from inside the try on success. The catch returns a separate fresh
            // object, so no partially filled wm escapes.
            W82NewRetMsg wm = new W82NewRetMsg();

            try
            {
                string eMessage = "";
                string eCurrentWord = "";
                // Takes the payment list and the sale list as strings and passes them to the
                // handler unchanged. This method does no parsing of its own.
                wm.State = DZQHandler.DZQCreateCalc(branchNo, payString, saleString, vipNo, out eMessage, out eCurrentWord);
                wm.Message = eMessage;

                wm.RetValue = eCurrentWord;
                return wm;
            }
            catch (Exception ex)
            {
                return new W82NewRetMsg
                {
                    Message = ex.Message,
                    RetValue = ""
                };
            }
        }


        #endregion

        #region 储值卡另外一套接口
        /// <summary>
        /// This method and the four after it contain no logic. Each returns a newly constructed
        /// instance with every field left at its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82NewRetMsg TYFakeGetNewRetMsg()
        {
            return new W82NewRetMsg();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82SaveCardAddMoneyFlow TYFakeGetW82SaveCardAddMoneyFlow()
        {
            return new W82SaveCardAddMoneyFlow();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82NewSaveCardSaleFlow TYFakeGetW82NewSaveCardSaleFlow()
        {
            return new W82NewSaveCardSaleFlow();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82ReplaceCardLog TYFakeGetW82ReplaceCardLog()
        {
            return new W82ReplaceCardLog();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82SaveCardInfo TYFakeW82SaveCardInfo()
        {
            return new W82SaveCardInfo();
        }

        #endregion



        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] GetOnline()
        {
            // Both "no online info" and "exception" produce null. Callers can tell them apart only
            // through the error log written in the catch.
            try
            {
                // 获取在线信息
                List<OnlineInfo> onlines = CheckRegister.GetOnLineInfo();

                // A null list is returned as null rather than passed to NetSerializer. Any
                // non-null list, including an empty one, is serialized to bytes.
                if (onlines == null)
                    return null;
                else
                    return (new NetSerializer()).Serializer(onlines);
            }
            catch (Exception e)
            {
                // Logs the full exception text, stack trace included, under a fixed tag before
                // returning null.
                GlobalHelper._Global.Error("获取在线信息[IMiddleWare]", "触发异常：" + e.ToString());
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82NewRetMsg GetItemPlu(string guid, string itemNo)
        {
            try
            {
                // Plain string equality, so the GUID must match exactly, including case. A null
                // guid simply fails the comparison and gets the registration message.
                if (guid == GlobalHelper._Global.GUID)
                {
                    W82NewRetMsg W82b = new W82NewRetMsg();
                    // The item number is left-padded with zeros to 13 characters, so "12345"
                    // becomes "0000000012345". Longer values pass through unchanged. A null itemNo
                    // throws, and the catch below handles it.
                    W82b.RetValue = BillHS.HS_GetPlu(itemNo.PadLeft(13, '0'), 1);
                    W82b.State = true;
                    return W82b;

                }
                else
                {
                    W82NewRetMsg W82b = new W82NewRetMsg();
                    // Reports a registration mismatch with State false and no RetValue.
                    W82b.Message = "注册信息不正确";
                    W82b.State = false;
                    return W82b;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions from the lookup or the padding end up here as State false with the
                // exception message.
                W82NewRetMsg W82b = new W82NewRetMsg();
                W82b.State = false;
                W82b.Message = e.Message;
                return W82b;
            }


        }


        #region 微信支付宝接口
        /// <summary>
        /// 二维码付款
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="subject"></param>
        /// <param name="amount"></param>
        /// <param name="attachAmount"></param>
        /// <param name="userBarcode"></param>
        /// <param name="cashierNo"></param>
        /// <param name="branchNo"></param>
        /// <param name="terminalID"></param>
        /// <param name="itemString"></param>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82OrderResult BestPaySubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            // The gates are checked in order, and the first one that fails returns early. They sit
            // outside the try, so an exception thrown by a gate itself reaches the caller.
            if (GlobalHelper.MustUpGrade)
            {
                return new W82OrderResult()
                {
                    State = 99,
                    Desc = "系统升级中请稍等之后使用,此错误影响比较大 如果不紧急情况 可以 立即停止订单上传"
                };
            }

            // Refused rights give State 99, the same code as the upgrade and stop gates. Only
            // Desc, taken from CheckRegister, tells them apart.
            if (!CheckRegister.UserRights.HasRights())
            {
                return new W82OrderResult()
                {
                    State = 99,
                    Desc = CheckRegister.StopRightsDescription
                };
            }

            // The stop flag is checked after the rights check, so a caller without rights sees the
            // rights description rather than this message.
            if (GlobalHelper.StopRights)
            {
                return new W82OrderResult()
                {
                    State = 99,
                    Desc = "停止服务"
                };
            }


            // ApplyUsersMiddleWare fills LimitStr through ref with its refusal reason. This
            // per-branch and per-terminal rejection uses State -1 instead of 99.
            String LimitStr = "";
            // This call is outside the try, so a null terminalID throws from ToString here and
            // propagates to the caller.
            if (!CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString(), ref LimitStr))
            {
                return new W82OrderResult()
                {
                    State = -1,
                    Desc = LimitStr
                };
            }

            // Only the payment call itself is guarded. Its result object is passed back to the
            // caller untouched.
            try
            {
                // 一切正常 付款
                return BLL.BastPay.BastPayHelper.SubmitOrderAndPay(sheetNo, subject,
                    amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            }
            catch (Exception e)
            {
                // Desc gets e.ToString(), which includes the stack trace, so the caller receives
                // the full exception text.
                return new W82OrderResult()
                {
                    State = -1,
                    Desc = e.ToString()
                };
            }

        }

        /// <summary>
        /// Runs the same three global gates as the submit method but has no terminal check, since
        /// it receives only the sheet number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82QueryResult BestPayQueryOrder(string sheetNo)
        {
            if (GlobalHelper.MustUpGrade)
            {
                return new W82QueryResult()
                {
                    State = 99,
                    Desc = "系统升级中请稍等之后使用,此错误影响比较大 如果不紧急情况 可以 立即停止订单上传"
                };
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                return new W82QueryResult()
                {
                    State = 99,
                    Desc = CheckRegister.StopRightsDescription
                };
            }

            if (GlobalHelper.StopRights)
            {
                return new W82QueryResult()
                {
                    State = 99,
                    Desc = "停止服务"
                };
            }

            try
            {
                // The query result from BastPayHelper is returned as is. Exceptions become State
                // -1 with the full exception text.
                return BLL.BastPay.BastPayHelper.QueryOrder(sheetNo);
            }
            catch (Exception e)
            {
                return new W82QueryResult()
                {
                    State = -1,
                    Desc = e.ToString()
                };
            }
        }

        /// <summary>
        /// The refund goes through the same gate order and codes: 99 for the global gates and -1
        /// for an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult BestPayRefundOrder(string sheetNo, decimal orderAmount)
        {
            if (GlobalHelper.MustUpGrade)
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = "系统升级中请稍等之后使用,此错误影响比较大 如果不紧急情况 可以 立即停止订单上传"
                };
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = CheckRegister.StopRightsDescription
                };
            }

            if (GlobalHelper.StopRights)
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = "停止服务"
                };
            }

            try
            {
                // The sheet number and order amount go straight to the helper. This method checks
                // nothing about the amount.
                return BLL.BastPay.BastPayHelper.RefundOrder(sheetNo, orderAmount);
            }
            catch (Exception e)
            {
                return new W82RefundResult()
                {
                    State = -1,
                    Desc = e.ToString()
                };
            }

        }

        /// <summary>
        /// Reverse shares the refund method's signature and result type, but calls ReverseOrder
        /// instead of RefundOrder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual W82RefundResult BestPayReverseOrder(string sheetNo, decimal orderAmount)
        {
            if (GlobalHelper.MustUpGrade)
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = "系统升级中请稍等之后使用,此错误影响比较大 如果不紧急情况 可以 立即停止订单上传"
                };
            }

            if (!CheckRegister.UserRights.HasRights())
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = CheckRegister.StopRightsDescription
                };
            }

            if (GlobalHelper.StopRights)
            {
                return new W82RefundResult()
                {
                    State = 99,
                    Desc = "停止服务"
                };
            }

            try
            {
                // As with the other BestPay calls, a success result or a helper-built failure is
                // returned unchanged. Only thrown exceptions are turned into State -1.
                return BLL.BastPay.BastPayHelper.ReverseOrder(sheetNo, orderAmount);
            }
            catch (Exception e)
            {
                return new W82RefundResult()
                {
                    State = -1,
                    Desc = e.ToString()
                };
            }

        }


        #endregion


       
    }
}
