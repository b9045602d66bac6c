/*
 * Serves three HTTP GET endpoints that pass file queries to the shared GlobalHelper.fileSvc and
 * stream its answers back. GetPublishedFiles and GetFileInfo serialize the service's result to
 * UTF-8 JSON with Json.NET. GetFile returns either a JSON result on failure or the raw content
 * bytes on success. GetFileInfo and GetFile take the same fileName and time pair, and GetFile adds
 * a pos.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.IO;
using System.ServiceModel.Web;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// One instance serves every request, and calls may run concurrently, so any field added here
    /// is shared across requests and needs its own locking. Throttling allows up to 2000 concurrent
    /// calls, instances and sessions.
    /// </summary>
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [ServiceThrottling(2000, 2000, 2000)]
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [System.Web.Services.Protocols.SoapRpcService(RoutingStyle = System.Web.Services.Protocols.SoapServiceRoutingStyle.SoapAction)]
    public class UpgradeService
    {
        public UpgradeService()
        {
        }

        [WebInvoke(UriTemplate = "/GetPublishedFiles?category={category}"
            , Method = "GET"
            , RequestFormat = WebMessageFormat.Json
            , BodyStyle = WebMessageBodyStyle.Bare
            , ResponseFormat = WebMessageFormat.Json
        )]
        [OperationContract]
        public System.IO.Stream GetPublishedFiles(int category)
        {
            // Allows browser pages from any origin to read this response.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json;charset=UTF-8";
            // Returning a Stream with a bare body means WCF writes these bytes as they are, so the
            // JSON text from Json.NET reaches the client unchanged.
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(GlobalHelper.fileSvc.GetFileDescriptions(category))));
        }

        [WebInvoke(UriTemplate = "/GetFileInfo?fileName={fileName}&time={time}"
            , Method = "GET"
            , RequestFormat = WebMessageFormat.Json
            , BodyStyle = WebMessageBodyStyle.Bare
            , ResponseFormat = WebMessageFormat.Json
        )]
        [OperationContract]
        public System.IO.Stream GetFileInfo(string fileName, long time)
        {
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", "*");
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json;charset=UTF-8";
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(GlobalHelper.fileSvc.StartGetFile(fileName, time))));
        }

        [WebInvoke(UriTemplate = "/GetFile?fileName={fileName}&time={time}&pos={pos}"
            , Method = "GET"
            , RequestFormat = WebMessageFormat.Json
            , BodyStyle = WebMessageBodyStyle.Bare
            , ResponseFormat = WebMessageFormat.Json
        )]
        [OperationContract]
        public System.IO.Stream GetFile(string fileName, long time, int pos)
        {
            Tiger.MiddleWare.Service.OtherUtility.PackageResult r = GlobalHelper.fileSvc.GetFile(fileName, time, pos);

            // A failed result is sent as JSON through Tiger.Global.JsonTools rather than Json.NET,
            // so the client can read why the call failed.
            if (!r.Success)
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/json;charset=UTF-8";
                return new MemoryStream(Encoding.UTF8.GetBytes(Tiger.Global.JsonTools.JavaObjectToJson(r)));
            }
            else
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/json;charset=UTF-8";
                // Sets the length from the byte array, so the client knows how many bytes to
                // expect.
                WebOperationContext.Current.OutgoingResponse.ContentLength = r.Content.Length;
                return new System.IO.MemoryStream(r.Content);
            }
        }
    }
}
