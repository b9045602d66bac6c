namespace Tiger.MiddleWare.Service.BLL.LeShua.Security
{
    /// <summary>
    /// The decoder of the hidden Base64 host constants is not in the tree: the hosts stay hidden,
    /// every lookup gives null.
    /// </summary>
    internal static class Base64Helper
    {
        public static string Decode(string text)
        {
            return null;
        }
    }
}
