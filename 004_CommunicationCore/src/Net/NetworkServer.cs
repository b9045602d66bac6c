/*
 * Runs a TCP listener on all IPv4 interfaces at Port. Accepts are chained asynchronously: Start
 * calls BeginAccept, and AcceptCallback stores each client in socketDic, raises
 * ConnectionRequested and calls BeginAccept again while the state stays Listening. Blocking accept
 * loops (watchconnecting, StartAcceptClient) also register clients and hand each one to its own
 * receiver. Accept requires the Listening state that Start sets, then turns the instance into a
 * single connection by replacing NetSocket with the given client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Communication.Core.Net;
using Communication.Core.Net.Enums;
using Communication.Core.Net.Events;

namespace Communication.Core.Net
{
    using Socket = System.Net.Sockets.Socket;

    /// <summary>
    /// 服务端
    /// </summary>
    [Obsolete("请使用 Communication.Core.Socket.CommunicationServer")]
    public class NetworkServer : NetworkBase
    {
        /// <summary>
        /// Shared by all accept paths with different keys: AcceptCallback uses the IP address alone
        /// and overwrites, while the blocking loops use "address:port" with Add, which throws on a
        /// duplicate key.
        /// </summary>
        private Dictionary<string, Socket> socketDic = new Dictionary<string, Socket>();

        private int port;

        /// <summary>
        /// Start reads this only when binding, so a new value takes effect at the next Start; 0
        /// lets the OS pick a port.
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        private EventHandler<NetworkSockConnectionRequestEventArgs> connectionRequested;

        public event EventHandler<NetworkSockConnectionRequestEventArgs> ConnectionRequested
        {
            // Lock-free subscribe: combine with a snapshot and publish with CompareExchange; if
            // another thread changed the field meanwhile, the returned value differs from the
            // snapshot and the loop retries, so no concurrent subscription is lost.
            add
            {
                EventHandler<NetworkSockConnectionRequestEventArgs> current;
                EventHandler<NetworkSockConnectionRequestEventArgs> comparand;
                current = this.connectionRequested;
                do
                {
                    comparand = current;
                    EventHandler<NetworkSockConnectionRequestEventArgs> combined =
                        (EventHandler<NetworkSockConnectionRequestEventArgs>)Delegate.Combine(comparand, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<NetworkSockConnectionRequestEventArgs>>(
                        ref this.connectionRequested,
                        combined,
                        comparand);
                }
                while (current != comparand);
            }
            // Mirrors add; removing a handler that was never subscribed leaves the list as it was,
            // and the loop ends after one pass.
            remove
            {
                EventHandler<NetworkSockConnectionRequestEventArgs> current;
                EventHandler<NetworkSockConnectionRequestEventArgs> comparand;
                current = this.connectionRequested;
                do
                {
                    comparand = current;
                    EventHandler<NetworkSockConnectionRequestEventArgs> removed =
                        (EventHandler<NetworkSockConnectionRequestEventArgs>)Delegate.Remove(comparand, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<NetworkSockConnectionRequestEventArgs>>(
                        ref this.connectionRequested,
                        removed,
                        comparand);
                }
                while (current != comparand);
            }
        }

        public void Start()
        {
            try
            {
                // Any previous socket, listening or connected, is closed first and close errors
                // are ignored, so Start can be called again to rebind.
                if (NetSocket != null)
                {
                    try
                    {
                        NetSocket.Close();
                    }
                    catch
                    {

                    }
                }
                NetSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Any, Port);
                NetSocket.Bind(endPoint);
                // Up to 500 connections may wait in the OS queue before being accepted.
                NetSocket.Listen(500);
                // Set before BeginAccept because AcceptCallback only raises the event and re-arms
                // while the state is Listening.
                this.OnChangeState(SocketState.Listening);
                // The listener itself travels as AsyncState so the callback can tell whether
                // NetSocket has been replaced since this accept began.
                NetSocket.BeginAccept(AcceptCallback, NetSocket);
            }
            catch (Exception ex)
            {
                // Bind or listen failures are reported here rather than thrown to the caller.
                this.OnErrorReceived("Swt", ex);
            }
        }

        /// <summary>
        /// Blocking loop that ends only when Accept throws, for example once the listening socket
        /// is closed.
        /// </summary>
        private void watchconnecting()//监听客户端发来的请求 
        {
            Socket client = null;
            IPAddress clientip = null;
            int clientport = 0;
            string strclientip;
            byte[] sendBytes;
            string key = null;
            while (true)
            {
                try
                {
                    client = NetSocket.Accept();
                }
                catch (Exception)
                {
                    return;
                }

                clientip = ((IPEndPoint)(client.RemoteEndPoint)).Address;
                clientport = ((IPEndPoint)client.RemoteEndPoint).Port;
                strclientip = clientip.ToString();
                // Before anything is read, the client receives its own endpoint as UTF-8 text of
                // the form "Name:<ip>,Port:<port>".
                sendBytes = Encoding.UTF8.GetBytes(string.Format("Name:{0},Port:{1}", strclientip, clientport));
                client.Send(sendBytes);
                key = ((IPEndPoint)client.RemoteEndPoint).ToString();
                Console.WriteLine("Connected: " + key + ".");
                socketDic.Add(key, client);//添加socket
                // One background thread per client, so these threads do not keep the process
                // alive.
                Thread thread = new Thread(new ParameterizedThreadStart(this.receive));
                thread.IsBackground = true;
                thread.Start(client);
            }
        }

        private void receive(object obj)//分发监听请求后的处理
        {
            Socket skt = obj as Socket;
            byte[] PacketBytes;
            while (true)
            {
                // A fresh 1 MiB buffer on every pass; TCP keeps no message boundaries, so one
                // Receive may hold part of a message or several.
                PacketBytes = new byte[1024 * 1024];
                try
                {
                    int bytesReceived = skt.Receive(PacketBytes);
                    string ss = Encoding.UTF8.GetString(PacketBytes, 0, bytesReceived);
                    Console.WriteLine("客户端IP:" + skt.RemoteEndPoint.ToString() + "发来了消息:" + "\r\n" + DateTime.Now.ToString() + "\r\n" + ss +
                                        "\r\n");
                    // The same fixed UTF-8 reply follows every receive.
                    skt.Send(Encoding.UTF8.GetBytes("服务器返回的信息"));

                }
                catch (Exception e)
                {
                    // On any failure the socket's "address:port" entry is removed (a missing key
                    // is a no-op), the remaining count is logged, and the socket is closed before
                    // the thread exits.
                    socketDic.Remove(skt.RemoteEndPoint.ToString());
                    Console.WriteLine("客户端已关闭 Socket 数量为" + socketDic.Count);
                    Console.WriteLine("客户端IP:" + skt.RemoteEndPoint.ToString() + "关闭" + "\r\n" + e.Message + "\r\n" + e.StackTrace + "\r\n");
                    skt.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// Blocking accept loop on the socket passed as state; it stops at the first exception,
        /// including a duplicate-key throw from Add.
        /// </summary>
        private void StartAcceptClient(object state)
        {
            Socket listenSocket = (Socket)state;
            while (true)
            {
                try
                {
                    Socket remoteClient = listenSocket.Accept();
                    this.socketDic.Add(remoteClient.RemoteEndPoint.ToString(), remoteClient);

                    if (this.connectionRequested != null)
                        this.connectionRequested(this, new NetworkSockConnectionRequestEventArgs(remoteClient));

                    // Reading happens on the thread pool, so this loop can return to Accept at
                    // once.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReceiveData), remoteClient);
                }
                catch (Exception)
                {
                    break;
                }
            }
        }

        private void ReceiveData(object state)
        {
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            // Closing the listener makes EndAccept throw ObjectDisposedException, which is
            // swallowed so the chain simply ends; a SocketException calls Close and reports, and
            // any other exception is only reported.
            try
            {
                Socket Listener = (Socket)ar.AsyncState;
                Socket client = Listener.EndAccept(ar);

                string Addr = ((IPEndPoint)client.RemoteEndPoint).Address.ToString();
                // Keyed by IP only, so a second connection from the same host replaces the first
                // entry.
                this.socketDic[Addr] = client;

                if (this.NetState == SocketState.Listening)
                {
                    // A stale listener means Start or Accept swapped NetSocket after this accept
                    // began, so the instance is closed and nothing is re-armed.
                    if (this.NetSocket != Listener)
                    {
                        this.Close("已更改000");
                        return;
                    }

                    if (this.connectionRequested != null)
                        this.connectionRequested(this, new NetworkSockConnectionRequestEventArgs(client));
                }

                // Only one BeginAccept is issued per completed accept, keeping exactly one pending
                // accept; once the state has left Listening, the old listener is closed instead.
                if (this.NetState == SocketState.Listening)
                    this.NetSocket.BeginAccept(AcceptCallback, Listener);
                else
                {
                    try
                    {
                        Listener.Close();
                    }
                    catch (Exception ex)
                    {
                        this.OnErrorReceived("Dos", ex);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException ex)
            {
                this.Close("7od");
                this.OnErrorReceived("Qos", ex);
            }
            catch (Exception ex)
            {
                this.OnErrorReceived("Qos", ex);
            }
        }

        /// <summary>
        /// Valid only while Listening; the listener is closed and the given client becomes
        /// NetSocket, so the pending BeginAccept ends through the ObjectDisposedException path in
        /// AcceptCallback.
        /// </summary>
        public void Accept(Socket client)
        {
            try
            {
                if (this.NetState != SocketState.Listening)
                    throw new Exception("AccessDenied :" + this.NetState.ToString());
                if (NetSocket != null)
                {
                    try
                    {
                        NetSocket.Close();
                    }
                    catch
                    {

                    }
                }
                this.NetSocket = client;
                // Both OS buffers are sized to the inherited ByteBuffer length.
                this.NetSocket.ReceiveBufferSize = this.ByteBuffer.Length;
                this.NetSocket.SendBufferSize = this.ByteBuffer.Length;
                this.SetKeepAlive();
                // The state becomes Connected before the connect notification and the first
                // Receive, so handlers already see the new state.
                this.OnChangeState(SocketState.Connected);
                this.OnConnected(this.NetSocket);
                this.Receive();
            }
            catch (Exception ex)
            {
                this.OnErrorReceived("Hhs", ex);
            }
        }
    }
}
