/*
 * Runs a TCP server that accepts clients asynchronously, keeps one SocketAbsorberManager per
 * remote-address key, and passes each received chunk to OnReceived. Each accept callback starts a
 * receive loop for its client and then re-arms BeginAccept, so accepts form a chain that ends only
 * when IsRunning is false. The dictionary and the client count are shared with timer and socket
 * callbacks on other threads and are guarded by the static obj lock. EnableExpireVerify and
 * KeepAlive must be set before Start and before clients connect, because they are read only at
 * those moments.
 */
namespace Communication.Core.Socket.Server
{
    using Communication.Core.Compress;
    using Communication.Core.Socket.Enums;
    using Communication.Core.Socket.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Timers;

    public class CommunicationServer : CommunicationBase
    {
        /// <summary>
        /// Used both as the listen backlog and as the cap that the accept callback checks against
        /// _currentClientCount.
        /// </summary>
        private int _maxClientCount;
        /// <summary>
        /// Counts accepted sockets, not dictionary entries: two accepted sockets with the same key
        /// give one entry but a count of two.
        /// </summary>
        private int _currentClientCount;
        private System.Threading.Timer _timer;
        /// <summary>
        /// Keyed by GetRemoteAddress of the client's remote endpoint; a later connection with the
        /// same key replaces the earlier entry.
        /// </summary>
        private Dictionary<string, SocketAbsorberManager> _socketAbsorberDic;
        private bool keepAlive;
        /// <summary>
        /// Heartbeat period in milliseconds, read once per new key when its timer is built; the
        /// setter rejects values below _MIN_KEEPALIVE_BEATTIM (3000).
        /// </summary>
        private int _KEEPALIVE_BEATTIM;
        private int _MIN_KEEPALIVE_BEATTIM;
        private bool _enableExpireVerify;
        /// <summary>
        /// Serves as seconds in DoTask's idle test but as milliseconds for the timer period in
        /// Start, so with 180 the sweep runs every 180 ms and closes sessions idle for more than
        /// 180 s.
        /// </summary>
        private int _BEATTIM;
        /// <summary>
        /// These locks are static, so every server instance in the process shares them; obj guards
        /// the dictionary and the client count.
        /// </summary>
        private static object obj = new object();
        private static object refObj = new object();
        private static object keepliveObj = new object();
        private System.Threading.Timer _keepliveTask;

        public CommunicationServer(IPAddress address, int port, int maxClientCount = 100) : base(address, port)
        {
            this._maxClientCount = maxClientCount;
            this._socketAbsorberDic = new Dictionary<string, SocketAbsorberManager>();
            this._MIN_KEEPALIVE_BEATTIM = 3000;
            this._KEEPALIVE_BEATTIM = 30000;
            this._BEATTIM = 180;
        }

        public Dictionary<string, SocketAbsorberManager> SocketAbsorberDic
        {
            get
            {
                return this._socketAbsorberDic;
            }
            private set
            {
                this._socketAbsorberDic = value;
            }
        }

        public bool KeepAlive
        {
            get
            {
                return this.keepAlive;
            }
            set
            {
                this.keepAlive = value;
            }
        }

        public int KEEPALIVE_BEATTIM
        {
            get
            {
                return this._KEEPALIVE_BEATTIM;
            }
            set
            {
                if (value < this._MIN_KEEPALIVE_BEATTIM)
                {
                    throw new NotSupportedException("心跳时长不能小于" + this._MIN_KEEPALIVE_BEATTIM);
                }
                this._KEEPALIVE_BEATTIM = value;
            }
        }

        public bool EnableExpireVerify
        {
            get
            {
                return this._enableExpireVerify;
            }
            set
            {
                this._enableExpireVerify = value;
            }
        }

