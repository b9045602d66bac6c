/*
 * Carries a SocketState value with a reconnect event; the constructor sets it, and it stays
 * writable afterwards.
 */
using Communication.Core.Socket.Enums;
using System;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// Derives from EventArgs, so it fits the standard EventHandler&lt;T&gt; pattern.
    /// </summary>
    public class ReConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// 连接状态
        /// </summary>
        public SocketState SocketState { get; set; }
        /// <summary>
        /// 正在重连事件参数
        /// </summary>
        /// <param name="socketState">连接状态0正在连接，1超记次数</param>
        public ReConnectedEventArgs(SocketState socketState) { SocketState = socketState; }
    }
}
