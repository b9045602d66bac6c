/*
 * Pairs a socket with a remote IP string and a last refresh time, all as plain settable properties
 * with no logic.
 */
using System;
using System.Net.Sockets;

namespace Communication.Core.Socket.Server
{
    public class SocketAbsorberManager
    {

        public string RemoteIp { get; set;  }

        public System.Net.Sockets.Socket CurrentSocket { get; set; }

        public DateTime LastRefreshDateTime { get; set; }

        public SocketAbsorberManager()
        {

        }
    }
}
