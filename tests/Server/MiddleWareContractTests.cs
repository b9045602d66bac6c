using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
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
        public void GetOnlineGivesTheConsoleUtf8JsonOfTheOnlineTerminals()
        {
            GlobalHelper.ReCreateGlobalHelper();
            // 在线终端表（POS 经授权检查登记的终端）
            var users = (Dictionary<string, Tiger.MiddleWare.Models.OnlineInfo>)typeof(CheckRegister).GetField("UsersDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            DateTime end = new DateTime(2026, 12, 31, 8, 0, 0);
            users["001|01"] = new Tiger.MiddleWare.Models.OnlineInfo { BranchNo = "001", TerminalNo = "01", EndUserDate = end };
            try
            {
                MiddleWareBase svc = (MiddleWareBase)Activator.CreateInstance(typeof(MiddleWareBase).Assembly.GetType("Tiger.MiddleWare.Service.SmsService.SmsSendService"), true);
                byte[] data = svc.GetOnline();
                // 与控制台 FrmOnLine 的读法相同
                var list = JsonConvert.DeserializeObject<List<Tiger.MiddleWare.UI.OnlineInfo>>(Encoding.UTF8.GetString(data));
                var one = Assert.Single(list);
                Assert.Equal("001", one.BranchNo);
                Assert.Equal("01", one.TerminalNo);
                Assert.Equal(end, one.EndUserDate);
            }
            finally
            {
                users.Remove("001|01");
            }
        }
    }
}
