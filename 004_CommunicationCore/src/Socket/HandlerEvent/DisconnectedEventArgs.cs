using System;
using System.Net.Sockets;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 断开事件参数
    /// </summary>
    public class DisconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// 通信连接的socket
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }

        /// <summary>
        /// 断开连接模式
        /// </summary>
        public int DisconnectedMode { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// 连接断开事件参数
        /// </summary>
        /// <param name="disconnectedMode">断开模式0异常，1关机</param>
        public DisconnectedEventArgs(System.Net.Sockets.Socket _socket, int disconnectedMode) { Socket = _socket; DisconnectedMode = disconnectedMode; }
    }
}
