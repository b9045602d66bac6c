/*
 * Carries a socket error to event handlers: the name of the function where it arose and its
 * exception.
 */
namespace Communication.Core.Net.Events
{
    using System;

    public class NetworkSockErrorReceivedEventArgs : EventArgs
    {
        public string Function;
        public Exception Exception;

        public NetworkSockErrorReceivedEventArgs(string function, Exception ex)
        {
            Function = function;
            Exception = ex;
        }
    }
}
