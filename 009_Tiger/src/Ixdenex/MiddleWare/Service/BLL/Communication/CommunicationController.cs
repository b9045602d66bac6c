/*
 * Sends a periodic heartbeat to a remote endpoint for one terminal serial number, through a single
 * shared instance. Initialize must run before Start, because it stores the base URL and serial
 * number and builds the heartbeat address. Start then creates a repeating timer that posts the
 * heartbeat XML, and a one-shot timer. A reply containing "true" sets the connection flag, and
 * request failures are written to the database error log.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Business;
using Tiger.Utility;
using Tiger.DataAccessEx.Params;

namespace Tiger.MiddleWare.Service.BLL.Communication
{
    [Obsolete]
    public class CommunicationController
    {


        /// <summary>
        /// Created eagerly when the type is first used, and Instance returns this same object, so
        /// Initialize and Start called on it share the fields below.
        /// </summary>
        private static CommunicationController instance = new CommunicationController();
        public static CommunicationController Instance
        {
            get { return CommunicationController.instance; }
        }

        String RemoteUrl; //持久连接 Url
        string SerialNo { get; set; }  //终端ID
        string UserId { get { return "PHONE"; } }
        DateTime? LastConnctionDateTime;
        DateTime? TryConnctiontime;      //重试连接时间


        private static System.Threading.Timer _connectionTimer;
        private static System.Threading.Timer _taskTimer;

        private int _BEATTIM;
        private int _TASK_BEATTIM;

        private bool ConnectionStatus;
        private string ConnectionRequestUrl;

        public CommunicationController()
        {
            this.ConnectionRequestUrl = string.Empty;
            RemoteUrl = string.Empty;
            _BEATTIM = 10 * 1000;  //10s
            _TASK_BEATTIM = 5 * 1000; //5s
        }


        /// <summary>
        /// Throws ArgumentNullException for a null or empty URL or serial number before any field
        /// changes, and returns this so Start can be chained.
        /// </summary>
        public CommunicationController Initialize(string remoteUrl, string serialNo)
        {
            if (string.IsNullOrEmpty(remoteUrl))
            {
                throw new ArgumentNullException("remoteUrl");
            }
            if (string.IsNullOrEmpty(serialNo))
            {
                throw new ArgumentNullException("serialNo");
            }
            RemoteUrl = remoteUrl;
            SerialNo = serialNo;
            ConnectionRequestUrl = Path.Combine(RemoteUrl, "heartbeat.ashx");

            return this;
        }

        public void Start()
        {
            // Due time and period are both 10 seconds, so the first heartbeat is sent 10 seconds
            // after Start and then every 10 seconds.
            _connectionTimer = new System.Threading.Timer(KeepAlive, null, _BEATTIM, _BEATTIM);
            // A period of -1 makes this timer fire only once, 5 seconds after Start.
            _taskTimer = new System.Threading.Timer(TaskProcess, null, _TASK_BEATTIM, -1);
        }

        private void KeepAlive(object state)
        {
            DoConnectionRemote();
        }
        private void TaskProcess(object state)
        {
            var IsConnectStatus = ConnectionStatus;
        }

        private void DoConnectionRemote()
        {
            string reqString;
            byte[] bData;
            reqString = string.Format("<Heartbeat><SERIALNO>{0}</SERIALNO><USER_ID>{1}</USER_ID></Heartbeat>",
                                    this.SerialNo, this.UserId);
            // The body is ASCII-encoded, one byte per character, so ContentLength below equals the
            // length of the XML string.
            bData = Encoding.ASCII.GetBytes(reqString);

            try
            {
                System.Net.ServicePointManager.DefaultConnectionLimit = 250; //定义最大链接数
                System.Net.HttpWebRequest webRequest = HttpWebRequestHelper.GetWebRequest(ConnectionRequestUrl, "POST");
                webRequest.KeepAlive = false;
                webRequest.ContentLength = bData.Length;
                using (var stream = webRequest.GetRequestStream())
                {
                    stream.Write(bData, 0, bData.Length);
                }

                System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)(webRequest.GetResponse());
                // A response that declares no character set is decoded as UTF-8.
                Encoding dataEncode = string.IsNullOrEmpty(httpWebResponse.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(httpWebResponse.CharacterSet);
                var result=HttpWebRequestHelper.GetResponseAsString(httpWebResponse, dataEncode);
                if (httpWebResponse != null) httpWebResponse.Close();
                if (webRequest != null) webRequest.Abort();

                // Any reply containing the substring "true" counts as connected, and any other
                // reply leaves the flag as it was.
                if (result.Contains("true"))
                { ConnectionStatus = true; }

            }
            catch (Exception ex)
            {
                // Errors from building the request, sending it or reading the reply are logged
                // here rather than thrown out of the timer callback.
                GlobalHelper._Global.WriterErrorLogToDataBase("", "DoConnectionRemote Faile\n" + ex.ToString());
            }
        }
    }
}
