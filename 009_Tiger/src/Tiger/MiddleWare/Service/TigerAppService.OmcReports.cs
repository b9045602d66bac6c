/*
 * Exposes WCF REST GET operations on the partial TigerAppService class that return monitoring
 * statistics as JSON strings for a requested period and branch selection. Every operation follows
 * the same path: it logs the call stack, then looks up the caller's identity in UserCache and
 * refuses with a code -1 result when no entry is found. Otherwise it turns date_period into a
 * DateRange through CalcDateRnage and hands Start, End and the branch arguments to a matching
 * BLL.Monitoer.MonitoerHelper query, whose result is serialized with ToJson. Any exception on that
 * path is logged through GlobalHelper._Global.WriteLogEvent under the operation's name and
 * answered with a success=false MonitoerResult rather than propagating. The operations share no
 * state of their own; they differ only in the helper called, extra arguments such as type, flag or
 * oper_id, and whether the date bounds go out as values or as ToString() text.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.Services;
using Tiger.Global;
using Tiger.Utility;
using Tiger.MiddleWare.Models;
using MonitoerInfo = Tiger.MiddleWare.Models.MonitoerInfo;
using System.Data.SqlClient;
using TigerData.Client.Model;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 运维监控
    /// </summary>
    public partial class TigerAppService
    {
        /// <summary>
        /// 按日期加载结账总数据
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_guest_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_guest_total(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;
            // This call comes before the identity check, so it is made for rejected and failing
            // requests as well as accepted ones.
            LogUtil.DebugDebugInfo(Environment.StackTrace, "monitoer");
            try
            {
                // The flag is 0 when UserCache.GetUserCache returns null for identity and 1
                // otherwise; only that presence decides whether any query runs.
                int userExists = (UserCache.GetUserCache(identity) == null) ? 0 : 1;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    // The rejection result carries success false and code -1, which separates an
                    // unrecognized identity from the exception path below, where no code is set.
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = (false);
                    result.code = (-1);
                    result.msg = ("用户信息错误，请联系客服");
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // Start.Value and End.Value throw InvalidOperationException if CalcDateRnage
                    // leaves either bound null, and that exception lands in the catch below like
                    // any failure from the helper or ToJson; type is forwarded unchanged for the
                    // helper to interpret.
                    res = (BLL.Monitoer.MonitoerHelper.GetGuestTotal(type, calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list)).ToJson();
                }
            }
            catch (Exception err)
            {
                // The operation name is passed as the event source, so log entries from the
                // different endpoints in this class can be told apart.
                GlobalHelper._Global.WriteLogEvent("get_omc_guest_total", ("发生异常：" + err.ToString()));
                // The caller receives only a fixed message with success false; the exception
                // details exist only in the log entry written above.
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = (false);
                result.msg = ("运维账号验证错误。");
                res = result.ToJson();
            }
            // res is assigned on all three paths (rejection, query result, exception), which is
            // what lets it be declared without an initial value and returned from this single
            // exit.
            return res;
        }

        /// <summary>
        /// 按时间段加载结账总数据
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_guest_hour_total?date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_guest_hour_total(string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;

            LogUtil.DebugDebugInfo(Environment.StackTrace, "monitoer");
            try
            {
                int userExists = (UserCache.GetUserCache(identity) == null) ? 0 : 1;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = (false);
                    result.code = (-1);
                    result.msg = ("用户信息错误，请联系客服");
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // No type argument is accepted here; only the resolved bounds and the two
                    // branch selectors reach GetGuestHourTotal, so the caller cannot choose a
                    // variant the way the daily endpoint allows.
                    res = (BLL.Monitoer.MonitoerHelper.GetGuestHourTotal(calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list)).ToJson();
                }
            }
            catch (Exception err)
            {
                // Logged under get_omc_guest_hour_total, keeping failures of the hourly endpoint
                // distinct from those of get_omc_guest_total.
                GlobalHelper._Global.WriteLogEvent("get_omc_guest_hour_total", ("发生异常：" + err.ToString()));
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = (false);
                result.msg = ("运维账号验证错误。");
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 会员对比或会员消费对比
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_guest_vip_compare_total?type={type}&flag={flag}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_guest_vip_compare_total(string type, string flag, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;

            LogUtil.DebugDebugInfo(Environment.StackTrace, "monitoer");
            try
            {
                int userExists = (UserCache.GetUserCache(identity) == null) ? 0 : 1;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = (false);
                    result.code = (-1);
                    result.msg = ("用户信息错误，请联系客服");
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // type and flag are both forwarded as raw strings to GetGuestVipCompareTotal;
                    // this method does not check them, so how an unexpected value behaves is
                    // decided inside the helper.
                    res = (BLL.Monitoer.MonitoerHelper.GetGuestVipCompareTotal(type, flag, calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list)).ToJson();
                }
            }
            catch (Exception err)
            {
                // Same failure shape as the other endpoints: success false, a fixed message and no
                // code, so callers cannot see from the response which step failed.
                GlobalHelper._Global.WriteLogEvent("get_omc_guest_vip_compare_total", ("发生异常：" + err.ToString()));
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = (false);
                result.msg = ("运维账号验证错误。");
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 按日期加载优惠总数据
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_yh_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_yh_total(string type,string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;

            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                int userExists = UserCache.GetUserCache(identity) == null ? 0 : 1; ;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = false;
                    result.code = -1;
                    result.msg = "用户信息错误，请联系客服";
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回 
                    calcTimePeriod = CalcDateRnage(date_period);
                    // Same argument shape as get_omc_guest_total, with the bound values passed
                    // directly rather than as text; only the helper, GetYHTotal, differs.
                    res = BLL.Monitoer.MonitoerHelper.GetYHTotal(type,calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list).ToJson();
                }

            }
            catch (Exception err)
            {
                // The event source string must match the operation name for log searches to find
                // this endpoint's failures.
                GlobalHelper._Global.WriteLogEvent("get_omc_yh_total", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 按日期加载PS总数据
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_ps_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_ps_total(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;

            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                int userExists = UserCache.GetUserCache(identity) == null ? 0 : 1; ;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = false;
                    result.code = -1;
                    result.msg = "用户信息错误，请联系客服";
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // GetPSTotal receives the same arguments that get_omc_ps_amount_total passes
                    // to GetPSAmountTotal, so the two endpoints differ only in which helper runs.
                    res = BLL.Monitoer.MonitoerHelper.GetPSTotal(type, calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list).ToJson();
                }
            }
            catch (Exception err)
            {
                // Any exception from CalcDateRnage, GetPSTotal or ToJson ends up here and is
                // reported to the caller as the same generic failure.
                GlobalHelper._Global.WriteLogEvent("get_omc_ps_total", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 按日期加载PS金额总数据
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_ps_amount_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_ps_amount_total(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;

            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                int userExists = UserCache.GetUserCache(identity) == null ? 0 : 1; ;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = false;
                    result.code = -1;
                    result.msg = "用户信息错误，请联系客服";
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // The bounds are passed as values, matching the five endpoints above, unlike
                    // the sale and vip endpoints below, which pass ToString() text.
                    res = BLL.Monitoer.MonitoerHelper.GetPSAmountTotal(type, calcTimePeriod.Start.Value, calcTimePeriod.End.Value, branch_no, branch_list).ToJson();
                }
            }
            catch (Exception err)
            {
                // Logged under get_omc_ps_amount_total so it is not confused with failures of
                // get_omc_ps_total, whose query shape is identical.
                GlobalHelper._Global.WriteLogEvent("get_omc_ps_amount_total", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 销售信息
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_sale_amt_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}&oper_id={oper_id}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_sale_amt_total(string type, string date_period, string branch_no, string branch_list, string identity, string oper_id)
        {
            // This operation returns directly from each branch instead of collecting into res, but
            // the three outcomes match the other endpoints: code -1 rejection, helper JSON, or the
            // generic failure result.
            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                // The lookup happens inside try, so an exception thrown by UserCache itself is
                // also turned into the generic failure response rather than escaping the
                // operation.
                if (UserCache.GetUserCache(identity) == null)//运维账号不存在
                {
                    MonitoerInfo.MonitoerResult denied = new MonitoerInfo.MonitoerResult();
                    denied.success = false;
                    denied.code = -1;
                    denied.msg = "用户信息错误，请联系客服";
                    return denied.ToJson();
                }
                // A query string without oper_id leaves the parameter null; normalising null and
                // empty to "" means GetSaleAmtTotal always receives a non-null string, with both
                // cases arriving as the same value.
                oper_id = string.IsNullOrEmpty(oper_id) ? "" : oper_id;
                // Resolved only after the identity check, so CalcDateRnage runs just for
                // recognized callers; the bounds then go to GetSaleAmtTotal as ToString() text
                // along with oper_id and a literal 0 as the last argument.
                DateRange calcTimePeriod = CalcDateRnage(date_period);
                //连接目标数据库获取结果集并返回
                return BLL.Monitoer.MonitoerHelper.GetSaleAmtTotal(type, calcTimePeriod.Start.Value.ToString(), calcTimePeriod.End.Value.ToString(), branch_no, branch_list, oper_id, 0).ToJson();
            }
            catch (Exception err)
            {
                // Because the success path returns from inside try, this catch is the only place a
                // failure response is built for this operation.
                GlobalHelper._Global.WriteLogEvent("get_omc_sale_amt_total", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                return result.ToJson();
            }
        }

        /// <summary>
        /// 重点监控-vip未消费人数
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_vip_count?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_vip_count(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;
            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                int userExists = UserCache.GetUserCache(identity) == null ? 0 : 1; ;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = false;
                    result.code = -1;
                    result.msg = "用户信息错误，请联系客服";
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // GetAddVipCount gets the bounds as ToString() text, like
                    // get_omc_sale_amt_total, rather than as the values the first six endpoints
                    // pass, so its helper must parse that text.
                    res = BLL.Monitoer.MonitoerHelper.GetAddVipCount(type, calcTimePeriod.Start.Value.ToString(), calcTimePeriod.End.Value.ToString(), branch_no, branch_list).ToJson();
                }

            }
            catch (Exception err)
            {
                // As elsewhere, the exception is logged with its full text and the caller gets
                // success false without a code.
                GlobalHelper._Global.WriteLogEvent("get_omc_vip_count", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                res = result.ToJson();
            }
            return res;
        }

        /// <summary>
        /// 重点监控-会员消费统计
        /// </summary>
        [WebGet(UriTemplate = "/get_omc_sale_item_total?type={type}&date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}",
           BodyStyle = WebMessageBodyStyle.Bare,
           ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        public string get_omc_sale_item_total(string type, string date_period, string branch_no, string branch_list, string identity)
        {
            DateRange calcTimePeriod = new DateRange();
            string res;
            LogUtil.DebugDebugInfo(System.Environment.StackTrace, "monitoer");
            try
            {
                int userExists = UserCache.GetUserCache(identity) == null ? 0 : 1; ;//0运维账号不存在,1存在
                if (userExists == 0)
                {
                    MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                    result.success = false;
                    result.code = -1;
                    result.msg = "用户信息错误，请联系客服";
                    res = result.ToJson();
                }
                else
                {
                    //连接目标数据库获取结果集并返回
                    calcTimePeriod = CalcDateRnage(date_period);
                    // Same argument shape as get_omc_vip_count, with string-form bounds, type
                    // forwarded as is and no oper_id; the helper alone decides what rows come
                    // back.
                    res = BLL.Monitoer.MonitoerHelper.GetSaleItemTotalTop10(type, calcTimePeriod.Start.Value.ToString(), calcTimePeriod.End.Value.ToString(), branch_no, branch_list).ToJson();
                }

            }
            catch (Exception err)
            {
                // Failures of this endpoint are logged under get_omc_sale_item_total and answered
                // with the shared generic failure result.
                GlobalHelper._Global.WriteLogEvent("get_omc_sale_item_total", "发生异常：" + err.ToString());
                MonitoerInfo.MonitoerResult result = new MonitoerInfo.MonitoerResult();
                result.success = false;
                result.msg = "运维账号验证错误。";
                res = result.ToJson();
            }
            // The JSON is either the helper's result or one of two MonitoerResult failure shapes,
            // which callers can tell apart by code: -1 for an unrecognized identity, unset for an
            // exception.
            return res;
        }
    }
}
