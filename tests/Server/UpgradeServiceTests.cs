using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Tiger.MiddleWare.Service.OtherUtility;
using Xunit;

namespace Tests.Server
{
    public class UpgradeServiceTests
    {
        class OneFileProvider : IFileUpgradeDataProvider
        {
            public IEnumerable<PublishedFile> GetAllPublishedFiles()
            {
                return new[] { new PublishedFile { Category = 1, FileName = "a.dll", PublishTime = new DateTime(2020, 1, 1) } };
            }
            public byte[] GetFile(string fName, DateTime publishTime) { return fName == "a.dll" ? new byte[] { 1, 2, 3 } : null; }
        }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void UpgradeHostServesPublishedFilesOverRest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "upgsvc_" + Guid.NewGuid().ToString("N"));
            GlobalHelper.fileSvc = new FileUpgradeService(dir, 20, new OneFileProvider(), new BandWidthController(256));
            int port = FreePort();
            string address = string.Format("http://localhost:{0}/MiddleWare/UpgradeService", port);
            // 与 MiddleWareController.delopyWCF 相同：单例实例、类本身为契约、WebHttp
            ServiceHost host = new ServiceHost(new UpgradeService(), new Uri(address));
            host.AddServiceEndpoint(typeof(UpgradeService), new WebHttpBinding() { TransferMode = TransferMode.Streamed }, new Uri(address)).Behaviors.Add(new WebHttpBehavior());
            host.Open();
            try
            {
                WebClient client = new WebClient();
                Assert.Contains("a.dll", client.DownloadString(address + "/GetPublishedFiles?category=1"));
                long ver = new DateTime(2020, 1, 1).Ticks;
                Assert.Contains("\"Size\":3", client.DownloadString(address + "/GetFileInfo?fileName=a.dll&time=" + ver));
                byte[] chunk = client.DownloadData(address + "/GetFile?fileName=a.dll&time=" + ver + "&pos=1");
                Assert.Equal(2, BitConverter.ToInt32(chunk, 0));
                Assert.Equal(new byte[] { 2, 3 }, new[] { chunk[6], chunk[7] });
                Assert.Contains("false", client.DownloadString(address + "/GetFile?fileName=none.dll&time=" + ver + "&pos=0").ToLower());
            }
            finally
            {
                host.Close();
            }
        }
    }
}
