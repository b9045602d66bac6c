using Communication.Core.Socket.Enums;
using System;

namespace Communication.Core.Socket.Message
{
    /// <summary>
    /// MessageContent信息类,对应Json字符串
    /// </summary>
    [Serializable]
    public class MessageContent
    {
        /// <summary>
        /// 消息管理类型
        /// </summary>
        public SocketMassageType SocketMassageType { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; set; }
    }

    /// <summary>
    /// MessageContent信息类,对应Json字符串
    /// </summary>
    [Serializable]
    public class MessageContent<T>
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public SocketMassageType SocketMassageType { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public T Content { get; set; }
    }
}
