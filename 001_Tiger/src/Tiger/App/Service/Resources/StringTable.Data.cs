namespace Tiger.App.Service.Resources
{
    /// <summary>
    /// 加密文本表的数据部分：数据不在源码中，每个条目都为null，Decrypt返回null
    /// </summary>
    public static partial class StringTable
    {
        private static readonly HiddenEntries Entries = new HiddenEntries();

        private static readonly HiddenEntries NegativeEntries = new HiddenEntries();

        private static readonly string Key = null;

        private static readonly string Salt = null;

        private sealed class HiddenEntries
        {
            public string this[int index]
            {
                get { return null; }
            }
        }

        private static string Decrypt(this string text, string key, string salt)
        {
            return null;
        }
    }
}
