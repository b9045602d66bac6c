using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Aop.Api;
using Newtonsoft.Json.Linq;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Service.BLL.lib;
using Xunit;
using AlipayHelper = Tiger.MiddleWare.Service.BLL.Alipay.SubmitOrderAndPayHelper;

namespace Tests.ServerPay
{
    public class PayTests
    {
        static string Hex(byte[] b)
        {
            return string.Concat(b.Select(x => x.ToString("x2")));
        }

        /// <summary>
        /// 支付宝条码付款：交易参数写成 alipay.trade.pay 的请求交给网关，网关(替身)答"交易不存在"，
        /// POS 得到失败(State 4)与网关的代码
        /// </summary>
        [Fact]
        public void Alipay_barcode_pay_sends_the_trade_and_hands_the_unpaid_answer_to_the_pos()
        {
            PayFixture.Global();
            IDictionary<string, string> sent = null;
            DefaultAopClient.Answer = (p, r) => { sent = p; DefaultAopClient.NotPaid(p, r); };
            try
            {
                W82OrderResult result = AlipayHelper.Alipay2SubmitOrderAndPay("S20240501001", "商品", 12.5m, "281234567890123456", "1001^6", "01", "T1", "可乐");

                Assert.Equal("alipay.trade.pay", sent["method"]);
                JObject biz = JObject.Parse(sent["biz_content"]);
                Assert.Equal("S20240501001", (string)biz["out_trade_no"]);
                Assert.Equal("bar_code", (string)biz["scene"]);
                Assert.Equal("281234567890123456", (string)biz["auth_code"]);
                Assert.Equal("12.5", (string)biz["total_amount"]);
                Assert.Equal("1001", (string)biz["operator_id"]);
                Assert.Equal("01", (string)biz["store_id"]);
                Assert.Equal("6", (string)biz["extend_params"]["hb_fq_num"]);

                Assert.Equal(4, result.State);
                Assert.Equal("40004", result.Code);
                Assert.Null(result.TradeNO);
            }
            finally
            {
                DefaultAopClient.Answer = DefaultAopClient.NotPaid;
            }
        }

        /// <summary>支付宝退款：金额以小数点写入 refund_amount，与当前区域设置无关</summary>
        [Fact]
        public void Alipay_refund_amount_is_sent_with_a_decimal_point()
        {
            PayFixture.Global();
            IDictionary<string, string> sent = null;
            DefaultAopClient.Answer = (p, r) => { sent = p; DefaultAopClient.NotPaid(p, r); };
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                AlipayHelper.ReFundOrder("01", "S20240501003", "", "R20240501003", 12.5m);

                Assert.Equal("12.5", (string)JObject.Parse(sent["biz_content"])["refund_amount"]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                DefaultAopClient.Answer = DefaultAopClient.NotPaid;
            }
        }

        /// <summary>查询一笔网关不认识的单：未付款(0)，代码取网关的子代码</summary>
        [Fact]
        public void Alipay_query_of_an_unknown_trade_is_unpaid()
        {
            PayFixture.Global();
            W82QueryResult result = AlipayHelper.QueryOrder("01", "S20240501002");

            Assert.Equal(0, result.State);
            Assert.Equal("ACQ.TRADE_NOT_EXIST", result.Code);
        }