        /// <summary>
        /// Expiry sweep, run by _timer; it only closes idle sockets, and the entry is removed later
        /// when that client's pending receive fails and calls RemoveSession.
        /// </summary>
        private void DoTask(object state)
        {
            object syncRoot = null;
            try
            {
                syncRoot = obj;
                Monitor.Enter(syncRoot);
                // Walks backwards over a fresh ToList snapshot on each pass; obj is held
                // throughout, so RemoveSession on other threads waits until the sweep ends.
                for (int i = SocketAbsorberDic.Count - 1; i >= 0; i--)
                {
                    var deadAbsorber = SocketAbsorberDic.Values.ToList()[i];
                    if (deadAbsorber != null)
                    {
                        if ((DateTime.Now - deadAbsorber.LastRefreshDateTime).TotalSeconds > _BEATTIM)
                        {
                            DoStop(deadAbsorber.CurrentSocket);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OnErrored(null, ex.ToString());
            }
            finally
            {
                // syncRoot is assigned before Monitor.Enter, so Exit always releases the lock that
                // was entered.
                Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// Marks a session as alive so DoTask will not expire it; an unknown key is ignored. It
        /// takes refObj, not obj, so it does not wait for accepts, removals or sweeps.
        /// </summary>
        public void RefreshSession(string key)
        {
            object syncRoot = null;
            try
            {
                syncRoot = refObj;
                Monitor.Enter(syncRoot);
                if (!SocketAbsorberDic.ContainsKey(key))
                {
                    return;
                }
                SocketAbsorberManager deadAbsorber;
                if (SocketAbsorberDic.TryGetValue(key, out deadAbsorber))
                {
                    deadAbsorber.LastRefreshDateTime = DateTime.Now;
                }
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// Calling it again while running does nothing; a socket is created only when none exists,
        /// which Stop guarantees by setting NetSocket to null.
        /// </summary>
        public override void Start()
        {
            if (this.IsRunning)
            {
                return;
            }
            if (this.NetSocket == null)
            {
                this.NetSocket = new Socket(this.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            }
            this.NetSocket.ExclusiveAddressUse = false;
            // ReuseAddress lets the port be bound again right after Stop, for example during
            // ReStart.
            this.NetSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            this.NetSocket.Bind(new IPEndPoint(this.Address, this.Port));
            this.NetSocket.Listen(this._maxClientCount);
            this.NetSocket.BeginAccept(new AsyncCallback(this.HandleAcceptClientCallback), this.NetSocket);
            this.IsRunning = true;
            // The sweep timer exists only if EnableExpireVerify was true at this point; its first
            // run and its period are both _BEATTIM.
            if (this.EnableExpireVerify)
            {
                this._timer = new System.Threading.Timer(new TimerCallback(this.DoTask), null, this._BEATTIM, this._BEATTIM);
            }
            this.OnStarted(this.NetSocket);
        }

        public override void Stop()
        {
            if (!this.IsRunning)
            {
                return;
            }
            // Cleared first so that receive and accept callbacks completing on the sockets closed
            // below return at once instead of removing sessions or raising disconnect events.
            this.IsRunning = false;
            try
            {
                // Takes obj, the lock that the expiry sweep and the session removal hold, so no
                // session is removed while the sockets are closed here.
                Monitor.Enter(obj);
                foreach (SocketAbsorberManager deadAbsorber in SocketAbsorberDic.Values)
                {
                    this.DoStop(deadAbsorber.CurrentSocket);
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
            if (this._timer != null)
            {
                // Change(-1, -1) halts the sweep without disposing the timer.
                this._timer.Change(-1, -1);
            }
            this.NetSocket.Close();
            // NetSocket is null from here on, so OnStoped receives null, and Start after Stop
            // makes a new listening socket.
            this.NetSocket = null;
            // The dictionary and count are reset here because the callbacks for the closed sockets
            // skipped RemoveSession.
            lock (obj)
            {
                SocketAbsorberDic.Clear();
                this._currentClientCount = 0;
            }
            this.OnStoped(this.NetSocket);
        }

        private void DoStop(Socket socket)
        {
            if (socket == null)
            {
                return;
            }
            socket.Close();
        }

        /// <summary>
        /// Finds the entry by socket reference with a linear scan and decrements the count even
        /// when no entry matches, such as when a newer connection already replaced this socket's
        /// entry.
        /// </summary>
        private void RemoveSession(Socket socket)
        {
            lock (obj)
            {
                this._currentClientCount--;
                string key = SocketAbsorberDic.FirstOrDefault(p => p.Value.CurrentSocket == socket).Key;
                if (key != null)
                {
                    SocketAbsorberDic.Remove(key);
                }
            }
        }

        /// <summary>
        /// Returning while stopped leaves BeginAccept unarmed, which ends the accept chain.
        /// </summary>
        private void HandleAcceptClientCallback(IAsyncResult ar)
        {
            if (!this.IsRunning)
            {
                return;
            }
            Socket netSocket = (Socket)ar.AsyncState;
            Socket clientSocket;
            try
            {
                clientSocket = netSocket.EndAccept(ar);
            }
            catch (Exception exception)
            {
                this.OnErrored(null, exception.ToString());
                // Re-arms only if this is still the current listener; after Stop, NetSocket is
                // null or a new socket, so the old chain ends here.
                if (netSocket == this.NetSocket) netSocket.BeginAccept(new AsyncCallback(this.HandleAcceptClientCallback), netSocket);
                return;
            }
            // Over the cap, the client is closed and accepting continues; with 100 as the cap, the
            // 101st concurrent socket is refused.
            if (this._currentClientCount >= this._maxClientCount)
            {
                this.OnErrored(clientSocket, "最大连接数已经达到");
                this.DoStop(clientSocket);
                netSocket.BeginAccept(new AsyncCallback(this.HandleAcceptClientCallback), netSocket);
                return;
            }
            SocketAbsorberManager deadAbsorber = new SocketAbsorberManager
            {
                CurrentSocket = clientSocket
            };
            deadAbsorber.LastRefreshDateTime = DateTime.Now;
            string remoteAddress = this.GetRemoteAddress(clientSocket.RemoteEndPoint);
            bool isNewKey;
            lock (obj)
            {
                this._currentClientCount++;
                // A repeated key replaces the entry without closing the older socket, and no
                // second heartbeat timer is created for it.
                isNewKey = !SocketAbsorberDic.ContainsKey(remoteAddress);
                if (isNewKey)
                {
                    SocketAbsorberDic.Add(remoteAddress, deadAbsorber);
                }
                else
                {
                    SocketAbsorberDic[remoteAddress] = deadAbsorber;
                }
            }
            if (isNewKey)
            {
                if (this.keepAlive)
                {
                    // One timer per new key, raising Elapsed on the thread pool every
                    // _KEEPALIVE_BEATTIM ms; it sends a compressed JSON heartbeat while the socket
                    // reports Connected.
                    System.Timers.Timer killTime = new System.Timers.Timer();
                    killTime.Interval = _KEEPALIVE_BEATTIM;
                    killTime.Enabled = true;
                    killTime.Elapsed += delegate (object o, ElapsedEventArgs a)
                    {
                        if (clientSocket.Connected)
                        {
                            try
                            {
                                MessageContent content = new MessageContent
                                {
                                    SocketMassageType = SocketMassageType.Message,
                                    Content = "HEART_CONTENT"
                                };
                                byte[] bytes = CompressByte.Compression(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(content)));
                                this.SendToClient(clientSocket, bytes);
                            }
                            catch (SocketException exception)
                            {
                                this.OnErrored(clientSocket, exception.ToString());
                            }
                            return;
                        }
                        // Once the socket is no longer connected, the timer stops itself and
                        // reports the closed client.
                        killTime.Stop();
                        killTime.Enabled = false;
                        this.OnErrored(clientSocket, "Client closed the connection incorrectly ,IP-->" + this.GetRemoteAddress(clientSocket.RemoteEndPoint));
                    };
                    killTime.Start();
                }
            }
            this.OnConnected(clientSocket);
            byte[] receiveBuffer = new byte[BufferSize];
            // Each client gets its own buffer, passed with the socket as the receive state and
            // reused for every receive on that socket.
            clientSocket.BeginReceive(receiveBuffer, 0, BufferSize, SocketFlags.None, new AsyncCallback(this.HandleDataReceiveCallback), Tuple.Create(clientSocket, receiveBuffer));
            // Re-armed only after this client's setup so that accepting continues.
            netSocket.BeginAccept(new AsyncCallback(this.HandleAcceptClientCallback), netSocket);
        }

        private void HandleDataReceiveCallback(IAsyncResult ar)
        {
            if (!this.IsRunning)
            {
                return;
            }
            Tuple<Socket, byte[]> state = (Tuple<Socket, byte[]>)ar.AsyncState;
            Socket netSocket = state.Item1;
            byte[] receiveBuffer = state.Item2;
            try
            {
                int length = netSocket.EndReceive(ar);
                // A zero-byte read means the peer closed the connection, so the session is
                // removed, reported with ClientClose, and the socket is closed.
                if (length == 0)
                {
                    this.RemoveSession(netSocket);
                    this.OnDisconnected(netSocket, ClientCloseState.ClientClose);
                    this.DoStop(netSocket);
                }
                else
                {
                    byte[] buf = new byte[length];
                    // The received bytes are copied out of this client's buffer before the next
                    // receive is started.
                    Array.Copy(receiveBuffer, buf, length);
                    this.OnReceived(netSocket, buf);
                    // Passes the same state tuple on, keeping this socket's buffer in use for the
                    // next read.
                    netSocket.BeginReceive(receiveBuffer, 0, BufferSize, SocketFlags.None, new AsyncCallback(this.HandleDataReceiveCallback), state);
                }
            }
            catch (Exception exception)
            {
                // Any receive failure, including the one caused when a sweep or heartbeat path
                // closes the socket, ends the session with ReceiveError.
                this.RemoveSession(netSocket);
                this.OnDisconnected(netSocket, ClientCloseState.ReceiveError);
                this.OnErrored(netSocket, exception.ToString());
                this.DoStop(netSocket);
            }
        }

        /// <summary>
        /// A send that starts reports SendState.Unknown at once and later Success or Failed from
        /// HandleSendDataCallback, so OnSended fires twice per send. A socket that is not connected
        /// is reported as AgreeServerNotification but left in the dictionary.
        /// </summary>
        public void SendToClient(Socket toClient, byte[] data)
        {
            if (toClient.Connected)
            {
                try
                {
                    toClient.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(this.HandleSendDataCallback), toClient);
                    this.OnSended(toClient, SendState.Unknown);
                }
                catch (SocketException exception)
                {
                    this.OnSended(toClient, SendState.Failed);
                    this.OnErrored(toClient, exception.ToString());
                }
            }
            else
            {
                this.OnDisconnected(toClient, ClientCloseState.AgreeServerNotification);
            }
        }

        private void HandleSendDataCallback(IAsyncResult ar)
        {
            Socket netSocket = ar.AsyncState as Socket;
            int length;
            try
            {
                // The byte count from EndSend is not compared with the data length; only an
                // exception counts as failure.
                length = netSocket.EndSend(ar);
            }
            catch (Exception exception)
            {
                this.OnSended(netSocket, SendState.Failed);
                this.OnErrored(netSocket, exception.ToString());
                return;
            }
            this.OnSended(netSocket, SendState.Success);
        }

        /// <summary>
        /// Stop releases the listener and clears sessions, so Start builds a new socket and, if
        /// EnableExpireVerify is set, a new sweep timer.
        /// </summary>
        public override void ReStart()
        {
            this.Stop();
            this.Start();
        }
    }
}
