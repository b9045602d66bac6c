/*
 * Opens an outgoing TCP connection in two steps. Connect moves the state from Closed to Connecting
 * and starts BeginConnect. ConnectCallback then finishes the connect, sizes the socket buffers,
 * calls SetKeepAlive, sets the state to Connected, calls OnConnected and then Receive. A failure
 * in either step is passed to OnErrorReceived and followed by a call to Close.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Communication.Core.Net.Enums;

namespace Communication.Core.Net
{
    using Socket = System.Net.Sockets.Socket;

    /// <summary>
    /// Client for net
    /// </summary>
    [Obsolete("请使用 Communication.Core.Socket.CommunicationClient")]
    public class NetworkClient : NetworkBase
    {
        #region Private methods
        /// <summary>
        /// Connect to the endpoint
        /// 连接到服务开始异步接收数据
        /// </summary>
        /// <param name="endPoint">服务地址</param>
        public void Connect(IPEndPoint endPoint)
        {
            // A repeated call while already connected returns quietly instead of throwing.
            if (NetState == SocketState.Connected) return;

            try
            {
                // Only a Closed client may start connecting; any other state throws into the catch
                // below.
                if (NetState != SocketState.Closed)
                {
                    throw new Exception("Trying to connecting during " + NetState.ToString());
                }
                OnChangeState(SocketState.Connecting);
                // An existing NetSocket is reused; a new IPv4 TCP socket is created only when
                // there is none.
                if (NetSocket == null)
                {
                    NetSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                }
                // The socket itself is passed as state so the callback can detect whether
                // NetSocket was replaced meanwhile.
                NetSocket.BeginConnect(endPoint, new AsyncCallback(ConnectCallback), NetSocket);
            }
            catch (Exception err)
            {
                OnErrorReceived("Connecting error.", err);
                Close("Error connecting");
            }
        }

        /// <summary>
        /// Connected to the endpoint
        /// </summary>
        /// <param name="ar">状态对象</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)ar.AsyncState;

                handler.EndConnect(ar);

                // A callback for a socket that is no longer NetSocket belongs to a stale attempt,
                // so it closes and stops.
                if (NetSocket != handler)
                {
                    Close("Trying to connecting during another time.");
                    return;
                }
                if (NetState != SocketState.Connecting)
                    throw new Exception("Trying to connecting during " + NetState.ToString());

                // Both socket buffers are sized to match ByteBuffer.
                NetSocket.ReceiveBufferSize = ByteBuffer.Length;
                NetSocket.SendBufferSize = ByteBuffer.Length;

                SetKeepAlive();
                // The state becomes Connected before OnConnected and Receive run, so code they
                // reach sees it.
                OnChangeState(SocketState.Connected);

                OnConnected(NetSocket);

                Receive();
            }
            catch (Exception err)
            {
                // Close is called before the error is reported.
                Close("Error when connected.");
                //并通知用户自己处理内部异常，经过这样处理过的异常，可异步捕获内部的异常，通知外部代码，并继续向下执行。
                OnErrorReceived("Exception were happend when connecting receiving.", err);
            }
        }
        #endregion
    }
}
