/*
 * Runs a TCP client that connects asynchronously, keeps one receive pending at a time and sends
 * data with asynchronous callbacks, reporting each outcome through the base class's On* hooks. All
 * state changes go through the SocketState setter, which raises ConnectionStateChanged once per
 * real change and clears IsRunning on Closed or Closing. A System.Timers.Timer started in the
 * constructor acts as a watchdog. When AutomaticReconnect is on, each tick decides whether to call
 * ReStart, which is Stop followed by Start on a fresh socket. Received data can refresh a session
 * timestamp that the watchdog checks when EnableExpireVerify is set.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Communication.Core.Socket.Enums;
using Communication.Core.Socket.HandlerEvent;

namespace Communication.Core.Socket.Client
{
    public class CommunicationClient : CommunicationBase
    {
        /// <summary>
        /// 重连成功后激发的事件
        /// </summary>
        public event EventHandler<ReConnectedEventArgs> Reconnected;
        /// <summary>
        /// 套节字状态变更后激发的事件
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// 套节字状态
        /// </summary>
        private SocketState socketState;

        /// <summary>
        /// 上次连接检测时间
        /// </summary>
        private DateTime connectionLastElapesdDateTime;

        protected ArraySegment<byte> BomBytes;

        /// <summary>
        /// 套节字状态
        /// </summary>     
        public SocketState SocketState
        {
            get { return socketState; }
            // Setting the current value again does nothing, so no duplicate events are raised. The
            // event carries the new state, because it is raised after the field is assigned.
            private set
            {
                //只有值变更，才激发状态改变事件
                if (value != socketState)
                {
                    //如果为已关闭或正在关闭状态,则将运行状态置为false
                    if (value == SocketState.Closed || value == SocketState.Closing) IsRunning = false;

                    //赋值
                    socketState = value;

                    //激发事件
                    if (ConnectionStateChanged != null)
                        ConnectionStateChanged(this, new ConnectionStateChangedEventArgs(SocketState));
                }
            }
        }

        /// <summary>
        /// 检测连接状态的时间间隔
        /// </summary>
        private int interval;

        /// <summary>
        /// 检测连接状态的时间间隔
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set
            {
                // With the 5000 ms set by the constructor the check passes; any value from 0 to
                // 2999 throws before the field changes.
                if (value < 3000)
                    throw new NotSupportedException("the interval set must be 3000 ms or greater.");
                // ConnectionTimer takes this value only when the constructor creates it; later
                // sets change the field but not the timer.
                interval = value;
            }
        }

        /// <summary>
        /// Timer变量是否处于开始状态
        /// </summary>
        private bool inTimerProcessStart = false;

        /// <summary>
        /// Timer变量是否处于处理阶段
        /// </summary>
        private bool inTimerProcess = false;

        /// <summary>
        /// 自动重连
        /// </summary>
        private bool automaticReconnect = false;

        /// <summary>
        /// 连接Timer
        /// </summary>
        private System.Timers.Timer ConnectionTimer;

        /// <summary>
        /// 上次数据会话刷新时间
        /// </summary>
        private DateTime LastRefreshDateTime { get; set; }

        /// <summary>
        /// 数据丢失时间距最后会话刷新时间大于180秒时断开连接 
        /// </summary>
        public bool EnableExpireVerify { get; set; }

        /// <summary>
        /// 自动重连选项，默认为false
        /// </summary>
        public bool AutomaticReconnect
        {
            get { return automaticReconnect; }
            set
            {
                if (automaticReconnect != value)
                {
                    automaticReconnect = value;
                }
            }
        }

        private static object obj = new object();

        /// <summary>
        /// Interval must be assigned before the timer is built, since the timer reads it once here.
        /// </summary>
        public CommunicationClient(System.Net.IPAddress address, int port) : base(address, port)
        {
            Interval = 5000;
            ConnectionTimer = new System.Timers.Timer(Interval);
            ConnectionTimer.Elapsed += ConnectionTimer_Elapsed;
            // The timer starts ticking every 5000 ms right away, before Start is called. Its
            // Elapsed handler runs on a thread-pool thread, alongside the socket callbacks.
            ConnectionTimer.Start();
        }

        /// <summary>
        /// 3分钟数据会话时长
        /// </summary>
        private void ConnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With AutomaticReconnect off, a tick does nothing at all, so Reconnected is not
            // raised and the timestamp is not updated.
            if (!automaticReconnect) return;
            bool needReStart = false;
            if (SocketState == SocketState.Connecting)
            {
                // The timestamp is written only at the end of a tick that runs to completion. Its
                // first value is DateTime.MinValue, so the first tick that finds the client
                // Connecting sees a huge gap and goes on to restart. After that, ticks keep
                // returning here until 60000 seconds have passed.
                TimeSpan timeSpan = DateTime.Now - connectionLastElapesdDateTime;
                //正在连接且距上次检测小于60000S时不处理
                if (timeSpan.TotalSeconds < 60000) return;
                needReStart = true;
            }
            //网络断开的状态
            if (!IsConnected)
            {
                needReStart = true;
            }
            //增加数据超期校验功能,数据丢失时间距最后会话刷新时间大于180秒时断开连接
            if (EnableExpireVerify)
            {
                // LastRefreshDateTime stays at DateTime.MinValue until RefreshSession first runs.
                // If the check is on before any data arrives, the first tick restarts. Example:
                // the last data came 185 s ago, 185000 ms > 180000, so the tick restarts.
                TimeSpan timeSpan2 = DateTime.Now - LastRefreshDateTime;
                if (timeSpan2.TotalMilliseconds > 180000)
                {
                    needReStart = true;
                }
            }
            if (needReStart)
            {
                ReStart();
            }
            // This is raised on every tick that gets past the AutomaticReconnect check, whether or
            // not ReStart ran, and carries the state after any restart.
            if (Reconnected != null)
            {
                Reconnected(this, new ReConnectedEventArgs(SocketState));
            }
            connectionLastElapesdDateTime = DateTime.Now;
        }

        /// <summary>
        /// 刷新会话
        /// </summary>
        public void RefreshSession()
        {
            // The lock is on a static object, so all client instances share it.
            lock (obj)
            {
                LastRefreshDateTime = DateTime.Now;
            }
        }

         /// <summary>
        /// 开始监听服务端数据
        /// </summary>
        public override void Start()
        {
            // The guard makes repeated calls harmless while running. Stop clears IsRunning, so
            // ReStart can get past it.
            if (IsRunning == false)
            {
                try
                {
                    // Stop sets NetSocket to null, so each start after a stop builds a new socket.
                    if (NetSocket == null) NetSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // The connect result arrives in ConnectCallback; only a synchronous throw from
                    // BeginConnect reaches the catch below.
                    NetSocket.BeginConnect(Address, Port, ConnectCallback, NetSocket);//开始连接
                    IsRunning = true;
                    SocketState = SocketState.Connecting;
                    OnStarted(NetSocket);
                }
                catch (Exception ex)
                {
                    IsRunning = false;
                    SocketState = SocketState.Closed;
                    OnDisconnected(NetSocket, DisconnectCase.Other);
                    OnErrored(NetSocket, ex.ToString());
                }
            }
        }

        /// <summary>
        /// 连接完成时调用
        /// </summary>
        /// <param name="ar"></param>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
              // EndConnect throws if the connection failed; each exception type is mapped to its
              // own DisconnectCase, and only unexpected ones also go to OnErrored.
              NetSocket.EndConnect(ar);
                SocketState = SocketState.Connected;
                // The first receive is posted here. From then on, ReceiveCallback posts each next
                // read itself.
                NetSocket.BeginReceive(Buffer, 0, BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
                OnConnected(NetSocket);
            }
            catch (ArgumentException)
            {
                SocketState = SocketState.Closed;
                OnDisconnected(NetSocket, DisconnectCase.ArgumentException);
            }
            catch (SocketException)
            {
                SocketState = SocketState.Closed;
                OnDisconnected(NetSocket, DisconnectCase.SocketException);
            }
            catch (Exception ex)
            {
                SocketState = SocketState.Closed;
                OnDisconnected(NetSocket, DisconnectCase.otherExceptions);
                OnErrored(NetSocket, ex.ToString());
            }
        }

        /// <summary>
        /// 更改状态
        /// </summary>
        /// <param name="state"></param>
        private void ChangeSocketState(SocketState state)
        {
            SocketState = state;
        }

        /// <summary>
        /// 异步接收回调
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // A socket closed or cleared by Stop ends the receive chain quietly, without
                // reporting a disconnect.
                if (NetSocket == null || NetSocket.Connected == false) return;
                int readByteCount = NetSocket.EndReceive(ar); //接收字节数
                // A zero-byte read means the server closed the connection: the state becomes
                // Closed, Disconnected is reported and no further receive is posted.
                if (readByteCount > 0) //如果服务器发来数据
                {
                    //通知客户端
                    byte[] byteResponse = new byte[readByteCount];
                    // Buffer is reused for the next read, so handlers get their own copy sized to
                    // the bytes read. For example, 12 bytes give a 12-byte array no matter how big
                    // BufferSize is.
                    System.Array.Copy(Buffer, byteResponse, readByteCount);
                    OnReceived(NetSocket, byteResponse);
                }
                else
                {
                    OnDisconnected(NetSocket, DisconnectCase.Other);
                    SocketState = SocketState.Closed;
                    return;
                }
                if (EnableExpireVerify)
                {
                    RefreshSession();
                }
                // The next read is posted only after OnReceived returns, so handlers never overlap
                // and reads stay in order.
                NetSocket.BeginReceive(Buffer, 0, BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), null);
            }
            catch (ArgumentException se)
            {
                OnDisconnected(NetSocket, DisconnectCase.ReceiveArgumentException);
                SocketState = SocketState.Closed;
                OnErrored(NetSocket, se.ToString());
            }
            catch (SocketException se)
            {
                // A disconnect is reported only when the socket no longer shows as connected, but
                // the state becomes Closed either way.
                if (NetSocket != null && !NetSocket.Connected)
                {
                    OnDisconnected(NetSocket, DisconnectCase.socketException);
                }

                SocketState = SocketState.Closed;
                OnErrored(NetSocket, se.ToString());
            }
            catch (Exception ex)
            {
                OnDisconnected(NetSocket, DisconnectCase.ReceiveException);
                SocketState = SocketState.Closed;
                OnErrored(NetSocket, ex.ToString());
            }
        }

        /// <summary>
        /// 发送字节数据
        /// </summary>
        /// <param name="data">字节数据</param>
        public void Send(byte[] data)
        {
            try
            {
                //检验
                if (data == null) throw new NullReferenceException("data can't be null.");
                // These throws are caught by this method's own catch, so bad input is reported as
                // Failed plus an error and never reaches the caller.
                if (data.Length == 0) throw new NullReferenceException("data length can't be zero.");
                // Unknown marks a send that has been started; SendCallback later reports Success
                // or Failed for it.
                OnSended(NetSocket, SendState.Unknown);
                //发送
                NetSocket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(SendCallback), NetSocket);
            }
            catch (Exception ex)
            {
                OnSended(NetSocket, SendState.Failed);
                OnErrored(NetSocket, ex.ToString());
            }
        }

        /// <summary>
        /// 异步发送回调
        /// </summary>
        /// <param name="ar"></param>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                // EndSend uses the socket that began the send, taken from AsyncState, rather than
                // the current NetSocket field.
                System.Net.Sockets.Socket socket = (System.Net.Sockets.Socket)ar.AsyncState;
                socket.EndSend(ar);
                OnSended(NetSocket, SendState.Success);
            }
            catch (ArgumentException se)
            {
                OnSended(NetSocket, SendState.Failed);
                OnErrored(NetSocket, se.ToString());
            }
            catch (ObjectDisposedException)
            {
                // A socket disposed by Stop during a send is reported only as a failed send, with
                // no state change or error.
                OnSended(NetSocket, SendState.Failed);
            }
            catch (SocketException se)
            {
                OnSended(NetSocket, SendState.Failed);
                // A socket error during a send counts as a lost connection, so it also marks the
                // client Closed.
                SocketState = SocketState.Closed;
                OnDisconnected(NetSocket, DisconnectCase.SendSocketException);
                OnErrored(NetSocket, se.ToString());
            }
            catch (Exception se)
            {
                SocketState = SocketState.Closed;
                OnSended(NetSocket, SendState.Failed);
                OnDisconnected(NetSocket, DisconnectCase.SendOtherException);
                OnErrored(NetSocket, se.ToString());
            }
        }

        /// <summary>
        /// 停止客户端
        /// </summary>
        public override void Stop()
        {
            try
            {
                // Running and state are cleared, and ConnectionStateChanged raised, before the
                // socket is torn down, so handlers see Closed even if shutdown fails.
                IsRunning = false;
                SocketState = SocketState.Closed;
                OnStoped(NetSocket);
                if (NetSocket == null) return;
                try
                {
                    NetSocket.Shutdown(SocketShutdown.Both);
                }
                finally
                {
                    // The socket is closed and the field cleared even if Shutdown throws, so
                    // Start always connects on a fresh socket.
                    NetSocket.Close();
                    NetSocket = null;
                }
            }
            catch (Exception ex)
            {
                // An exception from Shutdown arrives here after the finally block has already
                // cleared NetSocket, so it is reported with a null socket.
                OnErrored(NetSocket, ex.ToString());
            }
        }

        /// <summary>
        /// Stop clears IsRunning and NetSocket first, so Start always begins a new connection.
        /// </summary>
        public override void ReStart()
        {
            Stop();
            Start();
        }
    }
}
