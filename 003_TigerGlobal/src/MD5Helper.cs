using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.Global
{
    /// <summary>
    /// 服务端用到的摘要/加解密。DecryptDES 与 001 的 EncryptDES 互逆(DES，密钥取前 8 字节，向量同密钥，Base64)；
    /// DecryptRSA 需要 XML 形式的私钥，私钥不在源码中时抛出异常(调用处按失败处理)。
    /// </summary>
    public static class MD5Helper
    {
        /// <summary>MD5，小写十六进制</summary>
        public static string GetMD5HashFromByte(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(data ?? new byte[0]);
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public static string DecryptDES(string base64, string key)
        {
            byte[] keyBytes = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(src, keyBytes, Math.Min(8, src.Length));
            byte[] data = Convert.FromBase64String(base64);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(keyBytes, keyBytes), CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static string DecryptRSA(string base64, string privateKeyXml)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKeyXml);
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(base64), false));
            }
        }
    }

    /// <summary>MD5 摘要(小写十六进制)</summary>
    public static class CryptHelper
    {
        public static string GetMD5(string text)
        {
            return MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(text ?? ""));
        }
    }
}
