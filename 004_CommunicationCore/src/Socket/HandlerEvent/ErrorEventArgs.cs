using System;
using System.Net.Sockets;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 异常事件参数
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The socket on which the error arose; it is stored as passed, unchecked, so handlers
        /// should allow for a null or closed socket.
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 异常事件参数类
        /// </summary>
        /// <param name="_socket">异常产生Serial对象</param>
        /// <param name="_message">异常信息</param>
        public ErrorEventArgs(System.Net.Sockets.Socket _socket, string _message) { Socket = _socket; Message = _message; }
    }
}
