namespace Tiger
{
    /// <summary>
    /// 中间件 SQL 字符串资源表(MiddleWareResList)。资源不在源码中：各项保持隐藏，取值为 null。
    /// </summary>
    internal static class MiddleWareResList
    {
        internal static string SQL204514_015 { get { return null; } }
        internal static string SQL204514_017 { get { return null; } }
        internal static string SQL204514_019 { get { return null; } }
        internal static string SQL204514_021 { get { return null; } }
        internal static string SQL204514_023 { get { return null; } }
        internal static string SQL204514_025 { get { return null; } }
        internal static string SQL204514_027 { get { return null; } }
        internal static string SQL204514_031 { get { return null; } }
        internal static string SQL204514_033 { get { return null; } }
    }
}
