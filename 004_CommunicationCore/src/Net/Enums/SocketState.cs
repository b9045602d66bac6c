namespace Communication.Core.Net.Enums
{
    /// <summary>
    /// 网络连接状态
    /// </summary>
    public enum SocketState
    {
        Closed,
        Connecting,
        Connected,
        Listening
    }
}
