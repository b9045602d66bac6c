using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 上传日志的解码：Base64 文本解码后按 Deflate 解压为 UTF-8 文本。
    /// </summary>
    public static class DeflateLib
    {
        public static class Inflate
        {
            public static string Base64DecodeDecompress(string data)
            {
                using (MemoryStream input = new MemoryStream(Convert.FromBase64String(data)))
                using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(inflate, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
