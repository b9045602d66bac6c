/*
 * Exposes the JSON-over-HTTP operations of the partial TigerAppService class that front
 * MonitoerHelper: template items, template and screen properties, images, options, branch info and
 * sales reports. Every operation first adds a CORS header, then checks its inputs, calls one
 * MonitoerHelper method and serializes the returned model with JSONHelper.ModelToJson. Any
 * exception is written to the trace through GlobalHelper._Global.Trace and answered with a
 * MonitoerResult whose success is false and message is 系统错误. The two POST operations read the raw
 * body and parse it as URL-encoded form fields. The report operations turn a date_period code into
 * a DateRange through CalcDateRnage, and two of them first gate the request by passing the local
 * "proj_type" value and the caller's identity to GameOver.IntSafeExchange.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Web;
using System.Web.SessionState;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.MonitoerInfo;
using Tiger.MiddleWare.Service.BLL.Monitoer;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using Tiger.Global;
using Tiger.Utility;
using Tiger.NewHandler;
using Tiger.App.Service.Models;
#region 同业模块的引用
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Web;
using System.Web.Services;
using Tiger.MiddleWare.Service.Common;

#endregion
namespace Tiger.MiddleWare.Service
{
    // 注意: 如果更改此处的类名“TigerAppService”，还必须更新 Web.config 中对“TigerAppService”的引用。
    public partial class TigerAppService
    {
        #region Rest模式O2O


        #region Monitoer相关的查询, GET请求
        /// <summary>
        /// Adds items to a template. The body carries an inputstr field holding a JSON table of
        /// items and a template field holding the template number. Only each row's item_no column
        /// is forwarded to MonitoerHelper.AddTmeplateItem, as one comma-joined string.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "OMCAddTmeplateItem", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
            , ResponseFormat = WebMessageFormat.Json)]
        public String OMCAddTmeplateItem(Stream stream)
        {
            NameValueCollection values;
            String input_str;
            String template_no;
            String result;

            // The wildcard Access-Control-Allow-Origin header lets browser pages from any origin
            // read the response. It is added before the try block, so it is present on error
            // replies as well.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                // The body is read to the end as one string because the operation is bare. The
                // reader is closed once the text is held.
                StreamReader sr = new StreamReader(stream);
                string body = sr.ReadToEnd();
                sr.Close();
                // ParseQueryString treats the body as form data such as "inputstr=...&template=3",
                // not as JSON, whatever RequestFormat says. A missing field reads back as null,
                // which the IsNullOrEmpty checks below catch.
                values = HttpUtility.ParseQueryString(body);
                input_str = values["inputstr"];
                if (string.IsNullOrEmpty(input_str))
                {
                    Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                    monitoerResult.success = false;
                    monitoerResult.message = "请传入模板项数据";
                    result = JSONHelper.ModelToJson(monitoerResult);
                }
                else
                {
                    // The template number is checked only after inputstr has passed, so a request
                    // missing both fields reports only the missing item data.
                    template_no = values["template"];
                    if (string.IsNullOrEmpty(template_no))
                    {
                        Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                        monitoerResult.success = false;
                        monitoerResult.message = "请传入模板编号";
                        result = JSONHelper.ModelToJson(monitoerResult);
                    }
                    else
                    {
                        //JSON字符串解析成dataTable
                        DataTable dtTemplateItem = JSONHelper.JSONStringToDataTable(input_str);
                        // Convert.ToInt32 throws on a non-numeric template, and so does a table
                        // with no item_no column; both end in the catch block with 系统错误. Example:
                        // rows whose item_no values are 5 and 7 are sent as "5,7".
                        result = JSONHelper.ModelToJson(MonitoerHelper.AddTmeplateItem(Convert.ToInt32(template_no), string.Join(",", dtTemplateItem.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["item_no"])))));
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry holds the full exception text, while the caller only sees the
                // generic message below.
                GlobalHelper._Global.Trace("error", "OMC接口异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                result = JSONHelper.ModelToJson(monitoerResult);
            }
            return result;
        }
        /// <summary>
        /// 获取模板属性
        /// </summary>
        /// <returns></returns>  
        [OperationContract]
        [WebGet(UriTemplate = "/OMCGetTemplateProperty?template_no={template_no}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
            , ResponseFormat = WebMessageFormat.Json)]
        public String OMCGetTemplateProperty(String template_no)
        {
            // CORS header for the template property lookup, added before any work so failures
            // carry it too.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {               
                // template_no is passed on as the raw query string, unchecked. Any validation or
                // parsing is left to MonitoerHelper.GetTemplateProperty.
                return JSONHelper.ModelToJson(MonitoerHelper.GetTemplateProperty(template_no));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "OMC接口异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                return JSONHelper.ModelToJson(monitoerResult);
            }
        }
        /// <summary>
        /// 获取通告栏内容
        /// </summary>
        /// <returns></returns>  
        [OperationContract]
        [WebGet(UriTemplate = "/OMCGetBoothInfo?screen_no={screen_no}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
              , ResponseFormat = WebMessageFormat.Json)]
        public String OMCGetBoothInfo(String screen_no)
        {
            // Same CORS handling as the other GET operations.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                // The screen number from the query string goes straight to GetScreenProperty. The
                // model it returns is serialized as is.
                return JSONHelper.ModelToJson(MonitoerHelper.GetScreenProperty(screen_no));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "OMC接口异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                return JSONHelper.ModelToJson(monitoerResult);
            }
        }
        /// <summary>
        /// 查询图片地址
        /// </summary>
        /// <param name="image_no"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/OMCGeImage?image_no={image_no}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
              , ResponseFormat = WebMessageFormat.Json)]
        public String OMCGeImage(int image_no)
        {
            // CORS header for the image lookup.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {               
                // image_no reaches this method already typed as int by the URI template binding.
                // It is handed to GetImages unchanged.
                return JSONHelper.ModelToJson(MonitoerHelper.GetImages(image_no));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "OMC接口异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                return JSONHelper.ModelToJson(monitoerResult);
            }
        }
        /// <summary>
        /// Deletes the option named by option_key through a GET request. The key is passed on
        /// unchecked, and the helper's result model is returned as JSON.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/OMCDelOption?option_key={option_key}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
              , ResponseFormat = WebMessageFormat.Json)]
        public String OMCDelOption(String option_key)
        {
            // CORS header added ahead of the delete call.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                // A thrown error in DelOption is logged and turned into the generic failure reply
                // below.
                return JSONHelper.ModelToJson(MonitoerHelper.DelOption(option_key));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "OMC接口异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                return JSONHelper.ModelToJson(monitoerResult);
            }
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "OMCSetOption", Method = "POST", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare
         , ResponseFormat = WebMessageFormat.Json)]
        public String OMCSetOption(Stream stream)
        {
            String body;
            String option_type;
            String option_key;
            String option_value;
            // result starts as an empty string so it is definitely assigned on every path before
            // the final return.
            String result="";

            try
            {
                // Unlike the other operations, this one adds the CORS header inside the try block,
                // alongside the body read.
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
                StreamReader sr = new StreamReader(stream);
                body = sr.ReadToEnd();
                sr.Close();

                // Form-encoded body fields: option_type, option_key and option_value.
                NameValueCollection values = HttpUtility.ParseQueryString(body);

                option_type = values["option_type"];
                option_key = values["option_key"];
                //option_key未传入时，默认使用option_type
                if (string.IsNullOrEmpty(option_key))
                {
                    // The fallback runs before option_type is checked. Example: option_type=A with
                    // no option_key stores under key A. If both are empty, the check below rejects
                    // the request.
                    option_key = option_type;
                }
                option_value = values["option_value"];
                // option_value is not required, so an empty or null value is passed to SetOption
                // as is.
                if (string.IsNullOrEmpty(option_type))
                {
                    Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                    monitoerResult.success = false;
                    monitoerResult.message = "请传入参数类型";
                    result = JSONHelper.ModelToJson(monitoerResult);
                }
                else
                {
                    // All three fields are forwarded in type, key, value order.
                    result = JSONHelper.ModelToJson(MonitoerHelper.SetOption(option_type, option_key, option_value));
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "OMCSetOption异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                result = JSONHelper.ModelToJson(monitoerResult);
            }
            return result;
        }


        /// <summary>
        /// 解析时间参数
        /// </summary>
        /// <param name="datePeriod"></param>
        /// <returns></returns>
        private DateRange CalcDateRnage(string datePeriod)
        {
            // Maps a two-character period code to a start and end date. Both ends are midnight
            // dates taken from TimeHelper.GetDateTimeNow(), and both count as days of the range.
            DateRange range;
            if (string.IsNullOrEmpty(datePeriod))
            {
                // An empty or null code means today, the same as "01".
                datePeriod = "01";
            }
            // .Date drops the time of day, so every range below is made of whole days.
            DateTime today = TimeHelper.GetDateTimeNow().Date;
            switch (datePeriod)
            {
                case "01": // 本日
                    range = new DateRange(today, today);
                    break;

                // Three days counting today: the start is two days back.
                case "02": // 近三天
                    range = new DateRange(today.AddDays(-2), today);
                    break;

                case "03": // 上周
                    // (DayOfWeek + 6) % 7 counts days since Monday, because .NET numbers Sunday as
                    // 0. On a Wednesday (3) that gives 2, so Monday is today minus 2. On a Sunday
                    // (0) it gives 6, so Monday is six days back.
                    DateTime thisMonday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                    // Previous Monday through the Sunday before this Monday: a full seven-day week
                    // that never includes today.
                    range = new DateRange(thisMonday.AddDays(-7), thisMonday.AddDays(-1));
                    break;

                case "04": // 上个月
                    // The first of this month minus one day is the last day of the previous month.
                    // This handles year rollover, since January steps back to the last day of
                    // December.
                    DateTime thisMonthEndDay = new DateTime(today.Year, today.Month, 1).AddDays(-1);
                    // AddDays(1 - Day) steps back to the first of that month. Example: if the
                    // month ends on day 30, the start is end minus 29 days.
                    range = new DateRange(thisMonthEndDay.AddDays(1 - thisMonthEndDay.Day), thisMonthEndDay);
                    break;

                case "05": // 本周
                    // The Sunday just before this week's Monday. When today is Monday, the offset
                    // is 0 and this is yesterday.
                    DateTime LastSunday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7) - 1);
                    // Adding one day gives this week's Monday, so the range runs Monday through
                    // today. On a Monday it is today only.
                    range = new DateRange(LastSunday.AddDays(1), today);
                    break;

                case "06": // 近一月
                    // Thirty days counting today, not a calendar month.
                    range = new DateRange(today.AddDays(-29),today);
                    break;
                default:
                    // Any code outside "01" to "06" yields a null range rather than an exception.
                    range = null;
                    break;
            }
            return range;
        }

        /// <summary>
        /// 查询门店信息
        /// </summary>
        /// <param name="option_key"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_branch_info?option_key={option_key}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public String get_omc_branch_info(string option_key)
        {
            // CORS header for the branch info lookup.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                // option_key is forwarded unchecked to GetBranchInfo.
                return JSONHelper.ModelToJson(MonitoerHelper.GetBranchInfo(option_key));
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.Trace("error", "get_omc_branch_info异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                return JSONHelper.ModelToJson(monitoerResult);
            }
        }

        /// <summary>
        /// 查询采购订单
        /// </summary> 
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_purchase_order?date_period={date_period}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public String get_omc_purchase_order(string date_period, string branch_no, string branch_list, string identity)
        {
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                string result;
                //门店需要的报表参数要求
                if (GameOver.IntSafeExchange(GlobalHelper._GlobalSV.LocalData("proj_type"), identity))
                {
                    // This runs only when the identity gate passes. The period code is then turned
                    // into concrete dates.
                    DateRange dateRange = CalcDateRnage(date_period);
                    DateTime? startTime = dateRange.Start;
                    DateTime? endTime = dateRange.End;
                    // .Value unwraps the nullable start and end. The dates go to GetPurchaseOrder
                    // together with the branch number and branch list strings, unparsed.
                    result = JSONHelper.ModelToJson(MonitoerHelper.GetPurchaseOrder(startTime.Value, endTime.Value, branch_no, branch_list));
                    return result;
                }
                else
                {
                    // When the gate fails, the reply carries code -1 as well as success false,
                    // which lets callers tell a rejected identity from the generic error, whose
                    // code is not set.
                    Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                    monitoerResult.success = false;
                    monitoerResult.code = -1;
                    monitoerResult.message = "请传入正确的门店机构标识";
                    result = JSONHelper.ModelToJson(monitoerResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The log label names this operation, so entries can be told apart from those of
                // the template operations.
                GlobalHelper._Global.Trace("error", "get_omc_purchase_order异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                var result = JSONHelper.ModelToJson(monitoerResult);
                return result;
            }
        }

        /// <summary>
        /// 业绩概况---付款方式比例
        /// </summary>
        /// <param name="date_period"></param>
        /// <param name="top"></param>
        /// <param name="branch_no"></param>
        /// <param name="branch_list"></param>
        /// <param name="identity"></param>
        /// <param name="oper_id"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_pay_way?date_period={date_period}&top={top}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}&oper_id={oper_id}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public String get_omc_pay_way(string date_period, int top, string branch_no,string branch_list,string identity,string oper_id)
        {
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            {
                try
                {
                    // An empty or missing oper_id becomes "0" before it is passed on.
                    if (string.IsNullOrEmpty(oper_id)==true)
                    {
                        oper_id = "0";
                    }
                    //移动端总部占用,oper_id舍弃使用
                    DateRange dateRange = CalcDateRnage(date_period);
                    // Unlike the purchase order and branch sale operations, this one has an
                    // identity parameter but never checks it, so the date range is always
                    // computed.
                    DateTime? startTime = dateRange.Start;
                    DateTime? endTime = dateRange.End;
                    // top, the branch arguments and oper_id are forwarded, followed by a literal 0
                    // as the last argument of GetPayWay.
                    return JSONHelper.ModelToJson(MonitoerHelper.GetPayWay(startTime.Value,endTime.Value,top, branch_no, branch_list, oper_id,0));
                }
                catch (Exception ex)
                {
                    // Errors here, including any from a date_period code CalcDateRnage does not
                    // recognise, end in the generic failure reply.
                    GlobalHelper._Global.Trace("error", "get_omc_pay_way异常:" + ex.ToString());
                    Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                    monitoerResult.success = false;
                    monitoerResult.message = "系统错误";
                    return JSONHelper.ModelToJson(monitoerResult);
                }
            }
        }

        /// <summary>
        /// 业绩概况---门店列表
        /// </summary>
        /// <param name="date_period"></param>
        /// <param name="top"></param>
        /// <param name="branch_no"></param>
        /// <param name="branch_list"></param>
        /// <param name="identity"></param>
        /// <returns></returns>
        [OperationContract]
        [WebGet(UriTemplate = "/get_omc_branch_sale?date_period={date_period}&top={top}&branch_no={branch_no}&branch_list={branch_list}&identity={identity}", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public String get_omc_branch_sale(string date_period, int top,string branch_no, string branch_list, string identity)
        {
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            try
            {
                string result;
                //门店需要的报表参数要求
                if (GameOver.IntSafeExchange(GlobalHelper._GlobalSV.LocalData("proj_type"), identity))
                {
                    // The identity gate passed: the period code is resolved the same way as for
                    // purchase orders.
                    DateRange dateRange = CalcDateRnage(date_period);
                    DateTime? startTime = dateRange.Start;
                    DateTime? endTime = dateRange.End;
                    // top is passed to GetBranchSale as bound from the query string, together with
                    // the date range and the branch filters.
                    result = JSONHelper.ModelToJson(MonitoerHelper.GetBranchSale(startTime.Value, endTime.Value, top, branch_no, branch_list));
                    return result;
                }
                else
                {
                    // A failed gate returns code -1 and the same branch identity message as
                    // get_omc_purchase_order.
                    Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                    monitoerResult.success = false;
                    monitoerResult.code = -1;
                    monitoerResult.message = "请传入正确的门店机构标识";
                    result = JSONHelper.ModelToJson(monitoerResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Logged under this operation's name, then answered with the generic 系统错误 result.
                GlobalHelper._Global.Trace("error", "get_omc_branch_sale异常:" + ex.ToString());
                Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult monitoerResult = new Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult();
                monitoerResult.success = false;
                monitoerResult.message = "系统错误";
                var result = JSONHelper.ModelToJson(monitoerResult);
                return result;
            }
        }
        #endregion
        #endregion


    }
}
