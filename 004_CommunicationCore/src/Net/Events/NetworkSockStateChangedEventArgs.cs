/*
 * Carries a socket state change to event handlers.
 */
namespace Communication.Core.Net.Events
{
    using System;
    using Communication.Core.Net.Enums;

    public class NetworkSockStateChangedEventArgs : EventArgs
    {
        public SocketState NewState;
        public SocketState PrevState;

        /// <summary>
        /// Both parameters share one type, so passing new and previous states in swapped order
        /// still compiles.
        /// </summary>
        public NetworkSockStateChangedEventArgs(SocketState newState, SocketState prevState)
        {
            NewState = newState;
            PrevState = prevState;
        }
    }
}
