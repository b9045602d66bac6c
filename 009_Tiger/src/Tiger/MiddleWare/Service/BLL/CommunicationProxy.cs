/*
 * Starts and stops a shared AgenHelper instance using settings from the system options. Start
 * builds an app_address from the agent_srv_addr and notice_srv_addr options through
 * GetAppAddressInfo, then looks up the product serial number for the configured product type. The
 * helper is initialized with both values and started only when the serial is non-empty and the
 * address object is not null. Stop calls the same singleton and discards any exception.
 * app_address is a serializable property bag, and this code fills only its agent and notice host
 * and port.
 */
using System;
using System.Web;

using Tiger.Utility.Product;
using Tiger.MiddleWare.Business;
using Tiger.Global;
using Tiger.MiddleWare.Service.BLL.Communication;

namespace Tiger.MiddleWare.Service.BLL
{
    public class CommunicationProxy
    {
        /// <summary>
        /// Both preconditions fail silently: an empty serial or a null address leaves the helper
        /// untouched, with nothing logged or thrown. The address lookup runs before the serial
        /// check, so its option reads happen even when the serial turns out to be missing.
        /// </summary>
        public static void Start()
        {
            app_address agentCfg = GetAppAddressInfo();

            string sn = ProductUtility.GetProductSerialNo(GlobalHelper._Global.GetDBHelper(), GlobalHelper._Global._MiddleWareArgs.Product.ProductType);
            if (string.IsNullOrEmpty(sn))
            {
                return;
            }

            if (agentCfg != null)
            {
                // Start is called on whatever Initialize returns, so the address and serial are
                // supplied in this one chained call before starting.
                AgenHelper.Instance.Initialize(agentCfg, sn).Start();
            }
        }

        public static void Stop()
        {
            // Any exception from stopping is swallowed, so callers get no signal when shutdown
            // fails.
            try
            {
                AgenHelper.Instance.Stop();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取代理注册参数
        /// </summary>
        /// <returns></returns>
        private static app_address GetAppAddressInfo()
        {
            // Every failure path returns null: a missing option, an address that fails to parse,
            // or any exception. Callers therefore need only a null check.
            try
            {
                // Both options are read with an empty default, and either one being empty ends the
                // lookup with null.
                string address = GlobalHelper._Global.GetSysOptionValue("agent_srv_addr", "");
                string noticeAddress = GlobalHelper._Global.GetSysOptionValue("notice_srv_addr", "");
                if (string.IsNullOrEmpty(address))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(noticeAddress))
                {
                    return null;
                }
                // Each address string is parsed into a LinkAddrss whose Url and Port become the
                // host and port fields, and both strings must parse.
                LinkAddrss addr1;
                if (!LinkAddressHelper.ParseLinkAddress(address, out addr1))
                {
                    return null;
                }
                LinkAddrss addr2;
                if (!LinkAddressHelper.ParseLinkAddress(noticeAddress, out addr2))
                {
                    return null;
                }
                // Only the agent and notice fields are set. serial_no and server_host stay null,
                // server_port stays 0, and oper_date stays DateTime.MinValue.
                app_address model = new app_address();

                model.agent_host = addr1.Url;
                model.agent_port = addr1.Port;
                model.notice_host = addr2.Url;
                model.notice_port = addr2.Port;

                return model;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Holds connection settings; every property only reads or writes its backing field, with no
    /// validation.
    /// </summary>
    [Serializable]
    public class app_address
    {
        private string _serial_no;
        private string _server_host;
        private int _server_port;
        private string _agent_host;
        private int _agent_port;
        private string _notice_host;
        private int _notice_port;
        private DateTime _oper_date;

        /// <summary>
        /// 唯一号
        /// </summary>		
        public string serial_no
        {
            get
            {
                return _serial_no;
            }
            set
            {
                _serial_no = value;
            }
        }
        /// <summary>
        /// 服务器地址
        /// </summary>		
        public string server_host
        {
            get
            {
                return _server_host;
            }
            set
            {
                _server_host = value;
            }
        }
        /// <summary>
        /// 服务端端口
        /// </summary>		
        public int server_port
        {
            get
            {
                return _server_port;
            }
            set
            {
                _server_port = value;
            }
        }
        /// <summary>
        /// agent服务器地
        /// </summary>		
        public string agent_host
        {
            get
            {
                return _agent_host;
            }
            set
            {
                _agent_host = value;
            }
        }
        /// <summary>
        /// agent服务端口
        /// </summary>		
        public int agent_port
        {
            get
            {
                return _agent_port;
            }
            set
            {
                _agent_port = value;
            }
        }
        /// <summary>
        /// 通知服务器地址
        /// </summary>		
        public string notice_host
        {
            get
            {
                return _notice_host;
            }
            set
            {
                _notice_host = value;
            }
        }
        /// <summary>
        /// 通知服务端端口
        /// </summary>		
        public int notice_port
        {
            get
            {
                return _notice_port;
            }
            set
            {
                _notice_port = value;
            }
        }
        public DateTime oper_date
        {
            get
            {
                return _oper_date;
            }
            set
            {
                _oper_date = value;
            }
        }
    }
}
