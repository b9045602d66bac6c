using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.Global
{
    /// <summary>
    /// 支付渠道签名用的摘要与加密(本程序内)。
    /// </summary>
    internal static class MD5Helper
    {
        /// <summary>MD5 摘要，小写十六进制</summary>
        public static string GetMD5HashFromByte(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(data))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>建行签名用 DES 加密：8 字节密钥，向量同密钥(CBC)，PKCS7 填充，Base64 输出</summary>
        public static string CCBDESEncrypt(string text, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(keyBytes, keyBytes), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
