namespace Tiger.Global
{
    /// <summary>
    /// 授权延迟码的解码。延迟码的格式不在源码中：解码答空文本，所以每个延迟码都被拒绝
    /// （CheckSoftDelayInfo 返回 null），授权检查照旧有效。
    /// </summary>
    public static class GZipCompress
    {
        public static string Decompress(string encryptedData)
        {
            return string.Empty;
        }
    }
}
