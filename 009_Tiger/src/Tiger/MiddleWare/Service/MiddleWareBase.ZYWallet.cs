/*
 * Gates ten public entry points of the middleware behind the same three checks, made in a fixed
 * order: GlobalHelper.MustUpGrade, then CheckRegister.UserRights.HasRights(), then
 * GlobalHelper.StopRights. The first check that fails decides the reply, which carries a failure
 * state and the matching WStrConstant text, and the later checks are not evaluated. Only when all
 * three pass is the call forwarded to a worker method, with its arguments unchanged and in the
 * same order, and the worker's result is returned as is. The checks read shared global state on
 * every call, so a flag that changes at run time takes effect on the next request.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Web.Services.Protocols;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;

namespace Tiger.MiddleWare.Service
{
	public abstract partial class MiddleWareBase : IMiddleWare
	{
		/// <summary>
		/// NoInlining keeps the JIT from folding this method into its callers, so it stays a
		/// separate stack frame, and every method here carries the same attribute. Because it is
		/// virtual, a derived class can replace both the gate and the forwarding.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Tiger.Alipay.Trade.W82QueryResult OKQueryOrder(string sheetNo, string trandNo)
		{
            Tiger.Alipay.Trade.W82QueryResult result;
            if (GlobalHelper.MustUpGrade)
			{
				// A new result with zeroed fields, whose fields can
				// be set directly. The fields not set here keep their zero or null defaults in the
				// refusal reply.
				result = new Tiger.Alipay.Trade.W82QueryResult();
				// The three refusals in this method all use State 99 and differ only in Desc, so
				// Desc is what tells an upgrade demand, a missing right and a stop apart.
				result.State = 99;
				result.Desc = WStrConstant.MustUpGradeTips;
				return result;
			}
			// A server without user rights (unregistered) is refused.
			if (!CheckRegister.UserRights.HasRights())
			{
				result = new Tiger.Alipay.Trade.W82QueryResult();
				result.State = 99;
				result.Desc = WStrConstant.UserCMNoRight;
				return result;
			}
			// This flag is checked last. For example, with MustUpGrade false, no user rights and
			// StopRights true, the caller gets UserCMNoRight and not StopRightTips, because the
			// rights check returns first.
			if (GlobalHelper.StopRights)
			{
				result = new Tiger.Alipay.Trade.W82QueryResult();
				result.State = 99;
				result.Desc = WStrConstant.StopRightTips;
				return result;
			}
			// This line is reached only when all three gates pass, and the worker's reply,
			// including its own State, goes back unchanged.
			return this.QuerySheetState(sheetNo, trandNo);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Tiger.MiddleWare.Models.W82ZYLoginUser ZYLoginIn(string branchNo, string terminalNo, string verData, string shopData, string timeData)
		{
			// The login result reports failure through a bool State and a Message field, unlike
			// the numeric State and the Desc of the query result above.
			Tiger.MiddleWare.Models.W82ZYLoginUser result;
			if (GlobalHelper.MustUpGrade)
			{
				result = new Tiger.MiddleWare.Models.W82ZYLoginUser();
				result.State = false;
				result.Message = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = new Tiger.MiddleWare.Models.W82ZYLoginUser();
				result.State = false;
				result.Message = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = new Tiger.MiddleWare.Models.W82ZYLoginUser();
				result.State = false;
				result.Message = WStrConstant.StopRightTips;
				return result;
			}
			// The five values are passed by position, so their order here must match LoginIn's
			// parameter list. Swapping two of the strings would still compile and would pass the
			// wrong data.
			return this.LoginIn(branchNo, terminalNo, verData, shopData, timeData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYLoginOut(string branchNo, string terminalNo, string verData, string shopData, string timeData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				// default(W82RetMsg) gives a value whose unset fields keep their defaults, and the
				// refusal fills only State and Msg.
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			// The refusal shape is the same as in ZYLoginIn, but in W82RetMsg form, where failure
			// is State false with the text in Msg.
			return LoginOut(branchNo, terminalNo, verData, shopData, timeData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYSubmitTrade(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			// All eleven strings pass straight through because none of the gates inspects them, so
			// empty or null input reaches SubmitTrade untouched.
			return SubmitTrade(branchNo, terminalNo, verData, shopData, timeData, userData, cardData, proofData, addressData, cartData, serviceData);
		}

		/// <summary>
		/// Takes the same eleven parameters as ZYSubmitTrade and differs only in the worker it
		/// forwards to, so the two gate sequences match line for line.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYRegeditUser(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData, string serviceData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			return RegeditUser(branchNo, terminalNo, verData, shopData, timeData, userData, cardData, proofData, addressData, cartData, serviceData);
		}

		/// <summary>
		/// Only eight of the submit-style parameters reach GetEUserInfo, because proofData,
		/// cartData and serviceData are not part of this signature.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYGetEUserInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string addressData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			return GetEUserInfo(branchNo, terminalNo, verData, shopData, timeData, userData, cardData, addressData);
		}
		/// <summary>
		/// Forwards the five shared values plus userData, and nothing else.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYResCustomerPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			return ResCustomerPwd(branchNo, terminalNo, verData, shopData, timeData, userData);
		}

		/// <summary>
		/// Takes the submit parameter set without serviceData, ten strings in all, in the same
		/// order SubmitReturnRecord expects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYSubmitReturnRecord(string branchNo, string terminalNo, string verData, string shopData, string timeData, string userData, string cardData, string proofData, string addressData, string cartData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			return SubmitReturnRecord(branchNo, terminalNo, verData, shopData, timeData, userData, cardData, proofData, addressData, cartData);
		}
		
		/// <summary>
		/// Has the same five-value shape as ZYLoginIn and ZYLoginOut, but its reply type is
		/// W82RetMsg.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYChangeCasherPwd(string branchNo, string terminalNo, string verData, string shopData, string timeData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			return ChangeCasherPwd(branchNo, terminalNo, verData, shopData, timeData);
		}

		/// <summary>
		/// No gate writes to any field, so a refused call leaves the object's state unchanged and
		/// only the returned value differs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYAddOrModifyCasherInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData)
		{
			W82RetMsg result;
			if (GlobalHelper.MustUpGrade)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.MustUpGradeTips;
				return result;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.UserCMNoRight;
				return result;
			}
			if (GlobalHelper.StopRights)
			{
				result = default(W82RetMsg);
				result.State = false;
				result.Msg = WStrConstant.StopRightTips;
				return result;
			}
			// The worker result, success or failure, is returned to the caller without any
			// wrapping.
			return AddOrModifyCasherInfo(branchNo, terminalNo, verData, shopData, timeData);
		}
	}
}
