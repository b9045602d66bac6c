using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.MiddleWare.Service.BLL.TELTEVAN
{
    /// <summary>
    /// 建行签名用的加密(Tiger.Global.MD5Helper 之外的一项)。
    /// </summary>
    internal static class MD5Helper
    {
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
