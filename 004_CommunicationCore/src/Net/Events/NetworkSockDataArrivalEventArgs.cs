/*
 * Event data that wraps one byte array of received data for event handlers.
 */
using System;

namespace Communication.Core.Net.Events
{
    public class NetworkSockDataArrivalEventArgs : System.EventArgs
    {
        public byte[] Data;

        public NetworkSockDataArrivalEventArgs(byte[] data)
        {
            this.Data = data;
        }
    }
}
