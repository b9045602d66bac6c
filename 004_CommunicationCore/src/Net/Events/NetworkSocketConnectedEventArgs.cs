/*
 * Passes event handlers the IP address given when a socket connects.
 */
namespace Communication.Core.Net.Events
{
    using System;
    using System.Net;

    public class NetworkSocketConnectedEventArgs : EventArgs
    {
        public IPAddress IPAddress;

        public NetworkSocketConnectedEventArgs(IPAddress ipAddress)
        {
            IPAddress = ipAddress;
        }
    }
}
