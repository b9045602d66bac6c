/*
 * Exposes WCF REST endpoints that read and change report templates, options and items, and return
 * monitoring data. Most handlers first record a timestamp with GlobalHelper._Global.debugSet, then
 * pass their arguments to MonitoerHelper or ServerHelper and turn the returned result into a JSON
 * string with toJson. Each handler except GetNoTigerMonitoerData catches its own exceptions and
 * returns a MonitoerResult whose return value is false, so the caller gets a JSON error instead of
 * a service fault. Only OMCSetTemplate reads a POST body; the other handlers take their arguments
 * from the query string through UriTemplate.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.Serialization.Json;
using System.Data.SqlClient;
using Newtonsoft.Json;
using LitJson;
using System.Security.Cryptography;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Models.MonitoerInfo;
using Tiger.MiddleWare.Service.BLL.Monitoer;
using System.Collections.Specialized;
using System.Web;

namespace Tiger.MiddleWare.Service {
    public partial class TigerAppService {

        /// <summary>
        /// Always answers with a success result and does no check of its own; the identity argument
        /// is only passed to the debug log.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCVerifyRegisterInfo?identity={identity}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCVerifyRegisterInfo(string identity) {
            // The timestamp is taken before the try block, so an exception thrown by debugSet
            // itself is not turned into a JSON error.
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                // The shared obj_lock field makes concurrent calls to this endpoint run one at a
                // time, both the logging and the building of the result.
                lock (obj_lock) {
                    // An identity that is missing or empty is not logged, but the request still
                    // succeeds.
                    if (!string.IsNullOrEmpty(identity)) {
                        SecurityHelper.showDebugLog(HttpContext.Current, identity);
                    }

                    // This result is built and serialized inside the lock, so the lock is released
                    // only after the JSON string exists.
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(true);
                    return monitoerResult.toJson();
                }
            } catch (Exception ex) {
                // This catch puts the full exception text into the response. The other handlers
                // log the exception and return a fixed message.
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg(ex.ToString());
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Gets one option by its key through MonitoerHelper.GetOption and serializes the result it
        /// returns. Whether a missing key counts as an error is up to that helper.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCGetOption?option_key={option_key}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCGetOption(string option_key) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetOption(option_key).toJson();

            } catch (Exception ex) {
                // Writes the full exception to the debug log under a fixed label. The caller only
                // sees the fixed message set below.
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// com_no is bound from the query string as an int before this body runs. The template
        /// lookup itself happens in MonitoerHelper.GetTemplate.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCGetTemplate?com_no={com_no}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCGetTemplate(int com_no) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetTemplate(com_no).toJson();

            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Takes screen_no as a raw string and passes it on unchanged, so any parsing or validation
        /// happens in the helper.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/GetTemplateByScreenNo?screen_no={screen_no}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetTemplateByScreenNo(string screen_no) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetTemplateByScreenNo(screen_no).toJson();

            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Puts the value returned by ServerHelper.GetDatabaseConnection for the global path into
        /// the response. Any caller of this GET endpoint receives that value.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/GetDatabaseConnection", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDatabaseConnection() {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(true);
                // The value is placed in the result through setComputenName, so clients read it
                // from the field that setter fills.
                monitoerResult.setComputenName(ServerHelper.GetDatabaseConnection(GlobalHelper._Global.getGlobalPath()));
                return monitoerResult.toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Deletes the template with the given com_no by calling MonitoerHelper.DelTemplate, and
        /// returns that helper's result as it is.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCDelTemplate?com_no={com_no}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCDelTemplate(int com_no) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.DelTemplate(com_no).toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "OMCGetItems" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Creates a template from its name and its integer type. Any check for duplicate or empty
        /// names is left to MonitoerHelper.AddTemplate.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCAddTemplate?template_name={template_name}&template_type={template_type}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCAddTemplate(string template_name, int template_type) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.AddTemplate(template_name, template_type).toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// 设置报表模板
        /// </summary>
        [OperationContract, WebInvoke(UriTemplate = "OMCSetTemplate", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCSetTemplate(System.IO.Stream stream) {
            // json is only assigned in the catch block, so the final return gives back the error
            // JSON. Every successful or rejected path returns earlier from inside the try.
            string json = string.Empty;

            try {
                GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
                // Reads the whole request body as text, then closes the reader before parsing. The
                // body is expected to be a JSON object whose fields are read by name below.
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                string jsonStr = reader.ReadToEnd();
                reader.Close();
                // The parsed result is cast to NameValueCollection. If the body does not yield
                // one, the cast throws, and the catch answers "Web服务异常".
                NameValueCollection nvc = (NameValueCollection)jsonStr.FromJson();
                string com_no = nvc["com_no"];
                // First all five fields are checked for presence, in a fixed order, and only then
                // are any of them parsed. The first field that is missing or empty decides the
                // error message, so a body lacking both com_desc and com_sql reports only
                // com_desc.
                if (string.IsNullOrEmpty(com_no)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_no不能为空");
                    return monitoerResult.toJson();
                }
                string com_desc = nvc["com_desc"];
                if (string.IsNullOrEmpty(com_desc)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_desc不能为空");
                    return monitoerResult.toJson();
                }

                string com_coordinate = nvc["com_coordinate"];
                if (string.IsNullOrEmpty(com_coordinate)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_coordinate不能为空");
                    return monitoerResult.toJson();
                }

                string com_sql = nvc["com_sql"];
                if (string.IsNullOrEmpty(com_sql)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_sql不能为空");
                    return monitoerResult.toJson();
                }

                string com_sql_param = nvc["com_sql_param"];
                if (string.IsNullOrEmpty(com_sql_param)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_sql_param不能为空");
                    return monitoerResult.toJson();
                }

                // com_no must be an integer after the presence check. For example, com_no "12"
                // gives modify = 12, while "12a" or "" stops here or earlier with an error.
                int modify;
                if (!int.TryParse(com_no, out modify)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_no必须是整数");
                    return monitoerResult.toJson();
                }

                int com_sql_value;
                // com_sql is also parsed as an integer, and the result is passed on as a numeric
                // value rather than as SQL text. For example, com_sql "3" gives 3, while "select"
                // is rejected with "com_sql必须是整数".
                if (!int.TryParse(com_sql, out com_sql_value)) {
                    MonitoerResult monitoerResult = new MonitoerResult();
                    monitoerResult.setReturnValue(false);
                    monitoerResult.setErrorMsg("com_sql必须是整数");
                    return monitoerResult.toJson();
                }

                // The arguments go in this order: template number, com_sql value, description,
                // coordinate, and parameter string. com_desc, com_coordinate and com_sql_param are
                // passed as the raw strings from the body.
                return MonitoerHelper.SetTemplate(modify, com_sql_value, com_desc, com_coordinate, com_sql_param).toJson();
            } catch (Exception ex) {
                // Covers failures in reading the stream, in parsing the JSON, in the cast, and in
                // SetTemplate. All of them produce the same response, with only the log showing
                // the cause.
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "OMCSetTemplate异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("Web服务异常");
                json = monitoerResult.toJson();
            }
            return json;
        }

        /// <summary>
        /// Takes no arguments and calls the overload of GetTemplate that has no parameters, so the
        /// full set comes from the helper.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCGetTemplates", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCGetTemplates() {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetTemplate().toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "异常" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Paging and filtering are passed through unchanged. pageIndex and pageSize are not
        /// range-checked here, so zero or negative values reach GetItems as they are.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCGetItems?pageIndex={pageIndex}&pageSize={pageSize}&sqlWhere={sqlWhere}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCGetItems(int pageIndex, int pageSize, string sqlWhere) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                // sqlWhere is handed to GetItems exactly as it arrived in the query string, with
                // no change in this method.
                return MonitoerHelper.GetItems(pageIndex, pageSize, sqlWhere).toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "OMCGetItems" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Takes the same pageIndex, pageSize and sqlWhere arguments as OMCGetItems but calls
        /// GetItemFulls. It forwards them in the same way and handles failures the same way.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/GetItemFulls?pageIndex={pageIndex}&pageSize={pageSize}&sqlWhere={sqlWhere}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetItemFulls(int pageIndex, int pageSize, string sqlWhere) {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetItemFulls(pageIndex, pageSize, sqlWhere).toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "OMCGetItems" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Returns the item classes from MonitoerHelper.GetItemClass, serialized the same way as
        /// the other read endpoints.
        /// </summary>
        [OperationContract, WebGet(UriTemplate = "/OMCGetItemClass", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OMCGetItemClass() {
            GlobalHelper._Global.debugSet(DateTime.Now.ToString("yyyy-MM-dd HH:MM:ss:fff"));
            try {
                return MonitoerHelper.GetItemClass().toJson();
            } catch (Exception ex) {
                GlobalHelper._Global.writeDebugLog("未捕获异常:", "OMCGetItems" + ex.ToString());
                MonitoerResult monitoerResult = new MonitoerResult();
                monitoerResult.setReturnValue(false);
                monitoerResult.setErrorMsg("系统异常,请联系技术人员");
                return monitoerResult.toJson();
            }
        }

        /// <summary>
        /// Unlike the other endpoints, this one returns a typed W82NewRetMsg that WCF serializes
        /// itself. It records no debug timestamp and catches no exceptions.
        /// </summary>
        [WebGet(UriTemplate = "/GetNoTigerMonitoerData?ip={ip}&mac={mac}&markStr={markStr}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract]
        public W82NewRetMsg GetNoTigerMonitoerData(string ip, string mac, string markStr)
        {
            // Any exception thrown by the helper is not caught here and reaches the WCF runtime
            // instead of becoming a JSON error result.
            return MonitoerHelper.GetNoTigerMonitoerData(ip, mac, markStr);
        }
    }
}
