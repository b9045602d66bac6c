/*
 * Serializable record of a serial number, host and port pairs for server, agent and notice
 * endpoints, and an operation date.
 */
using System;

namespace Tiger.MiddleWare.UI.Action.MoblieApp
{
    [Serializable]
    class app_address
    {
        public string serial_no { get; set; }
        public string server_host { get; set; }
        public int server_port { get; set; }
        public string agent_host { get; set; }
        public int agent_port { get; set; }
        public string notice_host { get; set; }
        public int notice_port { get; set; }
        public DateTime oper_date { get; set; }
    }
}
