/*
 * Builds and caches WCF proxies for two services, and probes the middleware over HTTP with one
 * retry. GetClient and GetPayServiceClient each keep a single proxy in a static field. That proxy
 * is rebuilt only when none exists yet or when its endpoint address does not contain the requested
 * URL. Each rebuilt proxy gets a BasicHttpBinding with every size quota at its maximum, 20-minute
 * timeouts and streamed transfer. TestServer and EditPayParameter build their URL from the global
 * service URL format and the middleware port, and on an exception call themselves once more with
 * time set to 2.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using Tiger.Global;
using Tiger.MiddleWare.UI.ServiceReference1;
using Tiger.MiddleWare.UI.PayService;
namespace Tiger.MiddleWare.UI
{
    internal class WCFClient
    {
        #region 连接服务器
        /// <summary>
        /// Holds the cached MiddleWareClient typed as object, so every use casts it back.
        /// </summary>
        static private object client;
        static private object _ClientBindIng;
        static public MiddleWareClient GetClient(object url)
        {
            if (client == null || !((MiddleWareClient)client).Endpoint.Address.ToString().Contains((string)url))
            {
                client = new MiddleWareClient();
                BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
                // These quotas lift the default message, string and array size limits so large
                // payloads are not rejected by the binding.
                basicHttpBinding.MaxBufferPoolSize = Int64.MaxValue;
                basicHttpBinding.MaxReceivedMessageSize = Int64.MaxValue;
                basicHttpBinding.MaxBufferSize = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxDepth = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                basicHttpBinding.OpenTimeout = TimeSpan.FromMinutes(20);
                basicHttpBinding.ReceiveTimeout = TimeSpan.FromMinutes(20);
                basicHttpBinding.SendTimeout = TimeSpan.FromMinutes(20);
                // Streamed mode sends message bodies as a stream instead of buffering them whole.
                basicHttpBinding.TransferMode = TransferMode.Streamed;
                ((MiddleWareClient)client).Endpoint.Binding = basicHttpBinding;
                ((MiddleWareClient)client).Endpoint.Address = new EndpointAddress((string)url);
            }
            return (MiddleWareClient)client;
        }

        /// <summary>
        /// Builds one shared binding lazily with the same settings as above and returns the cached
        /// instance afterwards. Any exception while configuring it yields null instead.
        /// </summary>
        private static BasicHttpBinding GetBinding()
        {
            try
            {
                if (_ClientBindIng == null)
                {
                    _ClientBindIng = new BasicHttpBinding();
                    ((BasicHttpBinding)_ClientBindIng).MaxBufferPoolSize = Int64.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).MaxReceivedMessageSize = Int64.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).MaxBufferSize = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).ReaderQuotas.MaxArrayLength = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).ReaderQuotas.MaxDepth = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                    ((BasicHttpBinding)_ClientBindIng).OpenTimeout = TimeSpan.FromMinutes(20);
                    ((BasicHttpBinding)_ClientBindIng).ReceiveTimeout = TimeSpan.FromMinutes(20);
                    ((BasicHttpBinding)_ClientBindIng).SendTimeout = TimeSpan.FromMinutes(20);
                    ((BasicHttpBinding)_ClientBindIng).TransferMode = TransferMode.Streamed;
                }
                return (BasicHttpBinding)_ClientBindIng;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Cache for the pay service proxy, kept under the same rebuild rule as client.
        /// </summary>
        private static object payServiceClient;

        /// <summary>
        /// Returns the cached PayServiceClient, rebuilding it only when none exists or its address
        /// does not contain url, exactly as GetClient does.
        /// </summary>
        public static PayServiceClient GetPayServiceClient(object url)
        {
            if (payServiceClient == null || !((PayServiceClient)payServiceClient).Endpoint.Address.ToString().Contains((string)url))
            {
                payServiceClient = new PayServiceClient();
                BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
                basicHttpBinding.MaxBufferPoolSize = Int64.MaxValue;
                basicHttpBinding.MaxReceivedMessageSize = Int64.MaxValue;
                basicHttpBinding.MaxBufferSize = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxDepth = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                basicHttpBinding.OpenTimeout = TimeSpan.FromMinutes(20);
                basicHttpBinding.ReceiveTimeout = TimeSpan.FromMinutes(20);
                basicHttpBinding.SendTimeout = TimeSpan.FromMinutes(20);
                basicHttpBinding.TransferMode = TransferMode.Streamed;
                ((PayServiceClient)payServiceClient).Endpoint.Binding = basicHttpBinding;
                ((PayServiceClient)payServiceClient).Endpoint.Address = new EndpointAddress((string)url);
            }
            return (PayServiceClient)payServiceClient;
        }



        #region 检查服务器
        /// <summary>
        /// time counts attempts, with 1 for the first call and 2 for the retry. The response body
        /// must parse with bool.Parse, so text other than true or false (any case) throws and is
        /// handled like a failed request.
        /// </summary>
        public static bool TestServer(int time = 1)
        {
            bool flag;
            try
            {
                if (time == 1)
                {
                    flag = bool.Parse(HttpHelper.GetHttp(string.Format(Globals.GGlobal._MiddleWareServiceUrl, GlobalHelper._Global._MiddleWareArgs.Port), GlobalHelper._Global._MiddleWareArgs.HttpsTls));
                }
                else
                {
                    flag = bool.Parse(HttpHelper.GetHttp(string.Format(Globals.GGlobal._MiddleWareServiceUrl, GlobalHelper._Global._MiddleWareArgs.Port), GlobalHelper._Global._MiddleWareArgs.HttpsTls));
                }
            }
            catch (Exception ex)
            {
                // A failure on the retry returns false instead of throwing, so at most two
                // requests are made.
                if (time > 1)
                {
                    return false;

                }
                return TestServer(2);


            }
            return flag;

        }

        /// <summary>
        /// type must be a string and is appended to "editparameters/" as the request path. result
        /// is passed through by reference to PostWebRequest, and the method returns whatever flag
        /// that call gives.
        /// </summary>
        public static bool EditPayParameter(object type, ref string result , int time = 1)
        {
            bool flag;
            try
            {
                if (time == 1)
                {
                    flag = HttpHelper.PostWebRequest(string.Format(Globals.GGlobal._MiddleWareServiceUrl, GlobalHelper._Global._MiddleWareArgs.Port), "editparameters/" + (string)type, Encoding.UTF8, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                    
                }
                else
                {
                    flag = HttpHelper.PostWebRequest(string.Format(Globals.GGlobal._MiddleWareServiceUrl, GlobalHelper._Global._MiddleWareArgs.Port), "editparameters/" + (string)type, Encoding.UTF8, ref result, GlobalHelper._Global._MiddleWareArgs.HttpsTls);
                }
            }
            catch (Exception ex)
            {
                if (time > 1)
                {
                    // On the second failure result is overwritten with the full exception text,
                    // including the stack trace, so the caller can show or log it.
                    result = ex.ToString();
                    return false;
                }
                // The first failure retries once with the same type and result.
                return EditPayParameter(type, ref result, 2);
            }

                return flag;
            

        }
        #endregion
    }
}
