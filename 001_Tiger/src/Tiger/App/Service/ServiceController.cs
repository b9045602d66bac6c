/*
 * Keeps one process-wide instance that hosts a REST-style WCF service over HTTP on port 9008 and
 * reports the host's state. Open refuses to act while a host is Opened or Opening; otherwise it
 * builds a WebHttpBinding with very large size limits and three-minute timeouts, creates a
 * WebServiceHost and opens it. Any failure is logged and becomes a false return instead of an
 * exception. Close shuts an opened host and drops it, so a later Open builds a fresh one.
 * StateChanged subscribers are notified after a successful open and after a close.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Threading;
using Tiger.App.Service.Tool;

namespace Tiger.App.Service
{
    public class ServiceController
    {
        private static ServiceController _instance;
        private WebServiceHost svrHost;
        private Thread dbThread;
        //WCF服务是否部署WSDL
        private bool DeployWSDL = true;
        //事件
       private EventHandler cn;

        public static ServiceController Instance
        {
            get { return _instance; }
        }

        private static void host_Opened(object sender, EventArgs e)
        {
            Console.WriteLine("WCF Webservice is listening at " + "Tiger.App.Service" + ".");
        }


        /// <summary>
        /// The static constructor runs once before the type is first used, so Instance is never
        /// null.
        /// </summary>
        static ServiceController()
        {
            _instance = new ServiceController();
        }

        private ServiceController()
        {
            // These are process-wide pool settings: the pool keeps 90 worker and 90 I/O threads
            // ready before it throttles thread creation, with caps of 500 and 300.
            ThreadPool.SetMaxThreads(500, 300);
            ThreadPool.SetMinThreads(90, 90);
            if (cn != null) cn(this, new EventArgs());
        }

        public CommunicationState State
        {
            get
            {
                // Before the first Open, or after Close drops the host, the state reads as Closed.
                if (svrHost == null) return CommunicationState.Closed;
                return svrHost.State;
            }
        }

        public bool Open()
        {
            try
            {
                // A host that is Opened or Opening is kept and Open returns false. A host in any
                // other state, such as Faulted or Closed, is replaced by a new one.
                if (svrHost != null)
                {
                    if (svrHost.State == CommunicationState.Opened)
                        return false;
                    else if (svrHost.State == CommunicationState.Opening)
                        return false;
                }
                if (!delopyWCF())                   
                    return false;                  
            }
            catch (Exception ex)
            {
                Logs.Error("错误", "打开服务" + ex.ToString());
                return false;
            }
            return true;
        }

        private bool delopyWCF()
        {
            try
            {
                int webPort = 9008;                
                Uri httpbaseAddress = new Uri(string.Format("http://0.0.0.0:{0}/WebService", webPort));  //服务地址
                WebHttpBinding binding = new WebHttpBinding();
                {
                    // These limits are long.MaxValue for the buffer pool and int.MaxValue for
                    // message size and every reader quota, so large streamed payloads are not
                    // rejected by quota checks.
                    binding.MaxBufferPoolSize = 9223372036854775807;
                    binding.MaxReceivedMessageSize = 2147483647;
                    binding.MaxBufferSize = int.MaxValue;
                    binding.OpenTimeout = TimeSpan.FromMinutes(3);
                    binding.ReceiveTimeout = TimeSpan.FromMinutes(3);
                    binding.SendTimeout = TimeSpan.FromMinutes(3);
                    binding.TransferMode = TransferMode.Streamed;
                    binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                    binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                    binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    binding.ReaderQuotas.MaxDepth = int.MaxValue;
                    binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                }
               svrHost = new WebServiceHost(typeof(TigerPay.MobilePay.Service.TigerPayInterfaceService), httpbaseAddress);

                // The service class itself is used as the contract type, so it must carry
                // ServiceContract. If it does not, this call throws and the method returns false.
                ServiceEndpoint endpoint = svrHost.AddServiceEndpoint(typeof(TigerPay.MobilePay.Service.TigerPayInterfaceService), binding,  httpbaseAddress);

                // WebHttpBehavior maps operations to plain HTTP requests instead of SOAP
                // envelopes.
                endpoint.Behaviors.Add(new WebHttpBehavior());              
                svrHost.Open();
            }
            catch (Exception ex)
            {
                Logs.Error("Running on http", "开启服务失败！" + ex.ToString());
                return false;
            }
            // Handlers run only when the host opened without throwing.
            if (cn != null) cn(this, new EventArgs());
            Logs.Debug("Running on http", ":9008");
            return true;
        }

        public void Close()
        {
            if (dbThread != null)
            {
                if (dbThread.ThreadState == ThreadState.Running)
                    dbThread.Abort();
            }
            if (svrHost == null)
                return;
            if (svrHost.State != CommunicationState.Opened)
                return;
            svrHost.Close();
            if (cn != null) cn(this, new EventArgs());
            // Dropping the host lets State report Closed and lets Open create a new host.
            svrHost = null;
        }
       public event EventHandler StateChanged
       {
           add
           {
               // This is a lock-free add: it reads the current list, combines it with the new
               // handler, and stores the result only if cn still holds the list it read. For
               // example, if thread A reads list X while thread B stores X+B, A's swap fails and
               // returns X+B. A then retries with that list, so neither handler is lost.
               EventHandler test, t1, t2;
               test = this.cn;

               do
               {
                   t1 = test;
                   t2 = (EventHandler)Delegate.Combine(t1, value);

               } while ((test = Interlocked.CompareExchange<EventHandler>(ref this.cn, t2, t1)) != t1);


           }
           remove
           {
               EventHandler test, t1, t2;
               test = this.cn;

               do
               {
                   t1 = test;
                   // The same compare-and-swap loop runs with Delegate.Remove. Removing a handler
                   // that is not subscribed leaves the list unchanged, and the swap still succeeds
                   // on the first pass.
                   t2 = (EventHandler)Delegate.Remove(t1, value);

               } while ((test = Interlocked.CompareExchange<EventHandler>(ref this.cn, t2, t1)) != t1);

           }
       }

    }
}
