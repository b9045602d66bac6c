using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Tiger.MiddleWare.Models;

namespace Tests.ServerPay
{
    /// <summary>
    /// The server's global object as the server makes it here (no settings, no database), with
    /// empty arguments so the providers can read HttpsTls; a one-request HTTP answerer on
    /// localhost; a throw-away signing certificate.
    /// </summary>
    internal static class PayFixture
    {
        public static void Global()
        {
            if (Tiger.MiddleWare.Service.GlobalHelper._Global == null)
            {
                bool state = true;
                Tiger.MiddleWare.Business.Message msg = new Tiger.MiddleWare.Business.Message();
                Tiger.MiddleWare.Service.GlobalHelper._Global = new Tiger.MiddleWare.Business.GlobalHelper("MiddleWareService", ref state, ref msg, false);
            }
            if (Tiger.MiddleWare.Service.GlobalHelper._Global._MiddleWareArgs == null)
            {
                Tiger.MiddleWare.Service.GlobalHelper._Global._MiddleWareArgs = new MiddleWareArgs();
            }
        }

        /// <summary>Listens on a free localhost port, answers the first request with the body and hands back what was asked.</summary>
        public static Task<string> AnswerOnce(string answer, out string url)
        {
            int port;
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            return Task.Run(() =>
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    string body;
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        body = r.ReadToEnd();
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    // The connection closes with the answer: the listener's Close below would
                    // otherwise write an empty reply onto a kept-alive connection.
                    ctx.Response.KeepAlive = false;
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                    return ctx.Request.RawUrl + "\n" + body;
                }
                finally
                {
                    listener.Close();
                }
            });
        }

        /// <summary>A throw-away RSA key with a self-signed certificate, saved as PKCS#12.</summary>
        public static X509Certificate MakeP12(string path, string password)
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = gen.GenerateKeyPair();
            X509V3CertificateGenerator cg = new X509V3CertificateGenerator();
            cg.SetSerialNumber(BigInteger.ValueOf(73519));
            cg.SetIssuerDN(new X509Name("CN=test"));
            cg.SetSubjectDN(new X509Name("CN=test"));
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(1));
            cg.SetPublicKey(pair.Public);
            X509Certificate cert = cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(cert) });
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream fs = File.Create(path))
            {
                store.Save(fs, password.ToCharArray(), new SecureRandom());
            }
            return cert;
        }

        public static bool Verify(X509Certificate cert, string algorithm, byte[] data, string base64Signature)
        {
            ISigner signer = SignerUtilities.GetSigner(algorithm);
            signer.Init(false, cert.GetPublicKey());
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(Convert.FromBase64String(base64Signature));
        }
    }
}
