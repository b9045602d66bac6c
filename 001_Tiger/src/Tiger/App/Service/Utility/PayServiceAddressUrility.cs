/*
 * Chooses the pay service address that callers should use, keeping a shared static list of known
 * services and the currently preferred address. Reading TigerPayServices starts a background
 * thread and returns at once with whatever preferred address is stored, or the fixed fallback
 * address if none is stored. The thread fills the list once: it seeds the fallback address, then
 * adds the addresses returned by a remote call made over a shared HTTP binding. It then pings
 * every listed host and stores the address of the reachable one with the lowest round-trip time,
 * so its result only shows on later reads. Failures are logged, not thrown.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Tiger.App.Service.Tool;
using TigerPay.Models;
using TigerPay.ENum;
using System.Text;
using Globals;
using Tiger.App.Service.ServiceReference2;

namespace Tiger.App.Service.Utility
{
    class PayServiceAddressUrility
    {
        /// <summary>
        /// Every piece of shared state starts empty: no binding, no preferred address and an empty
        /// list, so the first read returns the fallback.
        /// </summary>
        static PayServiceAddressUrility()
        {
            _ClientBindIng = null;
            PreferenceService = string.Empty;
            Services = new List<TigerPayServiceInfo>();
        }
        /// <summary>
        /// 获取路径  已使用线程加快速度
        /// </summary>
        internal static string TigerPayServices
        {
            get
            {
                // Each read starts a new refresh thread, and the getter does not wait for it.
                Thread Th = new Thread(new ThreadStart(asynDoGet));
                Th.IsBackground = true;
                Th.Start();
                // PreferenceService is held as object, so it is cast before comparing; an empty
                // string means no service has been chosen yet.
                if ((string)PreferenceService != string.Empty)
                {
                    return (string)PreferenceService;
                }
                return "tcp://127.0.0.1:8850/TigerWebService/";
            }
        }

        /// <summary>
        /// 异步运行
        /// </summary>
        private static void asynDoGet()
        {
            // The list is fetched only while it is empty; once filled, later refreshes only
            // re-ping it.
            if (Services.Count == 0)
            {
                DoGetTigerPayServices();
            }
            CheckServicesState();
        }

        /// <summary>
        /// 从本地获取云端服务列表
        /// </summary>
        private static void DoGetTigerPayServices()
        {
            try
            {
                string path = "";
                // The endpoint address is formed by appending "Service" to path.
                string serviceUrl = path + "Service"; 

                // The fallback entry is added before the remote call, so even if the call fails or
                // returns nothing there is one entry to ping.
                if (Services.Count == 0)
                {
                    Services.Add(new TigerPayServiceInfo() { ServiceAddress = "tcp://127.0.0.1:8850/TigerWebService/", ConnectionState = true, ResponseTime = 0 });
                }

                using (ChannelFactory<ITigerDataServiceChannel> factory = new ChannelFactory<ITigerDataServiceChannel>(GetBinding(), new EndpointAddress(serviceUrl)))
                {
                    using (ITigerDataServiceChannel proxy = factory.CreateChannel())
                    {
                        var rs = proxy.GetTigerPayServices("", null);
                        string[] adds = null;
                        // A null reply, a null result or an empty array ends the fetch and leaves
                        // only the existing entries.
                        if (rs != null && rs.Result != null && rs.Result.Length > 0)
                        {
                            adds = rs.Result;
                        }
                        else
                        {
                            return;
                        }
                        for (int i = 0; i < adds.Length; i++)
                        {
                            #region 添加服务
                            {
                                string service = adds[i];
                                // Addresses are matched by exact string equality, so an address
                                // already in the list, such as the fallback, is not added twice.
                                if (Services.Exists(a => (a.ServiceAddress == service) == true))
                                {
                                    continue;
                                }

                                // New entries are marked reachable with zero response time until
                                // CheckServicesState pings them.
                                Services.Add(new TigerPayServiceInfo()
                                {
                                    ServiceAddress = service,
                                    ConnectionState = true,
                                    ResponseTime = 0
                                });
                            } 
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ee)
            {
                // Any exception, including a failed connection, is only logged; entries added
                // before the failure stay in the list.
                Logs.Error("GetTigerPayServices", ee.Message);
            }
        }

        /// <summary>
        /// 检查服务状态 
        /// 并选择响应最快且可用的服务
        /// </summary>
        private static void CheckServicesState()
        {
            try
            {
                // This is the running minimum. With reachable times of 12, 5 and 30 ms the 5 ms
                // service wins, and on a tie the earlier entry is kept because the comparison is
                // strict.
                long server_time_out = 999999;
                for (int i = 0; i < Services.Count; i++)
                {
                    // Ping updates the same entry object and returns it.
                    Services[i] = Ping(Services[i]);//Ping时间;超时时将状态设置为false
                    if (Services[i].ConnectionState == false)
                    {
                        continue;
                    }
                    if (server_time_out > Services[i].ResponseTime)
                    {
                        server_time_out = Services[i].ResponseTime;
                        PreferenceService = Services[i].ServiceAddress;
                    }
                }
                // When no entry answered, the preferred address is cleared so later reads return
                // the fallback address.
                if (Services.Exists(a => (a.ConnectionState == true) == true) == false)
                {
                    PreferenceService = "";
                    Logs.Error("CheckServicesState", "NoAvailablePayService");
                }
            }
            catch (Exception ee)
            {
                Logs.Error("CheckServicesState", ("ConnectionTigerDataCrossLinkServiceError:" + ee.ToString()));
            }
        }

        /// <summary>
        /// Ping 服务器
        /// </summary>
        /// <param name="serivce"></param>
        /// <returns></returns>
        private static TigerPayServiceInfo Ping(object serivce)
        {
            try
            {
                Ping ping = new Ping();
                PingOptions pingOptions = new PingOptions();
                pingOptions.DontFragment = true;
                string serviceMessage = "";
                byte[] buffer = Encoding.ASCII.GetBytes(serviceMessage);
                // Ping.Send takes this timeout in milliseconds.
                int timeout = 10;
                string address = (serivce as TigerPayServiceInfo).ServiceAddress;
                if (address.Contains("://")) address = address.Substring(address.IndexOf("://") + 3);
                PingReply reply = ping.Send(address.Split(':', '/')[0], timeout, buffer, pingOptions);
                // Any status other than Success marks the entry unreachable and leaves its
                // previous ResponseTime unchanged.
                switch (reply.Status)
                {
                    case IPStatus.Success:
                        (serivce as TigerPayServiceInfo).ConnectionState = true;
                        (serivce as TigerPayServiceInfo).ResponseTime = reply.RoundtripTime;
                        break;
                    default:
                        (serivce as TigerPayServiceInfo).ConnectionState = false;
                        break;
                }
            }
            catch
            {
                (serivce as TigerPayServiceInfo).ConnectionState = false;
            }
            return serivce as TigerPayServiceInfo;
        }

        /// <summary>
        /// 获取绑定量
        /// </summary>
        /// <returns></returns>
        private static BasicHttpBinding GetBinding()
        {
            try
            {
                // The binding is built once and reused by every later channel factory.
                if (_ClientBindIng == null)
                {
                    _ClientBindIng = new BasicHttpBinding();
                    (_ClientBindIng as BasicHttpBinding).MaxBufferPoolSize = Int64.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).MaxBufferSize = Int32.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).MaxReceivedMessageSize = Int64.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).ReaderQuotas.MaxDepth = Int32.MaxValue;
                    (_ClientBindIng as BasicHttpBinding).ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                    (_ClientBindIng as Binding).OpenTimeout = TimeSpan.FromMinutes(20);
                    (_ClientBindIng as Binding).ReceiveTimeout = TimeSpan.FromMinutes(20);
                    (_ClientBindIng as Binding).SendTimeout = TimeSpan.FromMinutes(20);
                    (_ClientBindIng as BasicHttpBinding).TransferMode = TransferMode.Streamed;
                }
                return _ClientBindIng as BasicHttpBinding;
            }
            catch { }
            // Null is returned only if building the binding threw.
            return null;
        }



        /// <summary>
        /// Stored as object and cast to BasicHttpBinding at each use.
        /// </summary>
        private static object _ClientBindIng;



        private static object PreferenceService;
        /// <summary>
        /// Shared by all refresh threads, which read and write it.
        /// </summary>
        private static List<TigerPayServiceInfo> Services;
    }
}
