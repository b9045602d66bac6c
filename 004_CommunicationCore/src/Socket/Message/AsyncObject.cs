using System.Net.Sockets;

namespace Communication.Core.Socket.Message
{
    /// <summary>
    /// 网络连接对象类
    /// </summary>
    public class AsyncObject
    {
        /// <summary>
        /// 连接序列号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 网络连接对象
        /// </summary>
        public System.Net.Sockets.Socket Socket { get; set; }
    }
}
