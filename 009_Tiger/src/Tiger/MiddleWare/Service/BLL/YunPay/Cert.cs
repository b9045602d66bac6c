/*
 * Bundles an asymmetric key, an X.509 certificate and an ID string as plain public fields.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace Tiger.MiddleWare.Service.BLL.YunPay
{
    /// <summary>
    /// 证书处理
    /// </summary>
    public class Cert
    {
        public AsymmetricKeyParameter key;
        public X509Certificate cert;
        public string certId;
    }
}
