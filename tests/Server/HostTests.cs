using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class HostTests
    {
        [Fact]
        public void AppHostOpensAndHandsAppRequestsToTheClientService()
        {
            // 与 MiddleWareController.delopyWCF 相同：单例实例、类本身为契约、WebHttp（多参数操作按 Wrapped，请求体按原始流）
            Uri app;
            ServiceHost host = AppServiceTests.OpenAppHost(out app);
            try
            {
                WebClient client = new WebClient();
                Assert.Equal("true", client.DownloadString(app + "/OpenState"));
                // App 以 application/json 提交到原始流参数的操作
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                string reply = client.UploadString(app + "/AppExecute", "{\"OpeType\":\"no_such\",\"OtherData\":\"{}\"}");
                Assert.Contains("request not found", reply);
                // OMC 报表只答复 OMC 网页服务器已验证的会话
                string report = new WebClient().DownloadString(app + "/get_omc_guest_total?type=1&date_period=01&branch_no=&branch_list=&identity=nobody");
                Assert.Contains("用户信息错误", report);
                Assert.Contains("用户信息错误", new WebClient().DownloadString(app + "/get_omc_sale_amt_total?type=1&date_period=01&branch_no=&branch_list=&identity=nobody&oper_id="));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void PosHostServesTheContractAndRefusesPaymentsWhenUnregistered()
        {
            // 与 MiddleWareController.delopyWCF 相同：SmsSendService（即 MiddleWareService）以 IMiddleWare 契约、BasicHttp
            PosOperationsTests.Serve((client, pos) =>
            {
                Assert.True(client.ValidateDataBase());
                // 未注册：乐钱包充值在授权检查处被拒绝
                W82RetMsg ret = client.PayOrTopUP("001", "01", "T1", "pw", "C1", "", 10m);
                Assert.False(ret.State);
                Assert.Equal("未注册", ret.Msg);
                // 未注册：ICRM 储值卡支付在授权检查处被拒绝，宿主照常服务
                ret = client.ICRMSaveCardPay("C1", "2026-12-13 10:00:00", "V1", "001", 10m, "pw", new string[0]);
                Assert.False(ret.State);
                Assert.True(client.ValidateDataBase());
            });
        }
    }
}
