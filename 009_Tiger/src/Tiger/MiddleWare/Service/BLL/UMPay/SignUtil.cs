using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Tiger.MiddleWare.Service.BLL.UMPay
{
    /// <summary>
    /// 联动优势报文签名：商户私钥(参数 PrivateKeyPath 指向的 PEM 或 PKCS#8 DER 文件)做 SHA1withRSA，Base64 输出。
    /// </summary>
    public class SignUtil
    {
        public static string sign(string plain)
        {
            ISigner signer = SignerUtilities.GetSigner("SHA1WithRSA");
            signer.Init(true, LoadKey(Config._UMPaySettingInfo.PrivateKeyPath));
            byte[] data = Config._UMPaySettingInfo.Encoding.GetBytes(plain);
            signer.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(signer.GenerateSignature());
        }

        private static AsymmetricKeyParameter LoadKey(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            string keyText = Encoding.ASCII.GetString(bytes);
            if (keyText.Contains("-----BEGIN"))
            {
                object pem = new PemReader(new StringReader(keyText)).ReadObject();
                return pem is AsymmetricCipherKeyPair ? ((AsymmetricCipherKeyPair)pem).Private : (AsymmetricKeyParameter)pem;
            }
            return PrivateKeyFactory.CreateKey(bytes);
        }
    }
}
