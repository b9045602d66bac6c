using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Text;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class AppQueryTests
    {
        [Fact]
        public void AppQueryOfAnUnknownOrderKindAnswersSuccessWithoutData()
        {
            // TigerAppQuery 读表单参数，orderid 不在所列之中时不查任何支付平台，应答 Success/Message/Data 的 JSON（Base64）
            Uri app;
            ServiceHost host = AppServiceTests.OpenAppHost(out app);
            try
            {
                WebClient client = new WebClient() { Encoding = Encoding.UTF8 };
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                string reply = client.UploadString(app + "/TigerAppQuery", "userid=0001&posid=01&orderid=1234&outtradeorder=T100&paytype=" + Uri.EscapeDataString("微信"));
                string json = Encoding.UTF8.GetString(Convert.FromBase64String(reply.Trim('"')));
                Assert.Equal("{\"Success\":true,\"Message\":\"成功\",\"Data\":null}", json);
            }
            finally
            {
                host.Close();
            }
        }
    }
}
