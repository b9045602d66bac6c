using Communication.Core.Socket.Enums;
using System;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 套节字状态变更事件参数
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 变更后的状态
        /// </summary>
        public SocketState State { get; set; }

        public ConnectionStateChangedEventArgs(SocketState state) { State = state; }
    }
}
