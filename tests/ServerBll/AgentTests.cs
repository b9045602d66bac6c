using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Communication.Core.Compress;
using Communication.Core.Socket.Client;
using Communication.Core.Socket.HandlerEvent;
using Communication.Core.Socket.Server;
using Tests.ServerPay;
using Tiger.MiddleWare.Service.BLL.Communication;
using Xunit;

namespace Tests.ServerBll
{
    public class AgentTests
    {
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// 通知服务器经 socket 发来的消息：Identify 把"端点|序列号"报给 Agent 服务器，TaskRequest 以
        /// "序列号|任务号"去取任务。Initialize 在这里做不完(Agent 地址的格式是隐藏字符串，LinkAddrss.ToString
        /// 拿到 null)，所以测试填入 Initialize 会填的地址与序列号，把同样的处理函数挂到连向 127.0.0.1 的客户端上。
        /// </summary>
        [Fact]
        public void Socket_messages_are_reported_to_the_agent_server_with_the_serial()
        {
            PayFixture.Global();
            string agentUrl = "http://127.0.0.1:" + FreePort() + "/";
            int noticePort = FreePort();
            BlockingCollection<string> posts = new BlockingCollection<string>();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(agentUrl);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        posts.Add(ctx.Request.Url.AbsolutePath + " " + r.ReadToEnd());
                    ctx.Response.Close();
                }
            });

            AgenHelper agent = AgenHelper.Instance;
            BindingFlags all = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            Type t = typeof(AgenHelper);
            CommunicationServer server = new CommunicationServer(IPAddress.Loopback, noticePort);
            CommunicationClient client = new CommunicationClient(IPAddress.Loopback, noticePort);
            t.GetField("_serial_no", all).SetValue(null, "SN0012345");
            t.GetField("_communication_client", all).SetValue(null, client);
            t.GetField("_connection_request_url", all).SetValue(agent, agentUrl + "3rdsoft/bms/socket/client/sendIdentify");
            t.GetField("_task_request_url", all).SetValue(agent, agentUrl + "3rdsoft/bms/socket/client/task/greet");
            client.Received += (EventHandler<ReceiveDatadEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ReceiveDatadEventArgs>), agent, t.GetMethod("Client_ReceiveData", all));
            client.Connected += (EventHandler<ConnectedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ConnectedEventArgs>), agent, t.GetMethod("Client_Connected", all));

            Socket atServer = null;
            ManualResetEventSlim connected = new ManualResetEventSlim();
            server.Connected += (s, e) => { atServer = e.Socket; connected.Set(); };
            try
            {
                server.Start();
                client.Start();
                Assert.True(connected.Wait(5000));
                Thread.Sleep(200);

                server.SendToClient(atServer, CompressByte.Compression(Encoding.UTF8.GetBytes("{\"SocketMassageType\":1,\"Content\":\"10.1.2.3:50001\"}")));
                string post;
                Assert.True(posts.TryTake(out post, 5000));
                Assert.Equal("/3rdsoft/bms/socket/client/sendIdentify 10.1.2.3:50001|SN0012345", post);

                server.SendToClient(atServer, CompressByte.Compression(Encoding.UTF8.GetBytes("{\"SocketMassageType\":2,\"Content\":\"T42\"}")));
                Assert.True(posts.TryTake(out post, 5000));
                Assert.Equal("/3rdsoft/bms/socket/client/task/greet SN0012345|T42", post);
            }
            finally
            {
                client.Stop();
                server.Stop();
                listener.Close();
                t.GetField("_communication_client", all).SetValue(null, null);
            }
        }
    }
}
