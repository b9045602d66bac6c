using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class AppServiceTests
    {
        [Fact]
        public void AppPaymentDescriptionListsTheRequestedPayments()
        {
            // 与 MiddleWareController 相同：先建全局对象（Open），再按 delopyWCF 建 App 宿主；该操作原为非 public，Mono 的类契约只收 public 方法
            GlobalHelper.ReCreateGlobalHelper();
            Uri app = new Uri(string.Format("http://localhost:{0}/MiddleWare/AppService", UpgradeServiceTests.FreePort()));
            ServiceHost host = new ServiceHost(new TigerAppService(), app);
            host.AddServiceEndpoint(typeof(TigerAppService), new WebHttpBinding() { TransferMode = TransferMode.Streamed, ContentTypeMapper = new RawContentTypeMapper() }, app).Behaviors.Add(new WebHttpBehavior() { DefaultBodyStyle = WebMessageBodyStyle.Wrapped });
            host.Open();
            try
            {
                WebClient client = new WebClient() { Encoding = System.Text.Encoding.UTF8 };
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                string reply = client.UploadString(app + "/TigerAppGetPaymentDesc", "{\"PaymentCode\":\"19\",\"WXPayCode\":\"104\"}");
                Assert.Contains("\\\"Success\\\":true", reply);
                Assert.Contains("支持支付宝付款码，银联在线等支付方式", reply);
            }
            finally
            {
                host.Close();
            }
        }
    }
}
