using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Tests.ServerPay;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.Sms.JXT;
using Xunit;

namespace Tests.ServerBll
{
    public class SmsTests
    {
        /// <summary>
        /// 未注册的服务(许可数 0)不发短信：SendSms 在发送前申请在线名额，被拒并说明原因
        /// </summary>
        [Fact]
        public void Unregistered_server_sends_no_sms()
        {
            PayFixture.Global();

            W82RetMsg ret = SendSmsHelper.SendSms("001", "01", "13800000000", "hello");

            Assert.False(ret.State);
            Assert.Equal("没有使用权限", ret.Msg);
        }

        /// <summary>
        /// 金讯通短信：账号、密码、号码与 GB18030 编码的内容放进平台地址(设置 serverUrl)的查询串，
        /// 平台答 -3 时报"余额不足"，答正数(短信标识)时发送成功，答其它未列出的代码时失败。平台收的是没有正文的 POST(无 Content-Length，HttpListener 会拒)，
        /// 所以这里用 TcpListener 答一次
        /// </summary>
        [Theory]
        [InlineData("-3", false, "余额不足")]
        [InlineData("123", true, "123")]
        [InlineData("-5", false, "-5")]
        public void Jxt_request_carries_the_account_and_maps_the_gateway_code(string reply, bool expected, string expectedMsg)
        {
            PayFixture.Global();
            TcpListener gateway = new TcpListener(IPAddress.Loopback, 0);
            gateway.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)gateway.LocalEndpoint).Port + "/sms";
            Task<string> asked = Task.Run(() =>
            {
                using (TcpClient c = gateway.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    string requestLine = r.ReadLine();
                    while (!string.IsNullOrEmpty(r.ReadLine())) { }
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><string xmlns=\"http://tempuri.org/\">" + reply + "</string>");
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(body, 0, body.Length);
                    return requestLine;
                }
            });
            SmsSender saved = SendSmsHelper.smsSender;
            SendSmsHelper.smsSender = new SmsSender() { SmsTerrace = SmsTerrace.JXT, SenderAccount = "SDK-001 ", SenderPassWord = "pw", ServiceUrl = url };
            try
            {
                string msg = "";
                bool sent = JXTSmsHelper.SendMessage("13800000000", "余额 100 元", ref msg);

                Assert.True(asked.Wait(5000));
                Assert.Equal("POST /sms?Sn=SDK-001&Pwd=pw&Mobile=13800000000&Content="
                    + HttpUtility.UrlEncode("余额 100 元", Encoding.GetEncoding("GB18030")) + "&data= HTTP/1.1", asked.Result, ignoreCase: true);
                Assert.Equal(expected, sent);
                Assert.Contains(expectedMsg, msg);
            }
            finally
            {
                SendSmsHelper.smsSender = saved;
                gateway.Stop();
            }
        }
    }
}
