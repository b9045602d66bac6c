using System;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using IMiddleWare = Tiger.MiddleWare.Interface.IMiddleWare;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class PosOperationsTests
    {
        internal static void Serve(Action<IMiddleWare, Uri> calls)
        {
            // 与 MiddleWareController.delopyWCF 相同：SmsSendService 以 IMiddleWare 契约、BasicHttp 流式；元数据只在测试中打开
            Uri pos = new Uri(string.Format("http://localhost:{0}/MiddleWare/Service", UpgradeServiceTests.FreePort()));
            ServiceHost host = new ServiceHost(typeof(MiddleWareBase).Assembly.GetType("Tiger.MiddleWare.Service.SmsService.SmsSendService"), pos);
            host.AddServiceEndpoint(typeof(IMiddleWare), new BasicHttpBinding() { TransferMode = TransferMode.Streamed }, pos);
            host.Description.Behaviors.Add(new ServiceMetadataBehavior() { HttpGetEnabled = true });
            host.Open();
            try
            {
                ChannelFactory<IMiddleWare> factory = new ChannelFactory<IMiddleWare>(new BasicHttpBinding(), new EndpointAddress(pos));
                calls(factory.CreateChannel(), pos);
                factory.Close();
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void WsdlListsEveryPublicOperationOfTheService()
        {
            // 不在契约上的：授权检查后代为办理的无检查方法（README）
            string[] workers = { "LoginIn", "LoginOut", "SubmitTrade", "RegeditUser", "GetEUserInfo", "ResCustomerPwd", "SubmitReturnRecord", "ChangeCasherPwd", "AddOrModifyCasherInfo",
                "AddStorageInfo", "AddGoodsStocksInfo", "ReturnCalculator", "QuerySheetState", "SubmitOrderAndPay", "BastPaySubmitOrderAndPay", "BastPayQueryOrder", "BastPayRefundOrder", "BastPayReverseOrder", "NaHuaSuanSubmitOrderAndPay" };
            Serve((client, pos) =>
            {
                string wsdl = new WebClient().DownloadString(pos + "?wsdl");
                foreach (MethodInfo m in typeof(MiddleWareBase).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (Array.IndexOf(workers, m.Name) < 0)
                        Assert.Contains("<wsdl:operation name=\"" + m.Name + "\"", wsdl);
                // 端口类型与绑定各列一次契约的每个操作（重载以 Name 区分）
                Assert.Equal(2 * ContractDescription.GetContract(typeof(IMiddleWare)).Operations.Count, Regex.Matches(wsdl, "<wsdl:operation name=").Count);
            });
        }

        [Fact]
        public void PosCallsCardAndDataOperations()
        {
            Serve((client, pos) =>
            {
                // 储值卡：未注册，在授权检查处拒绝
                Assert.Equal("系统未注册", client.GetSaveCardInfo("C1").Message);
                // 会员卡、基础资料：查询与写入都到 SQL Server（此处没有）
                Assert.Contains("System.Data.SqlClient", client.JCGetVipCardID("13800000000").Message);
                W82RetMsg cls = client.InsertClassInfo("01", "饮料");
                Assert.False(cls.State);
                Assert.Contains("System.Data.SqlClient", cls.Msg);
                // 供应商进销存：查询失败时答复 null
                Assert.Null(client.GetItemInOutFlowOfSup("S1", new DateTime(2026, 1, 1), new DateTime(2026, 1, 31)));
                // 上传：加盟商认证读库失败
                DCResult up = client.UploadClasses(new ClassRequest { Auth = new AuthInfo { AffiliateNo = "A1", Password = "pw" } });
                Assert.Equal("BadDb", up.RtnCode);
            });
        }

        [Fact]
        public void PosCallsMessagingApprovalInvoiceAndPayOperations()
        {
            Serve((client, pos) =>
            {
                // 短信：平台设置读不到，答复未知平台
                W82RetMsg sms = client.SendSms("001", "01", "13800000000", "您好");
                Assert.False(sms.State);
                Assert.Equal("未知平台", sms.Msg);
                // 用户中台：地址设置读不到，登录得不到答复，令牌不变
                string token = "T0";
                Assert.Equal("收银员登陆失败，未获取到返回信息！", client.LJCashierLogin("0001", "pw", ref token).Msg);
                Assert.Equal("T0", token);
                // 订单审核、电子发票：状态查询与发票配置都读不到
                Assert.Equal("W82_approveResultError", client.OrderApprove("001", "PO0001", "").Msg);
                Assert.Equal("未配置发票类型和税号的对应关系！", client.SendInvoic("001", "F0001", 10m, "饮料", "", "", "").Message);
                // 支付：终端许可数为 0，拒绝
                var pay = client.YunPaySubmitPartialOrdery("S0001", "饮料", 10m, "001", "01", "", null);
                Assert.Equal(0, pay.State);
                Assert.Equal("没有使用权限", pay.Desc);
            });
        }
    }
}
