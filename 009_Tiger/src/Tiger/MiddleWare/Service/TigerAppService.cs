/*
 * Exposes REST/JSON service operations for payment (IBank) clients. Because the service is hosted
 * as a single instance that accepts concurrent calls, all instance fields are shared across
 * simultaneous requests. OpenState answers a plain liveness query. EditPayParameter reads a JSON
 * body and picks one payment provider's configuration loader based on the PayType value.
 * CheckState reads a body and returns a packaged success result. Any exception in the JSON
 * operations is logged in full, and the client gets only the generic "middleWareError" fail
 * result.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.BLL.CIB;
using System.Web.Script.Serialization;
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using Tiger.App.Service.Models;

using System.ServiceModel.Web;
using Newtonsoft.Json;
using Tiger.App.Service;

using Tiger.MobileReport.ClientModels;
using Tiger.NewHandler;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.CompilerServices;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 中间件服务
    /// </summary>
    [SoapRpcService(RoutingStyle = SoapServiceRoutingStyle.SoapAction)]
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]   //使用单例模式/多线程
    //设置最大速率问题
    [ServiceThrottling(2000, 2000, 2000)]    //最大并端路数，最大实例数
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]   //回调是最大的并发数
    public partial class TigerAppService
    {
        /// <summary>
        /// 不允许的请求
        /// </summary>
        private List<string> notPermitRequest;
        private static string connectionString;

        /// <summary>
        /// Created once in the constructor and then shared by every request, since the service runs
        /// as one instance with multiple concurrency.
        /// </summary>
        Tiger.App.Service.ClientService appService;

        #region wxRegisterOMCAgent
        /// <summary>
        /// OMC机构注册
        /// </summary>
        private Dictionary<string, System.DateTime> _omcRegisterInfos;
        #endregion
        /// <summary>
        /// Assigned in the constructor; with the single-instance host, that assignment runs once
        /// per host.
        /// </summary>
        private static object obj_lock;

        /// <summary>
        /// 控制器以单例宿主本服务：App 请求交给 001 的 ClientService 处理
        /// </summary>
        public TigerAppService()
        {
            // Starts empty; nothing in this class adds entries.
            notPermitRequest = new List<string>();
            obj_lock = new object();
            appService = new Tiger.App.Service.ClientService();
        }

        //------------------------------IBank缴费----------------------------------
        #region "IBank缴费"

        //-------------------------OpenState-------------------------
        #region OpenState
        /// <summary>
        /// 获取软件服务是否开启
        /// </summary>
        /// <returns>服务是否开启</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "OpenState", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public bool OpenState()
        {
            // Returns true unconditionally, with no check of configuration or backends, so it only
            // shows that the endpoint answers.
            return true;
        }
        #endregion

        //-------------------------EditPayParameter-------------------------
        #region EditPayParameter
        /// <summary>
        /// 编辑支付参数
        /// </summary>
        /// <param name="stream">请求数据流</param>
        /// <returns>JSON形式的返回数据项</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "EditPayParameter", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string EditPayParameter(System.IO.Stream stream)
        {
            string result = string.Empty;
            string json = string.Empty;
            try
            {
                // Reads the whole body as text. Closing the reader also closes the request stream,
                // so the stream cannot be read again after this.
                StreamReader sr = new StreamReader(stream);
                string strParam = sr.ReadToEnd();
                sr.Close();
                dynamic dynParam = Tiger.MiddleWare.Service.Common.JsonHelper.ToObject(strParam);
                // If PayType is missing from the body, this access or the ToString call throws,
                // and the catch block returns the fail result.
                string payType = dynParam.PayType.ToString();
                // Matching is exact and case-sensitive. An unknown value such as "alipay" matches
                // no case, so json stays empty and the caller receives an empty string.
                switch (payType)
                {
                    case "Alipay":
                        // LoadData receives json by reference. When it returns true, json is
                        // replaced by the standard success result. When it returns false, whatever
                        // LoadData wrote into json is returned as is. The other three providers
                        // follow the same pattern.
                        if (Tiger.MiddleWare.Service.BLL.Alipay.Config.LoadData(ref json))
                        {
                            json = NewHandlerResultHelper.GetSuccessResult();
                        }
                        break;
                    case "WxPay":
                        if (Tiger.MiddleWare.Service.BLL.lib.WxPayConfig.LoadData(ref json))
                        {
                            json = NewHandlerResultHelper.GetSuccessResult();
                        }
                        break;
                    case "LFPay":
                        if (Tiger.MiddleWare.Service.BLL.LeShua.Config.LoadData(ref json))
                        {
                            json = NewHandlerResultHelper.GetSuccessResult();
                        }
                        break;
                    case "FYPay":
                        if (Tiger.MiddleWare.Service.BLL.FuYou.Config.LoadData(ref json))
                        {
                            json = NewHandlerResultHelper.GetSuccessResult();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes only to the log. The
                // client sees just the generic error code set below.
                result = string.Format("处理\"EditPayParameter()\"时出错，出错原因：{0}", ex.ToString());
                GlobalHelper._Global.WriteLog("TigerAppService", result);
                json = NewHandlerResultHelper.GetFailResult("middleWareError");
            }
            return json;
        }
        #endregion

        //-------------------------CheckState-------------------------
        #region CheckState
        /// <summary>
        /// 获取软件服务是否开启
        /// </summary>
        /// <param name="stream">请求数据流</param>
        /// <returns>JSON形式的返回数据项</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CheckState", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        public string CheckState(System.IO.Stream stream)
        {
            string result = string.Empty;
            try
            {
                // Same reading steps as EditPayParameter; an exception while reading or parsing
                // the body sends control to the catch block.
                StreamReader sr = new StreamReader(stream);
                string strParam = sr.ReadToEnd();
                sr.Close();
                dynamic dynParam = Tiger.MiddleWare.Service.Common.JsonHelper.ToObject(strParam);
                // Success is reported whenever reading and parsing finish without an exception;
                // the parsed content is not examined.
                result = Tiger.App.Service.NewHandlerResultHelper.GetSuccessResult();
            }
            catch (Exception ex)
            {
                result = string.Format("处理\"CheckState()\"时出错，出错原因：{0}", ex.ToString());
                GlobalHelper._Global.WriteLog("TigerAppService", result);
                result = NewHandlerResultHelper.GetFailResult("middleWareError");
            }
            // Both the success and failure strings are wrapped by GetPackageResult with 0 and 0,
            // whereas EditPayParameter returns its result unwrapped.
            return NewHandlerResultHelper.GetPackageResult(0, 0, result);
        }
        #endregion
        #endregion
    }
}
