using System;
using System.Net;
using System.Net.Sockets;
using Communication.Core.Net.Enums;
using Communication.Core.Net.Events;

namespace Communication.Core.Net
{
    using Socket = System.Net.Sockets.Socket;

    /// <summary>
    /// NetworkClient 与 NetworkServer 共用的套节字、状态、接收与事件
    /// </summary>
    public abstract class NetworkBase
    {
        public event EventHandler<NetworkSockStateChangedEventArgs> StateChanged;
        public event EventHandler<NetworkSocketConnectedEventArgs> Connected;
        public event EventHandler<NetworkSocketDisconnectedEventArgs> Disconnected;
        public event EventHandler<NetworkSockDataArrivalEventArgs> DataArrival;
        public event EventHandler<NetworkSockErrorReceivedEventArgs> ErrorReceived;

        /// <summary>
        /// 通信套节字
        /// </summary>
        protected Socket NetSocket { get; set; }

        /// <summary>
        /// 当前状态
        /// </summary>
        public SocketState NetState { get; private set; }

        /// <summary>
        /// 接收缓冲区
        /// </summary>
        protected byte[] ByteBuffer = new byte[64 * 1024];

        protected void OnChangeState(SocketState newState)
        {
            SocketState prevState = NetState;
            NetState = newState;
            StateChanged?.Invoke(this, new NetworkSockStateChangedEventArgs(newState, prevState));
        }

        protected void OnErrorReceived(string function, Exception ex)
        {
            ErrorReceived?.Invoke(this, new NetworkSockErrorReceivedEventArgs(function, ex));
        }

        protected void OnConnected(Socket socket)
        {
            Connected?.Invoke(this, new NetworkSocketConnectedEventArgs(((IPEndPoint)socket.RemoteEndPoint).Address));
        }

        protected void SetKeepAlive()
        {
            NetSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
        }

        /// <summary>
        /// 开始异步接收
        /// </summary>
        protected void Receive()
        {
            NetSocket.BeginReceive(ByteBuffer, 0, ByteBuffer.Length, SocketFlags.None, ReceiveCallback, NetSocket);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)ar.AsyncState;
                int count = handler.EndReceive(ar);
                if (count == 0)
                {
                    Close("Remote closed");
                    return;
                }
                byte[] data = new byte[count];
                Array.Copy(ByteBuffer, data, count);
                DataArrival?.Invoke(this, new NetworkSockDataArrivalEventArgs(data));
                if (NetSocket == handler) Receive();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Close("Error when receiving");
                OnErrorReceived("Receive", ex);
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close(string reason)
        {
            Socket socket = NetSocket;
            NetSocket = null;
            if (socket != null)
            {
                try
                {
                    socket.Close();
                }
                catch
                {
                }
            }
            if (NetState == SocketState.Closed) return;
            OnChangeState(SocketState.Closed);
            Disconnected?.Invoke(this, new NetworkSocketDisconnectedEventArgs(reason));
        }
    }
}
