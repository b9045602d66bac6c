using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 加密
    /// </summary>
    public static class MD5Helper
    {
        /// <summary>
        /// DES加密（密钥取前8字节，向量同密钥），返回Base64
        /// </summary>
        public static string EncryptDES(string text, string key)
        {
            byte[] keyBytes = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(src, keyBytes, Math.Min(8, src.Length));
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(keyBytes, keyBytes), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