        /// <summary>微信支付数据：XML(字符串在 CDATA 中、整数原样)、MD5 签名(按名字排序、末尾接 key)、读回后验签</summary>
        [Fact]
        public void WxPayData_xml_and_sign()
        {
            PayFixture.Global();
            WxPayConfig.KEY = "0123456789abcdef0123456789abcdef";
            WxPayData data = new WxPayData();
            data.SetValue("out_trade_no", "S1");
            data.SetValue("total_fee", 350);
            data.SetValue("body", "可乐");
            data.SetValue("appid", "wx1");

            string expected;
            using (MD5 md5 = MD5.Create())
            {
                expected = Hex(md5.ComputeHash(Encoding.UTF8.GetBytes("appid=wx1&body=可乐&out_trade_no=S1&total_fee=350&key=" + WxPayConfig.KEY))).ToUpper();
            }
            Assert.Equal(expected, data.MakeSign());

            data.SetValue("sign", data.MakeSign());
            string xml = data.ToXml();
            Assert.Equal("<xml><appid><![CDATA[wx1]]></appid><body><![CDATA[可乐]]></body><out_trade_no><![CDATA[S1]]></out_trade_no><sign><![CDATA[" + expected + "]]></sign><total_fee>350</total_fee></xml>", xml);

            WxPayData back = new WxPayData();
            back.FromXml(xml);
            Assert.True(back.CheckSign());
            back.SetValue("total_fee", "1");
            Assert.Throws<WxPayException>(() => back.CheckSign());
        }

        /// <summary>
        /// 联动优势查询：报文按行 key=value 提交到参数中的地址，sign 为两次 HMAC-MD5(先空密钥、再数据密钥)
        /// </summary>
        [Fact]
        public void UMPay_query_request_is_signed_with_double_hmac()
        {
            PayFixture.Global();
            string url;
            Task<string> asked = PayFixture.AnswerOnce("<xml></xml>", out url);
            var settings = Tiger.MiddleWare.Service.BLL.UMPay.Config._UMPaySettingInfo;
            settings.MainUrl = url;
            settings.MerchantId = "M100";
            settings.DataKey = "datakey";
            settings.QueryOrderCode = "query_order";

            Tiger.MiddleWare.Service.BLL.UMPay.NormalUMPayHelper.QueryOrder("S3");

            Assert.True(asked.Wait(20000));
            string[] lines = asked.Result.Split('\n').Skip(1).ToArray();
            string sign = lines.First(l => l.StartsWith("sign=")).Substring(5);
            string signed = string.Concat(lines.Where(l => !l.StartsWith("sign=")).Select(l => l.Substring(l.IndexOf('=') + 1)));
            Assert.Contains("merchant_id=M100", lines);
            string inner = Hex(new HMACMD5(new byte[0]).ComputeHash(Encoding.UTF8.GetBytes(signed)));
            Assert.Equal(Hex(new HMACMD5(Encoding.UTF8.GetBytes("datakey")).ComputeHash(Encoding.UTF8.GetBytes(inner))), sign);
        }

        /// <summary>
        /// 联动优势付款：应答先按 & 与 = 拆开再逐项解码，res_msg 里编码的 & 不拆坏应答，付款成功照报成功
        /// </summary>
        [Fact]
        public void UMPay_pay_answer_is_split_before_it_is_decoded()
        {
            PayFixture.Global();
            string url;
            Task<string> asked = PayFixture.AnswerOnce("res_code=0000&res_msg=" + HttpUtility.UrlEncode("成功&已付"), out url);
            var settings = Tiger.MiddleWare.Service.BLL.UMPay.Config._UMPaySettingInfo;
            settings.MainUrl = url;
            settings.MerchantId = "M100";
            settings.DataKey = "datakey";
            settings.SubmitOrderPayCode = "pay_order";

            W82OrderResult result = Tiger.MiddleWare.Service.BLL.UMPay.NormalUMPayHelper.SubmitOrderAndPay("S5", "商品", 1m, 0m, "134567890123456789", "01", "001", "T1", "");

            Assert.True(asked.Wait(20000));
            Assert.Equal(1, result.State);
            Assert.Equal("成功&已付", result.Desc);
        }

