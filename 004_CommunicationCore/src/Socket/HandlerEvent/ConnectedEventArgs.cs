using System;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 已连接事件参数
    /// </summary>
    public class ConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// 对象处理台程序
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }
        /// <summary>
        /// 连接事件参数
        /// </summary>
        /// <param name="_Socket">当前通信socket</param>
        public ConnectedEventArgs(System.Net.Sockets.Socket _Socket)
        {
            // The socket is stored as given, with no null check, so handlers should not assume a
            // live or non-null connection.
            Socket = _Socket;
        }
    }
}
