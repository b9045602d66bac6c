using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Tiger.MiddleWare.Service;
using Xunit;

namespace Tests.Server
{
    public class MiddleWareBaseUploadsTests
    {
        [Fact]
        public void PosGetsTheHmacMd5OfItsContentUnderItsKey()
        {
            // POS 经 SOAP 求 HMAC-MD5 签名：RetValue 为小写十六进制摘要
            GlobalHelper.ReCreateGlobalHelper();
            PosOperationsTests.Serve((client, pos) =>
            {
                var msg = client.GetHMACMD5("key1", "门店001金额10");
                byte[] hash = new HMACMD5(Encoding.UTF8.GetBytes("key1")).ComputeHash(Encoding.UTF8.GetBytes("门店001金额10"));
                Assert.True(msg.State);
                Assert.Equal(string.Concat(hash.Select(b => b.ToString("x2"))), msg.RetValue);
            });
        }
    }
}
