/*
 * Loads a PKCS#12 signing certificate once, in the static constructor, from the Certfiles folder
 * under the application base directory, and signs strings with its private key using SHA1withRSA,
 * returning Base64. The loaded Cert is kept in the shared static SignCert, which is assigned only
 * after key, certificate and serial number are all read. If the file is missing or loading throws,
 * the error is logged and SignCert is left unset, so sign returns false with a message while it is
 * null.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Text;
using Tiger.Global;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.JSBank
{
    /// <summary>
    /// 加密助手
    /// </summary>
    public class SignHelper
    {
        public static Cert SignCert;

        /// <summary>
        /// Runs before SignHelper is first used, so the certificate file is read once per
        /// application domain.
        /// </summary>
        static SignHelper()
        {
            initSignCert((AppDomain.CurrentDomain.BaseDirectory + "Certfiles/Bratevia_TigerERP_SignCert.p12"), "<CERT_PASSWORD>");
        }

        private static void initSignCert(object certPath, object certPwd)
        {
            FileStream fileStream=null;
            try
            {
                if (!File.Exists((string)certPath))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("JSBank_SignHelper", "数字签名 ：证书文件不存在<" + certPath + ">");
                    return;
                }

                fileStream = new FileStream((string)certPath, FileMode.Open);
                Pkcs12Store pkcs12Store = new Pkcs12Store(fileStream, ((string)certPwd).ToCharArray());

                //i just want alias
                string alias = null;
                // Entries holding only certificates are skipped; if several hold a private key,
                // the last alias enumerated wins.
                foreach (string temp in pkcs12Store.Aliases)
                {
                    if (pkcs12Store.IsKeyEntry(temp))
                        alias = temp;
                }
                Cert cert = new Cert()
                {
                    key = (pkcs12Store).GetKey(alias).Key
                };
                // The first element of the chain is taken as the signing certificate, and its
                // serial number in decimal becomes certId.
                X509CertificateEntry[] chain = pkcs12Store.GetCertificateChain(alias);
                cert.cert = chain[0].Certificate;
                cert.certId= cert.cert.SerialNumber.ToString();
                SignCert = cert;

            }
            catch (Exception err)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("JSBank_SignHelper", "执行 initSignCert ：" + err.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
        

        /// <summary>
        /// 对字符串内容进行加密
        /// </summary>
        public static bool sign(string content, Encoding encode, ref string sign, ref string msg)
        {
            byte[] signature;
            try
            {
                if (SignCert == null)
                {
                    msg = "签名私钥加载异常，请确认配置文件";
                    return false;
                }

                //signature

                object signObj = SignerUtilities.GetSigner("SHA1withRSA");
                ((ISigner)signObj).Init(true, SignCert.key);
                // The content is encoded with the caller's encoding before signing, so the same
                // text signed as UTF-8 and as UTF-16 gives different signatures.
                byte[] data = encode.GetBytes(content);
                ((ISigner)signObj).BlockUpdate(data, 0, data.Length);
                 signature = ((ISigner)signObj).GenerateSignature();
            

                // An RSA signature is as long as the key's modulus, e.g. 256 bytes for a 2048-bit
                // key, which gives 344 Base64 characters.
                sign = Convert.ToBase64String(signature);
                return true;
            }
            catch (Exception err)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("JSBank_SignHelper", " sign方法：: " + err.ToString());
                msg = "签名异常,异常信息:";
                return false;
            }
        }
    }
}
