/*
 * Exposes WCF operations that mostly pass their arguments straight to static helpers
 * (MonitoerHelper, DateRangeUtil, WebServiceHelper, TigerActionHandler), or to a business object
 * created new for each call, and return that result unchanged. The monitoring queries hand back
 * the Result type, and several string endpoints share one path: URL-decode the command, dispatch
 * it, log any exception and answer with an empty string. New45000031 is the one asynchronous
 * operation. It returns a GUID at once and runs an HTTP call on a separate thread, storing the
 * outcome in the shared GlobalHelper.transfer_http_result under that GUID for the client to look
 * up later.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Result = Tiger.MiddleWare.Models.MonitoerInfo.MonitoerResult;
using System.Data;
using System.Text;
using System.Threading;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL.Monitoer;
using Tiger.MiddleWare.Service.BLL.WebServer;
using Tiger.MiddleWare.Models;
using Newtonsoft.Json;
using Tiger.NewHandler.Handler;
using Tiger.Utility;
using Tiger.MiddleWare.Service.BLL;
using System.Collections.Generic;
using Tiger.Global;
using System.Web.Services.Protocols;
using System.Web;
using System.Management;

namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        #region 监控

        /// <summary>
        /// Template fields are forwarded unchanged; any validation of the numbers or text happens
        /// inside MonitoerHelper, not here.
        /// </summary>
        [OperationContract]
        public Result SetTemplate(int com_no, int template_type, string template_no, string template_name, string template_desc)
        {
            return MonitoerHelper.SetTemplate(com_no, template_type, template_no, template_name, template_desc);
        }

        [OperationContract]
        public Result GetTemplate()
        {
            return MonitoerHelper.GetTemplate();
        }

        /// <summary>
        /// Paging values and the search key pass through as given, so range checks on pageIndex and
        /// pageSize, if any, belong to MonitoerHelper.
        /// </summary>
        [OperationContract]
        public Result GetItems(int pageIndex, int pageSize, string key)
        {
            return MonitoerHelper.GetItems(pageIndex, pageSize, key);
        }


        [OperationContract]
        public Result GetItemClass()
        {
            return MonitoerHelper.GetItemClass();
        }

        [OperationContract]
        public Result AddTmeplateItem(int template_no, string item_no)
        {
            return MonitoerHelper.AddTmeplateItem(template_no, item_no);
        }


        [OperationContract]
        public Result GetTemplateProperty(string template_no)
        {
            return MonitoerHelper.GetTemplateProperty(template_no);
        }

        [OperationContract]
        public Result GetScreenProperty(string screen_no)
        {
            return MonitoerHelper.GetScreenProperty(screen_no);
        }


        [OperationContract]
        public Result GetImages(int image_no)
        {
            return MonitoerHelper.GetImages(image_no);
        }

        [OperationContract]
        public Result DelOption(string option_type)
        {
            return MonitoerHelper.DelOption(option_type);
        }

        [OperationContract]
        public Result SetOption(string option_type, string user_id, string option_value)
        {
            return MonitoerHelper.SetOption(option_type, user_id, option_value);
        }

        /// <summary>
        /// Each date-range operation builds its Result from the date the caller supplies rather
        /// than from the server clock, so the same input date always asks DateRangeUtil for the
        /// same range.
        /// </summary>
        [OperationContract]
        public Result GetThisDay(DateTime date)
        {
            return DateRangeUtil.GetThisDay(date);
        }

        [OperationContract]
        public Result GetThisWeek(DateTime date)
        {
            return DateRangeUtil.GetThisWeek(date);
        }

        [OperationContract]
        public Result GetLastWeek(DateTime date)
        {
            return DateRangeUtil.GetLastWeek(date);
        }

        [OperationContract]
        public Result GetThisMonth(DateTime date)
        {
            return DateRangeUtil.GetThisMonth(date);
        }

        [OperationContract]
        public Result GetNear7days(DateTime date)
        {
            return DateRangeUtil.GetNear7days(date);
        }

        [OperationContract]
        public Result GetBranchInfo(string folio)
        {
            return MonitoerHelper.GetBranchInfo(folio);
        }

        #endregion

        /// <summary>
        /// The check runs against the session manager instance that arrives as an operation
        /// argument, and its VerifySession answer is returned as is.
        /// </summary>
        [OperationContract]
        public bool VerifySession(OMCSessionManager sessionBL, string session)
        {
            return sessionBL.VerifySession(session);
        }

        [OperationContract]
        public Result GetPurchaseOrder(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            return MonitoerHelper.GetPurchaseOrder(begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetBranchSale(DateTime begin_date, DateTime end_date, int top, string language, string branch_id)
        {
            return MonitoerHelper.GetBranchSale(begin_date, end_date, top, language, branch_id);
        }

        [OperationContract]
        public Result GetGuestTotal(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            // The helper's first argument is filled with null here; only the date range, language
            // and branch come from the caller.
            return MonitoerHelper.GetGuestTotal(null, begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetGuestHourTotal(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            return MonitoerHelper.GetGuestHourTotal(begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetGuestVipCompareTotal(DateTime begin_date, DateTime end_date, string language, string branch_id, string guset_type, string option_value)
        {
            // Both leading helper arguments are null; the helper receives only the dates, language
            // and branch.
            return MonitoerHelper.GetGuestVipCompareTotal(null, null, begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetYHTotal(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            // Same pattern as GetGuestTotal: a null first argument followed by the caller's range,
            // language and branch.
            return MonitoerHelper.GetYHTotal(null, begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetPSTotal(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            return MonitoerHelper.GetPSTotal(null, begin_date, end_date, language, branch_id);
        }

        [OperationContract]
        public Result GetPSAmountTotal(DateTime begin_date, DateTime end_date, string language, string branch_id)
        {
            return MonitoerHelper.GetPSAmountTotal(null, begin_date, end_date, language, branch_id);
        }

        /// <summary>
        /// Period values arrive as strings and are passed through without parsing, so their format
        /// is whatever MonitoerHelper expects.
        /// </summary>
        [OperationContract]
        public Result GetAddVipCount(string now, string month, string year, string language, string branch_id)
        {
            return MonitoerHelper.GetAddVipCount(now, month, year, language, branch_id);
        }

        [OperationContract]
        public Result GetSaleItemTotalTop10(string now, string month, string year, string language, string branch_id)
        {
            return MonitoerHelper.GetSaleItemTotalTop10(now, month, year, language, branch_id);
        }

        [OperationContract]
        public Result GetSaleClsTotalTop10(string now, string month, string year, string language, string branch_id)
        {
            return MonitoerHelper.GetSaleClsTotalTop10(now, month, year, language, branch_id);
        }

        [OperationContract]
        public Result GetPriceShow(int template_no, int page, int pagesize, string language, string branch_id)
        {
            return MonitoerHelper.GetPriceShow(template_no, page, pagesize, language, branch_id);
        }


        /// <summary>
        /// The WebInvoke attribute also makes this operation reachable as an HTTP POST, in addition
        /// to the SOAP contract.
        /// </summary>
        [WebInvoke(Method = "POST")]
        [OperationContract]
        public string RalvoRixVIP(string cmd)
        {
            try
            {
                // The command arrives URL-encoded and must be decoded before dispatch. DoVipWork
                // takes it by ref, but any rewrite it makes only changes this local parameter and
                // never reaches the caller.
                cmd = HttpUtility.UrlDecode(cmd);
                return WebServiceHelper.DoVipWork(ref cmd);
            }
            catch (Exception ex)
            {
                // The log source is the method name joined directly to
                // "TigerAppService/PublicErrorLog". The client gets "" instead of a fault, so an
                // empty reply is the only sign of failure.
                GlobalHelper._Global.WriterErrorLogToDataBase("RalvoRixVIP" + "TigerAppService/PublicErrorLog", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Follows the same decode, dispatch and log path as RalvoRixVIP, differing only in the log
        /// source name.
        /// </summary>
        [OperationContract]
        public string Tiger_App_Service_DataGet(string cmd, string user_id, string session)//data kernel
        {
            try
            {
                cmd = HttpUtility.UrlDecode(cmd);
                return WebServiceHelper.DoVipWork(ref cmd);
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Tiger_App_Service_DataGet" + "TigerAppService/PublicErrorLog", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// A third entry point onto the same decode and DoVipWork path, with its own name in the
        /// error log.
        /// </summary>
        [OperationContract]
        public string ostosi_app_web_data_get(string cmd, string user_id, string session)//data kernel
        {
            try
            {
                cmd = HttpUtility.UrlDecode(cmd);
                return WebServiceHelper.DoVipWork(ref cmd);
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("ostosi_app_web_data_get" + "TigerAppService/PublicErrorLog", ex.ToString());
                return "";
            }
        }


        /// <summary>
        /// All ten arguments go to TigerActionBackByte in order, and its byte array is returned;
        /// the next operation has an identical body.
        /// </summary>
        [OperationContract]
        public byte[] RalvoRix_TigerService_GetData(string _provider, string _app_path, string _app_type, string _interface, string _client, string _method_name, string _request_data, string _content_type, byte[] _binary_data, byte[] _password)
        {
            return TigerActionHandler.TigerActionBackByte(_provider, _app_path, _app_type, _interface, _client, _method_name, _request_data, _content_type, _binary_data, _password);
        }


        [OperationContract]
        public byte[] RalvoRix_TigerAppService_GetData(string _provider, string _app_path, string _app_type, string _interface, string _client, string _method_name, string _request_data, string _content_type, byte[] _binary_data, byte[] _password)
        {
            return TigerActionHandler.TigerActionBackByte(_provider, _app_path, _app_type, _interface, _client, _method_name, _request_data, _content_type, _binary_data, _password);
        }



        /// <summary>
        /// Same ten-argument gateway, but the result comes back as a JSON string from
        /// TigerActionBackJson.
        /// </summary>
        [OperationContract]
        public string Tiger_TigerService_GetData_Json(string _provider, string _app_path, string _app_type, string _interface, string _client, string _method_name, string _request_data, string _content_type, byte[] _binary_data, byte[] _password)
        {
            return TigerActionHandler.TigerActionBackJson(_provider, _app_path, _app_type, _interface, _client, _method_name, _request_data, _content_type, _binary_data, _password);
        }

        /// <summary>
        /// Same gateway again, with the string produced by TigerActionBackStr.
        /// </summary>
        [OperationContract]
        public string Tiger_TigerService_GetData_Str(string _provider, string _app_path, string _app_type, string _interface, string _client, string _method_name, string _request_data, string _content_type, byte[] _binary_data, byte[] _password)
        {
            return TigerActionHandler.TigerActionBackStr(_provider, _app_path, _app_type, _interface, _client, _method_name, _request_data, _content_type, _binary_data, _password);
        }



        /// <summary>
        /// Returns a fixed string so a client can confirm the HTTP host answers, without touching
        /// any helper.
        /// </summary>
        [OperationContract]
        public string test()
        {
            return "tiger http server success.";
        }

        /// <summary>
        /// With a null newRetMsg nothing is written, so callers may pass null when they have no
        /// reply object.
        /// </summary>
        protected void SetRetMsg(W82NewRetMsg newRetMsg, int code, string msg)
        {
            if (newRetMsg != null)
            {
                newRetMsg.return_code = code;
                newRetMsg.return_msg = msg;
            }
        }

        /// <summary>
        /// args and args.StatusResult are dereferenced without checks, so both must be non-null. On
        /// failure the rc_fail code and the status message go through WebServiceHelper.SetRetMsg,
        /// and false tells the caller to stop.
        /// </summary>
        protected bool Validation(HttpHandlerArgs args, W82NewRetMsg newRetMsg)
        {
            if (!args.StatusResult.IsOK)
            {
                WebServiceHelper.SetRetMsg(newRetMsg, W82StatusCode.GetCode("rc_fail"), args.GetStatusMsg());
                return false;
            }
            return true;
        }


        private bool _IsDwserver = false;
        private bool _IsCyPos = false;
        private bool _IsIntPos = false;
        public bool StatusResultNoNull { get; set; }

        /// <summary>
        /// A new BLL object is created for every call, so no state carries over between requests.
        /// </summary>
        [OperationContract]
        public List<OMCRegisterInfo> JHWJQueryRegisterInfo(string relacode)
        {
            return new SGFQAOMCollectInfoBLL().QueryRegisterInfo(relacode);
        }

        [OperationContract]
        public List<OMCRegisterInfo> SGFQueryRegisterInfo(Dictionary<string, string> para)
        {
            return new XSallOMCollectInfoBLL().QueryRegisterInfo(para);
        }

        [OperationContract]
        public string OMCGenAccount(Dictionary<string, string> para)
        {
            return new OMCollectInfoBLL().OMCGenAccount(para);
        }

        [OperationContract]
        public string TigerPms_OMCGenAccount(Dictionary<string, string> _request_dic)
        {
            return new OMCollectInfoBLL().TigerPms_OMCGenAccount(_request_dic);
        }

        /// <summary>
        /// Converts the caller's list into a DataTable through BelrovoStandardDM; the table's shape
        /// is decided there.
        /// </summary>
        [OperationContract]
        public DataTable OMCQueryRegisterInfo(List<OMCRegisterInfo> OMCRegisterInfoList)
        {
            return new BelrovoStandardDM().setOMCRegisterInfo(OMCRegisterInfoList);
        }

        /// <summary>
        /// All eight values are forwarded in order to a new JHWJStandMapping, and its string reply
        /// is returned.
        /// </summary>
        [OperationContract]
        public string JHWJGetInfo(string waddress, int wport, string wmethod, int aid, string winfo,
            string relacode, string jointype, string ischeck)
        {
            return new JHWJStandMapping().GetInfo(waddress, wport, wmethod, aid, winfo, relacode, jointype, ischeck);
        }

        /// <summary>
        /// Runs the "GetServiceInfo" command with an empty argument through a fresh
        /// TigerCmdService.
        /// </summary>
        [OperationContract]
        public ServiceInfo GetServiceInfo()
        {
            TigerCmdService tcs = new TigerCmdService();
            TigerCmdInfo rs = tcs.HandleCmd("GetServiceInfo", "");

            // On success ret_obj is cast directly, so a non-ServiceInfo object there throws
            // InvalidCastException. When status0k is false, a default-constructed ServiceInfo is
            // returned instead.
            if (rs.status0k)
            {
                return (ServiceInfo)rs.ret_obj;
            }

            return new ServiceInfo();
        }

        [OperationContract]
        public string DySoapByExec()
        {
            return new DYPos().DySoapByExec();
        }

        /// <summary>
        /// The command and both log file/content pairs go unchanged to a new DYPos instance.
        /// </summary>
        [OperationContract]
        public string DySoapSendDataBack(string cmd_str, string error_log_file, string error_log_content, string invoke_log_file, string invoke_log_content)
        {
            return new DYPos().DySoapSendDataBack(cmd_str, error_log_file, error_log_content,
                invoke_log_file, invoke_log_content);
        }

        [OperationContract]
        public void TestLog(int cycle, int internal_time, string sql_str, string insert_str, string delete_str)
        {
        }


        /// <summary>
        /// A new GUID is produced on each call; nothing is stored.
        /// </summary>
        [OperationContract]
        public System.Guid GetGuid()
        {
            return System.Guid.NewGuid();
        }

        #region 11-02消息通知

        [OperationContract]
        public Result TigerMessageGetSIdInfo(Dictionary<string, string> para)
        {
            return new Result();
        }

        #endregion


        #region 8-7,小助手
        [OperationContract]
        public Result UpdateK5Status(Dictionary<string, string> para)
        {
            return new Result();
        }
        #endregion

        /// <summary>
        /// Returns at once with status OK and a fresh GUID while the HTTP request runs on its own
        /// thread. The client must later read GlobalHelper.transfer_http_result under that GUID to
        /// get the answer.
        /// </summary>
        [OperationContract]
        public Result New45000031(string method, string url, string body, string contentType)
        {
            // This GUID ties the returned Result to the entry the worker thread adds later; it is
            // the only link between the two.
            string guid = Guid.NewGuid().ToString();
            var res = new Result(TigerCore.Status.OK, guid);

            // The lambda captures method, url, body, contentType and guid, so the worker reads the
            // values as they were at the time of the call.
            ThreadStart process = () =>
            {
                try
                {
                    // A null method throws here; the catch below logs it and stores a Code 2
                    // entry, so the GUID still gets a result.
                    string lower_method = method.ToLower();

                    // The method is lower-cased first, so "GET", "Get" and "get" all take this
                    // branch.
                    if (lower_method == "get")
                    {
                        // The URL, the literal "TRANSFER_QUERY_SEPARATOR" and the body are joined
                        // into one string, and the HttpsTls setting comes from the global
                        // middleware arguments.
                        string tr = HttpHelper.GetHttp(url + "TRANSFER_QUERY_SEPARATOR" + body, contentType, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                        // Code 1 marks a completed call, with the raw response text stored beside
                        // it.
                        GlobalHelper.transfer_http_result.Add(guid, new TrasferedRequest(guid) { Code = 1, Response = tr });
                    }
                    else if (lower_method == "TRANSFER_POST_METHOD")
                    {
                        string tr = HttpHelper.PostWebRequest(url, body, contentType, Encoding.UTF8, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                        GlobalHelper.transfer_http_result.Add(guid, new TrasferedRequest(guid) { Code = 1, Response = tr });
                    }
                    else
                    {
                        // Any method without a branch is stored as Code 2, and its response text
                        // names the method received.
                        GlobalHelper.transfer_http_result.Add(guid, new TrasferedRequest(guid) { Code = 2, Response = "TRANSFER_METHOD_ERROR: " + method });
                    }
                }
                catch (Exception ex)
                {
                    // The error log source is the target URL plus "/PublicErrorLog"; then the full
                    // exception text is stored as a Code 2 result under the same GUID.
                    GlobalHelper._Global.WriterErrorLogToDataBase(url + "/PublicErrorLog", ex.ToString());
                    GlobalHelper.transfer_http_result.Add(guid, new TrasferedRequest(guid) { Code = 2, Response = ex.ToString() });
                }
            };

            // A new Thread is a foreground thread unless IsBackground is set, so it keeps the
            // process alive until the HTTP call returns. It is never joined, and no timeout is
            // applied here.
            Thread quest_exec = new Thread(process);
            quest_exec.Start();

            // res is usually returned before the worker finishes, so a lookup right after this
            // call may find no entry for the GUID yet.
            return res;
        }
    }
}
