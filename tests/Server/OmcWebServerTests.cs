using System;
using System.IO;
using System.Net;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Tiger.MiddleWare.Service.BLL.WebServer;
using Xunit;

namespace Tests.Server
{
    public class OmcWebServerTests
    {
        static int port;
        static string root;

        static OmcWebServerTests()
        {
            root = Path.Combine(Path.GetTempPath(), "omcweb_" + Guid.NewGuid().ToString("N"));
            // 无扩展名的地址取 <根>/<地址>/<默认页>
            foreach (string dir in new[] { "a", "b" })
            {
                Directory.CreateDirectory(Path.Combine(root, dir));
            }
            File.WriteAllText(Path.Combine(root, "a", "omc_execute.html"), "execute page");
            File.WriteAllText(Path.Combine(root, "b", "omc_1240.html"), "page 1240");
            port = UpgradeServiceTests.FreePort();
            Assert.True(OMCWebServer.Initialize(port, root, "omc_execute.html").Start());
        }

        static HttpStatusCode Get(string defaultPage, string path, out string body)
        {
            OMCWebServer.Initialize(port, root, defaultPage);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost:" + port + path);
            using (HttpWebResponse response = GetResponse(request))
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                body = reader.ReadToEnd();
                return response.StatusCode;
            }
        }

        static HttpWebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        [Fact]
        public void ServesAllowedPagesAndRefusesOthers()
        {
            string body;
            Assert.Equal(HttpStatusCode.OK, Get("omc_execute.html", "/a", out body));
            Assert.Equal("execute page", body);
            Assert.Equal(HttpStatusCode.NotFound, Get("omc_execute.html", "/missing", out body));
            Assert.Equal(HttpStatusCode.NotFound, Get("../omcweb_outside.html", "/a", out body));

            // 不在允许列表的页面、未收到授权变更时需授权的页面
            File.WriteAllText(Path.Combine(root, "a", "other.html"), "other");
            Assert.Equal((HttpStatusCode)203, Get("other.html", "/a", out body));
            Assert.Equal("没有权限访问此页面", body);
            OMCWebServer.OmcChange = false;
            Assert.Equal((HttpStatusCode)203, Get("omc_1240.html", "/b", out body));
            Assert.Equal("license数量不够，请注册", body);
        }

        [Fact]
        public void ServesThePageOfAnAddressWithAQueryString()
        {
            string body;
            Assert.Equal(HttpStatusCode.OK, Get("omc_execute.html", "/a?key=omc1", out body));
            Assert.Equal("execute page", body);
        }
    }
}
