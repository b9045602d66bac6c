namespace Communication.Core.Socket.Enums
{
    /// <summary>
    /// 套节字状态
    /// </summary>
    public enum SocketState
    {
        Closed,
        Closing,
        Connecting,
        Connected,
        LoginSuccess,
        Logouted
    }

    /// <summary>
    /// 发送状态
    /// </summary>
    public enum SendState
    {
        Unknown,
        Success,
        Failed
    }

    /// <summary>
    /// 客户端断开的原因
    /// </summary>
    public enum DisconnectCase
    {
        Other,
        ArgumentException,
        SocketException,
        otherExceptions,
        ReceiveArgumentException,
        socketException,
        ReceiveException,
        SendSocketException,
        SendOtherException
    }

    /// <summary>
    /// 服务端所见客户端关闭的方式
    /// </summary>
    public enum ClientCloseState
    {
        ClientClose,
        ReceiveError,
        AgreeServerNotification
    }

    /// <summary>
    /// 消息类型
    /// </summary>
    public enum SocketMassageType
    {
        Message,
        Identify,
        TaskRequest
    }
}
