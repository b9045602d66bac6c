using System;
using System.Net;
using System.Net.Sockets;
using Communication.Core.Socket.Enums;
using Communication.Core.Socket.HandlerEvent;

namespace Communication.Core.Socket
{
    /// <summary>
    /// 客户端与服务端共用的套节字、缓冲区与事件
    /// </summary>
    public abstract class CommunicationBase
    {
        public event EventHandler<ConnectedEventArgs> Connected;
        public event EventHandler<DisconnectedEventArgs> Disconnected;
        public event EventHandler<ReceiveDatadEventArgs> Received;
        public event EventHandler<SendDatadEventArgs> Sended;
        public event EventHandler<ErrorEventArgs> Errored;

        /// <summary>
        /// 通信套节字
        /// </summary>
        protected System.Net.Sockets.Socket NetSocket { get; set; }

        /// <summary>
        /// 是否运行中
        /// </summary>
        public bool IsRunning { get; protected set; }

        public IPAddress Address { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// 接收缓冲区大小
        /// </summary>
        protected int BufferSize { get; private set; }

        /// <summary>
        /// 接收缓冲区
        /// </summary>
        protected byte[] Buffer { get; private set; }

        /// <summary>
        /// 套节字是否已连接
        /// </summary>
        public bool IsConnected
        {
            get { return NetSocket != null && NetSocket.Connected; }
        }

        protected CommunicationBase(IPAddress address, int port)
        {
            Address = address;
            Port = port;
            BufferSize = 64 * 1024;
            Buffer = new byte[BufferSize];
            NetSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        public abstract void Start();
        public abstract void Stop();
        public abstract void ReStart();

        protected virtual void OnStarted(System.Net.Sockets.Socket socket) { }

        protected virtual void OnStoped(System.Net.Sockets.Socket socket) { }

        protected void OnConnected(System.Net.Sockets.Socket socket)
        {
            Connected?.Invoke(this, new ConnectedEventArgs(socket));
        }

        protected void OnDisconnected(System.Net.Sockets.Socket socket, DisconnectCase disconnectCase)
        {
            Disconnected?.Invoke(this, new DisconnectedEventArgs(socket, (int)disconnectCase) { Error = disconnectCase.ToString() });
        }

        protected void OnDisconnected(System.Net.Sockets.Socket socket, ClientCloseState closeState)
        {
            Disconnected?.Invoke(this, new DisconnectedEventArgs(socket, (int)closeState) { Error = closeState.ToString() });
        }

        protected void OnReceived(System.Net.Sockets.Socket socket, byte[] data)
        {
            Received?.Invoke(this, new ReceiveDatadEventArgs(socket, data));
        }

        protected void OnSended(System.Net.Sockets.Socket socket, SendState state)
        {
            Sended?.Invoke(this, new SendDatadEventArgs(socket, state));
        }

        protected void OnErrored(System.Net.Sockets.Socket socket, string message)
        {
            Errored?.Invoke(this, new ErrorEventArgs(socket, message));
        }

        /// <summary>
        /// 远端 IP 地址
        /// </summary>
        protected string GetRemoteAddress(EndPoint endPoint)
        {
            IPEndPoint ipEndPoint = endPoint as IPEndPoint;
            return ipEndPoint == null ? (endPoint == null ? "" : endPoint.ToString()) : ipEndPoint.Address.ToString();
        }
    }
}
