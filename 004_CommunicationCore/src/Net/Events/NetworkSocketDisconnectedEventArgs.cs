/*
 * Passes event handlers a text reason for a socket disconnect.
 */
namespace Communication.Core.Net.Events
{
    using System;

    public class NetworkSocketDisconnectedEventArgs : EventArgs
    {
        public string Reason;

        public NetworkSocketDisconnectedEventArgs(string reason)
        {
            Reason = reason;
        }
    }
}
