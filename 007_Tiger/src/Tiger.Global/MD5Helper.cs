using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Tiger.Global
{
    /// <summary>
    /// 解密（DES，密钥取前 8 字节，向量同密钥，密文为 Base64）
    /// </summary>
    internal static class MD5Helper
    {
        public static string DecryptDES(string text, string key)
        {
            byte[] keyBytes = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(src, keyBytes, Math.Min(8, src.Length));
            byte[] data = Convert.FromBase64String(text);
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
    }
}
