using System;
using System.Net.Sockets;

namespace Communication.Core.Socket.HandlerEvent
{
    /// <summary>
    /// 接收到数据事件参数
    /// </summary>
    public class ReceiveDatadEventArgs : EventArgs
    {
        /// <summary>
        /// 对象处理台程序
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }

        /// <summary>
        /// 字节数组
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 接收到数据事件参数
        /// </summary>
        public ReceiveDatadEventArgs(System.Net.Sockets.Socket _socket, byte[] _data) { Socket = _socket; Data = _data; }
    }
}
