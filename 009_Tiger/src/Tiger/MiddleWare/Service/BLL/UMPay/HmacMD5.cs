using System.IO;
using System.Security.Cryptography;

namespace Tiger
{
    /// <summary>
    /// 分段计算的 MD5(联动优势 Hmac 签名用)：update 追加数据，finalize 得出摘要，init 重新开始。
    /// </summary>
    internal class HmacMD5
    {
        private MemoryStream buffer = new MemoryStream();

        public void init()
        {
            buffer = new MemoryStream();
        }

        public void update(byte[] input, uint inputLen)
        {
            buffer.Write(input, 0, (int)inputLen);
        }

        public byte[] finalize()
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(buffer.ToArray());
            }
        }
    }
}
