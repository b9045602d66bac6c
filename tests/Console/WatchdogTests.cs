using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.UI;
using Xunit;

namespace Tests.Console
{
    public partial class ConsoleTests
    {
        /// <summary>
        /// 看门狗：WCFClient.TestServer 向本机服务端的 OpenState 询问服务是否开着
        /// </summary>
        [Fact]
        public void Watchdog_probe_is_true_only_while_the_server_answers_its_state()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            MethodInfo testServer = typeof(FrmMain).Assembly.GetType("Tiger.MiddleWare.UI.WCFClient").GetMethod("TestServer");
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://localhost:" + port + "/MiddleWare/AppService/");
            server.Start();
            Thread answer = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath.EndsWith("/OpenState") ? "true" : "");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            answer.Start();
            MiddleWareArgs before = GlobalHelper._Global._MiddleWareArgs;
            GlobalHelper._Global._MiddleWareArgs = new MiddleWareArgs { Port = port };
            try
            {
                Assert.True((bool)testServer.Invoke(null, new object[] { 1 }));
                server.Stop();
                Assert.False((bool)testServer.Invoke(null, new object[] { 1 }));
            }
            finally
            {
                GlobalHelper._Global._MiddleWareArgs = before;
                server.Close();
            }
        }
    }
}
