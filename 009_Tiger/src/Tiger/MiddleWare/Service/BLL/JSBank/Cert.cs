/*
 * Holds the private key, X.509 certificate and certificate serial number that SignHelper loads and
 * signs with.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace Tiger.MiddleWare.Service.BLL.JSBank
{
    public class Cert
    {
        public AsymmetricKeyParameter key;

        public X509Certificate cert;

        public string certId;
    }

}
