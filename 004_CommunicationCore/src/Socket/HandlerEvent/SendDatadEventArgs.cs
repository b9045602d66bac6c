/*
 * Pairs the socket of an asynchronous send with its SendState result; both come from the
 * constructor and stay settable.
 */
using Communication.Core.Socket.Enums;
using System;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 异步发送数据事件类
    /// </summary>
    public class SendDatadEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as passed, with no null check.
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }

        /// <summary>
        /// 发送状态
        /// </summary>
        public SendState State { get; set; }

        /// <summary>
        /// 异步发送数据事件参数类
        /// </summary>
        public SendDatadEventArgs(System.Net.Sockets.Socket _socket, SendState _state) { Socket = _socket; State = _state; }
    }
}
