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
        /// <summary>与 MiddleWareController 相同：先建全局对象（Open），再按 delopyWCF 建 App 宿主</summary>
        internal static ServiceHost OpenAppHost(out Uri app)
        {
            GlobalHelper.ReCreateGlobalHelper();
            app = new Uri(string.Format("http://localhost:{0}/MiddleWare/AppService", UpgradeServiceTests.FreePort()));
            ServiceHost host = new ServiceHost(new TigerAppService(), app);
            host.AddServiceEndpoint(typeof(TigerAppService), new WebHttpBinding() { TransferMode = TransferMode.Streamed, ContentTypeMapper = new RawContentTypeMapper() }, app).Behaviors.Add(new WebHttpBehavior() { DefaultBodyStyle = WebMessageBodyStyle.Wrapped });
            host.Open();
            return host;
        }

        [Fact]
        public void AppPaymentDescriptionListsTheRequestedPayments()
        {
            // 该操作原为非 public，Mono 的类契约只收 public 方法
            Uri app;
            ServiceHost host = OpenAppHost(out app);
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

        [Fact]
        public void FormPostGetsTheOperationsOwnAnswerAndTheHostServesOn()
        {
            // 以表单提交的登录会员查询：请求体按原始流交给操作，操作答复自己的结果（这里没有数据库：出错）
            Uri app;
            ServiceHost host = OpenAppHost(out app);
            try
            {
                WebClient client = new WebClient() { Encoding = System.Text.Encoding.UTF8 };
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                string reply = client.UploadString(app + "/TigerAppGetLoginUser", "loginNumber=001&password=pw");
                string json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(reply.Trim('"')));
                Assert.Contains("获取登录会员出错", json);
                Assert.Equal("true", new WebClient().DownloadString(app + "/OpenState"));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void OfflineDeviceOperationsAnswerFromTheirOwnLogic()
        {
            // 盘点机授权检查交 ERP 服务（替身：未授权）；取授权时服务器没有注册盘点机
            Uri app;
            ServiceHost host = OpenAppHost(out app);
            try
            {
                WebClient client = new WebClient() { Encoding = System.Text.Encoding.UTF8 };
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                Assert.Contains("盘点机未授权", client.UploadString(app + "/CheckOfflineDevice", "{\"SessionId\":\"\",\"PackageGuid\":\"P1\"}"));
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                Assert.Contains("服务器没有配置注册商", client.UploadString(app + "/GetOfflineDevice", "{\"SessionId\":\"\"}"));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void NonTigerMonitorDataIsServedAndRunsItsProcedure()
        {
            // 非讯宝数据接口（运营数据汇总，原只在未编入的 TigerAppService.Monitor 中）：存储过程经 SqlClient 执行，这里没有数据库，答复其失败
            Uri app;
            ServiceHost host = OpenAppHost(out app);
            try
            {
                WebClient client = new WebClient() { Encoding = System.Text.Encoding.UTF8 };
                string reply = client.DownloadString(app + "/GetNoTigerMonitoerData?ip=1&mac=2026-12-01&markStr=2026-12-31");
                Assert.Contains("\"State\":false", reply);
                Assert.Contains("非讯宝数据接口 ：", reply);
            }
            finally
            {
                host.Close();
            }
        }
    }
}