        /// <summary>
        /// 联动优势被扫查询：errCode 0 时 tradeStatus 为 SUCCESS 的单已付款(1)，其它交易状态待确认(0)
        /// </summary>
        [Theory]
        [InlineData("SUCCESS", 1)]
        [InlineData("USERPAYING", 0)]
        public void UMPay_scan_query_reports_a_successful_trade_as_paid(string tradeStatus, int expected)
        {
            PayFixture.Global();
            var settings = Tiger.MiddleWare.Service.BLL.UMPay.Config._UMPaySettingInfo;
            settings.PrivateKeyPath = Path.Combine(Path.GetTempPath(), "umpay_test_key.pem");
            var gen = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            gen.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 1024));
            using (StreamWriter w = new StreamWriter(settings.PrivateKeyPath))
                new Org.BouncyCastle.OpenSsl.PemWriter(w).WriteObject(gen.GenerateKeyPair().Private);
            string url;
            Task<string> asked = PayFixture.AnswerOnce("<WXPScanResultResponse><errCode>0</errCode><errMsg>ok</errMsg><tradeStatus>" + tradeStatus + "</tradeStatus></WXPScanResultResponse>", out url);
            settings.MainUrl = url;

            W82QueryResult result = Tiger.MiddleWare.Service.BLL.UMPay.OtherUMPayHelper.QueryOrder("S6");

            Assert.True(asked.Wait(20000));
            Assert.Equal(expected, result.State);
            Assert.Equal("0|ok", result.Desc);
        }

        /// <summary>
        /// 建行(TELTEVAN)付款：签名是把付款字段串用商户密钥倒数第 30 位起的 8 位做 DES 加密，
        /// 非字母数字字符按 1252 编码转义，随地址提交；网关的其它应答是未付款
        /// </summary>
        [Fact]
        public void TELTEVAN_pay_url_carries_the_des_sign()
        {
            PayFixture.Global();
            string url;
            Task<string> asked = PayFixture.AnswerOnce("FAIL", out url);
            Tiger.MiddleWare.Service.BLL.TELTEVAN.Config.PayUrl = url;
            Tiger.MiddleWare.Service.BLL.TELTEVAN.Config.MchKey = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

            W82OrderResult result = Tiger.MiddleWare.Service.BLL.TELTEVAN.SubmitOrderAndPayHelper.Pay("S4", "商品", 8m, "134567890123456789", "1001", "01", "T1", "");

            Assert.True(asked.Wait(20000));
            string rawUrl = asked.Result.Split('\n')[0];
            string sign = rawUrl.Substring(rawUrl.IndexOf("&sign=") + 6);
            string key = "GHIJKLMN";
            string text = "barcodemchId=posId=paramAparamBbranchId=merOrderNo=S4reqData=134567890123456789amount=8payParamEnd";
            string des;
            using (DESCryptoServiceProvider d = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, d.CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(key)), CryptoStreamMode.Write))
                {
                    byte[] b = Encoding.UTF8.GetBytes(text);
                    cs.Write(b, 0, b.Length);
                }
                des = Convert.ToBase64String(ms.ToArray());
            }
            string expected = string.Concat(des.Select(c => HttpUtility.UrlEncode(c.ToString(), Encoding.GetEncoding(1252)).Length > 1 ? HttpUtility.UrlEncode(c.ToString(), Encoding.GetEncoding(1252)).ToUpper() : c.ToString()));
            Assert.Equal(expected, sign);
            Assert.NotEqual(1, result.State);
        }

        /// <summary>
        /// 江苏银行报文签名：程序目录 Certfiles 下的签名证书做 SHA1withRSA，结果以 "sign:" 开头返回
        /// </summary>
        [Fact]
        public void JSBank_receipt_is_signed_with_the_certificate()
        {
            PayFixture.Global();
            var cert = PayFixture.MakeP12(AppDomain.CurrentDomain.BaseDirectory + "Certfiles/Bratevia_TigerERP_SignCert.p12", "<CERT_PASSWORD>");
            string xml = "<req><amt>10.00</amt></req>";

            var ret = Tiger.MiddleWare.Service.BLL.JSBank.PortHandler.JSBankPort("ReceiptSet", "", xml, "", "", "", "", "UTF-8");

            Assert.True(ret.State);
            Assert.StartsWith("sign:", ret.RetValue);
            Assert.True(PayFixture.Verify(cert, "SHA1withRSA", Encoding.UTF8.GetBytes(xml), ret.RetValue.Substring(5)));
        }
    }
}
