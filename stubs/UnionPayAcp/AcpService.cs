// Stand-in for UnionPay ACP SDK (AcpService).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL.YunPay
{
    /// <summary>
    /// Stands in for UnionPay's ACP SDK AcpService (the SDK is not in the tree; its files sat in the
    /// YunPay folder, hence the namespace). Sign and Validate do the local work of the 5.1.0 RSA scheme
    /// (signMethod 01): the message is the parameters sorted by name as k=v&amp;..., its SHA-256 hex
    /// digest is signed SHA256withRSA. The signing certificate is the PKCS#12 file named by the SDK's
    /// settings (appSettings acpsdk.signCert.path / acpsdk.signCert.pwd, held in SignCertPath /
    /// SignCertPwd). Post reaches no gateway: the answer is empty (nothing paid) unless a test's own
    /// call sets Answer.
    /// </summary>
    public class AcpService
    {
        public static Func<Dictionary<string, string>, string, Dictionary<string, string>> Answer = (reqData, url) => new Dictionary<string, string>();

        public static string SignCertPath = ConfigurationManager.AppSettings["acpsdk.signCert.path"];
        public static string SignCertPwd = ConfigurationManager.AppSettings["acpsdk.signCert.pwd"] ?? "";

        private static SignCert signCert;

        public static bool Sign(Dictionary<string, string> reqData, Encoding encoding)
        {
            SignCert cert = GetSignCert();
            reqData["certId"] = cert.certId;
            string digest = Sha256Hex(CreateLinkString(reqData), encoding);
            ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");
            signer.Init(true, cert.key);
            byte[] data = encoding.GetBytes(digest);
            signer.BlockUpdate(data, 0, data.Length);
            reqData["signature"] = Convert.ToBase64String(signer.GenerateSignature());
            return true;
        }

        /// <summary>
        /// Checks the answer's signature with the certificate the answer carries (signPubKeyCert).
        /// </summary>
        public static W82RetMsg Validate(Dictionary<string, string> rspData, Encoding encoding)
        {
            W82RetMsg ret = new W82RetMsg();
            try
            {
                if (!rspData.ContainsKey("signature") || !rspData.ContainsKey("signPubKeyCert"))
                {
                    ret.State = false;
                    ret.Msg = "验签失败：应答报文没有签名";
                    return ret;
                }
                Org.BouncyCastle.X509.X509Certificate cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(encoding.GetBytes(rspData["signPubKeyCert"]));
                string digest = Sha256Hex(CreateLinkString(rspData), encoding);
                ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");
                signer.Init(false, cert.GetPublicKey());
                byte[] data = encoding.GetBytes(digest);
                signer.BlockUpdate(data, 0, data.Length);
                ret.State = signer.VerifySignature(Convert.FromBase64String(rspData["signature"]));
                ret.Msg = ret.State ? "验签成功" : "验签失败";
            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "验签失败：" + ex.Message;
            }
            return ret;
        }

        public static Dictionary<string, string> Post(Dictionary<string, string> reqData, string reqUrl, Encoding encoding)
        {
            return Answer(reqData, reqUrl);
        }

        /// <summary>参数(除 signature)按名字排序连成 k=v&amp;...</summary>
        private static string CreateLinkString(Dictionary<string, string> data)
        {
            return string.Join("&", data.Where(p => p.Key != "signature").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
        }

        private static string Sha256Hex(string text, Encoding encoding)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(encoding.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        private static SignCert GetSignCert()
        {
            if (signCert == null)
            {
                string path = SignCertPath;
                string pwd = SignCertPwd ?? "";
                Pkcs12Store store;
                using (FileStream fs = File.OpenRead(path))
                {
                    store = new Pkcs12Store(fs, pwd.ToCharArray());
                }
                string alias = store.Aliases.Cast<string>().First(a => store.IsKeyEntry(a));
                SignCert cert = new SignCert();
                cert.key = store.GetKey(alias).Key;
                cert.cert = store.GetCertificate(alias).Certificate;
                cert.certId = cert.cert.SerialNumber.ToString();
                signCert = cert;
            }
            return signCert;
        }
    }

    internal class SignCert
    {
        public AsymmetricKeyParameter key;
        public Org.BouncyCastle.X509.X509Certificate cert;
        public string certId;
    }
}
