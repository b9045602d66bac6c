using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using Newtonsoft.Json;
using Tiger.MiddleWare.Service;
using Tiger.MiddleWare.Service.BLL;
using Xunit;

namespace Tests.Server
{
    public class MiddleWareContractTests
    {
        private static T RoundTrip<T>(object server)
        {
            // 服务端以自身类型写出，控制台的服务引用副本读入（同 SOAP 消息体中的数据契约）
            MemoryStream ms = new MemoryStream();
            new DataContractSerializer(server.GetType()).WriteObject(ms, server);
            ms.Position = 0;
            return (T)new DataContractSerializer(typeof(T)).ReadObject(ms);
        }

        [Fact]
        public void ConsoleReadsTheServersPaymentAndCardResults()
        {
            var order = RoundTrip<Tiger.MiddleWare.UI.ServiceReference1.W82OrderResult>(new Tiger.Alipay.Trade.W82OrderResult { State = 1, TradeNO = "T9" });
            Assert.Equal(1, order.State);
            Assert.Equal("T9", order.TradeNO);
            Assert.NotNull(RoundTrip<Tiger.MiddleWare.UI.ServiceReference1.W82Cardinfo>(new Tiger.MiddleWare.Models.W82Cardinfo()));
        }

        [Fact]
        public void PosHostGivesOnlineTerminalsAndRoutesPayRequests()
        {
            GlobalHelper.ReCreateGlobalHelper();
            // 在线终端表（POS 经授权检查登记的终端）
            var users = (Dictionary<string, Tiger.MiddleWare.Models.OnlineInfo>)typeof(CheckRegister).GetField("UsersDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            DateTime end = new DateTime(2026, 12, 31, 8, 0, 0);
            users["001|01"] = new Tiger.MiddleWare.Models.OnlineInfo { BranchNo = "001", TerminalNo = "01", EndUserDate = end };
            Uri pos = new Uri(string.Format("http://localhost:{0}/MiddleWare/Service", UpgradeServiceTests.FreePort()));
            ServiceHost host = new ServiceHost(typeof(MiddleWareBase).Assembly.GetType("Tiger.MiddleWare.Service.SmsService.SmsSendService"), pos);
            host.AddServiceEndpoint(typeof(Tiger.MiddleWare.Interface.IMiddleWare), new BasicHttpBinding() { TransferMode = TransferMode.Streamed }, pos);
            host.Open();
            try
            {
                var factory = new ChannelFactory<Tiger.MiddleWare.Interface.IMiddleWare>(new BasicHttpBinding(), new EndpointAddress(pos));
                var client = factory.CreateChannel();
                // 与控制台 FrmOnLine 的读法相同
                var list = JsonConvert.DeserializeObject<List<Tiger.MiddleWare.UI.OnlineInfo>>(Encoding.UTF8.GetString(client.GetOnline()));
                var one = Assert.Single(list);
                Assert.Equal("001", one.BranchNo);
                Assert.Equal("01", one.TerminalNo);
                Assert.Equal(end, one.EndUserDate);
                // 未注册：OK 支付查询在授权检查处被拒绝
                Assert.Equal(99, client.OKQueryOrder("S1", "T1").State);
                // 统一支付：交易号为空时拒绝；前缀 28（微信）交给微信网关处理（此处无网关：未支付）
                Assert.Equal("请求参数non-null验证不通过", client.TigerPayQueryOrder("", "S1", null).Desc);
                var refund = client.TigerPayRefundOrder("2800001", "S1", 1m, null);
                Assert.Equal(-1, refund.State);
                Assert.Equal("2800001", refund.TradeNO);
                factory.Close();
            }
            finally
            {
                host.Close();
                users.Remove("001|01");
            }
        }

        [Fact]
        public void AlipayRefundQueryAsksForTheTradeNumberGiven()
        {
            // 统一支付退款查询：前缀 13（支付宝）交给网关查的是交易号，单号只作说明（此处无网关：未支付）
            GlobalHelper.ReCreateGlobalHelper();
            var pos = (MiddleWareBase)Activator.CreateInstance(typeof(MiddleWareBase).Assembly.GetType("Tiger.MiddleWare.Service.SmsService.SmsSendService"));
            var ret = pos.TigerPayQueryRefundOrder("1300001", "S1", null);
            Assert.Equal(-1, ret.State);
            Assert.Equal("1300001", ret.TradeNO);
        }

        [Fact]
        public void SaveCardTopUpIsRefusedByTheManagementRuleBeforeAnyWrite()
        {
            // 管理规则不予通过时，储值在写库之前返回（无数据库也不触及）
            string json = SaveCardHelper.SaveCardPayAndResult("A1", "C1", "2026-12-01 10:00:00", "V1", "001", 10m, 0m, "", true);
            var msg = JsonConvert.DeserializeObject<Tiger.MiddleWare.Models.W82NewRetMsg>(json);
            Assert.False(msg.State);
            Assert.Equal("由于管理规则限制,该会员无法办理储值", msg.Message);
        }
            [Fact]
        public void SaveCardFlowsAreReadByTheProductGroup()
        {
            // 充值流水按产品组选读储值卡表或会员账户表；无数据库时读取失败，答复“系统忙”；组外产品答复空串
            GlobalHelper.ReCreateGlobalHelper();
            var args = GlobalHelper._Global._MiddleWareArgs ?? (GlobalHelper._Global._MiddleWareArgs = new Tiger.MiddleWare.Models.MiddleWareArgs());
            var saved = args.Product;
            try
            {
                args.Product = new Tiger.Utility.Product.ProductInfo { ProductType = Tiger.Utility.Product.ProductType.fc_tkpos_xf_cz };
                Assert.Contains("系统忙", SaveCardHelper.GetSaveCardAddMoneyFlowOf20150410("C1", "", ""));
                args.Product = new Tiger.Utility.Product.ProductInfo { ProductType = Tiger.Utility.Product.ProductType.Tiger };
                Assert.Equal("", SaveCardHelper.GetSaveCardAddMoneyFlowOf20150410("C1", "", ""));
            }
            finally
            {
                args.Product = saved;
            }
        }
    }
}
