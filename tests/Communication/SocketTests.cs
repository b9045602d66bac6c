using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Communication.Core.Compress;
using Communication.Core.Socket.Client;
using Communication.Core.Socket.Enums;
using Communication.Core.Socket.Server;
using Xunit;

namespace Tests.Communication
{
    public class SocketTests
    {
        [Fact]
        public void ClientAndServerExchangeCompressedMessages()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            CommunicationServer server = new CommunicationServer(IPAddress.Loopback, port);
            CommunicationClient client = new CommunicationClient(IPAddress.Loopback, port);
            byte[] atServer = null, atClient = null;
            Socket serverSide = null;
            var connected = new ManualResetEventSlim();
            var serverGot = new ManualResetEventSlim();
            var clientGot = new ManualResetEventSlim();
            server.Connected += (s, e) => { serverSide = e.Socket; };
            server.Received += (s, e) => { atServer = e.Data; serverGot.Set(); };
            client.Connected += (s, e) => connected.Set();
            client.Received += (s, e) => { atClient = e.Data; clientGot.Set(); };
            try
            {
                server.Start();
                client.Start();
                Assert.True(connected.Wait(15000));

                client.Send(CompressByte.Compression(Encoding.UTF8.GetBytes("{\"SocketMassageType\":1,\"Content\":\"SN1\"}")));
                Assert.True(serverGot.Wait(15000));
                server.SendToClient(serverSide, CompressByte.Compression(Encoding.UTF8.GetBytes("ok")));
                Assert.True(clientGot.Wait(15000));

                Assert.Equal("{\"SocketMassageType\":1,\"Content\":\"SN1\"}", Encoding.UTF8.GetString(CompressByte.Decompress(atServer)));
                Assert.Equal("ok", Encoding.UTF8.GetString(CompressByte.Decompress(atClient)));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
            Assert.Equal(SocketState.Closed, client.SocketState);
        }

        [Fact]
        public void ClientReportsDisconnectWhenServerCloses()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            CommunicationClient client = new CommunicationClient(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var disconnected = new ManualResetEventSlim();
            client.Disconnected += (s, e) => disconnected.Set();
            try
            {
                client.Start();
                listener.AcceptSocket().Close();
                Assert.True(disconnected.Wait(15000));
                Assert.Equal(SocketState.Closed, client.SocketState);
            }
            finally
            {
                client.Stop();
                listener.Stop();
            }
        }

        [Fact]
        public void ServerAcceptsClientsAgainAfterRestart()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            CommunicationServer server = new CommunicationServer(IPAddress.Loopback, port);
            var serverConnected = new ManualResetEventSlim();
            server.Connected += (s, e) => serverConnected.Set();
            CommunicationClient client = new CommunicationClient(IPAddress.Loopback, port);
            try
            {
                server.Start();
                server.ReStart();
                client.Start();
                Assert.True(serverConnected.Wait(15000));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }
    }
}
