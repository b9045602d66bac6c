using System;
using System.IO.Compression;
using System.Text;

namespace Tiger.Global
{
    /// <summary>
    /// 文本压缩：UTF-8 文本 GZip 压缩后以 Base64 传递（如授权延迟码）
    /// </summary>
    public static class GZipCompress
    {
        /// <summary>
        /// Base64 的 GZip 数据解压为文本
        /// </summary>
        public static string Decompress(string base64)
        {
            return Encoding.UTF8.GetString(JsonTools.Compression(Convert.FromBase64String(base64), CompressionMode.Decompress));
        }
    }
}
