namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 无人值守帮助类的字符串资源表(Resource1.resx)。资源文件不在源码中：
    /// 各项保持隐藏，取值为 null。
    /// </summary>
    internal static class Resource1
    {
        internal static string _10244 { get { return null; } }
        internal static string _11598 { get { return null; } }
        internal static string _13092 { get { return null; } }
        internal static string _14188 { get { return null; } }
        internal static string _24194 { get { return null; } }
        internal static string _24196 { get { return null; } }
        internal static string _25742 { get { return null; } }
        internal static string _32958 { get { return null; } }
        internal static string _32968 { get { return null; } }
        internal static string _88162 { get { return null; } }
        internal static string _94034 { get { return null; } }
        internal static string _94214 { get { return null; } }
        internal static string _94243 { get { return null; } }
        internal static string _94246 { get { return null; } }
        internal static string _94266 { get { return null; } }
        internal static string _94286 { get { return null; } }
        internal static string _94312 { get { return null; } }
        internal static string _94350 { get { return null; } }
        internal static string _94378 { get { return null; } }
        internal static string _95064 { get { return null; } }
        internal static string _95076 { get { return null; } }
        internal static string _95088 { get { return null; } }
        internal static string _95108 { get { return null; } }
        internal static string _95262 { get { return null; } }
        internal static string _95280 { get { return null; } }
        internal static string _95350 { get { return null; } }
        internal static string _95376 { get { return null; } }
        internal static string _95398 { get { return null; } }
        internal static string _95424 { get { return null; } }
        internal static string _95450 { get { return null; } }
        internal static string _95472 { get { return null; } }
        internal static string _95630 { get { return null; } }
        internal static string _95642 { get { return null; } }
        internal static string _95788 { get { return null; } }
        internal static string _95806 { get { return null; } }
        internal static string _95838 { get { return null; } }
        internal static string _95982 { get { return null; } }
        internal static string _96004 { get { return null; } }
        internal static string _96018 { get { return null; } }
        internal static string _96072 { get { return null; } }
        internal static string _96100 { get { return null; } }
        internal static string _96132 { get { return null; } }
        internal static string _96506 { get { return null; } }
        internal static string _96526 { get { return null; } }
        internal static string _96546 { get { return null; } }
        internal static string _96566 { get { return null; } }
        internal static string _96592 { get { return null; } }
        internal static string _96604 { get { return null; } }
        internal static string _96608 { get { return null; } }
        internal static string _96632 { get { return null; } }
        internal static string _654120 { get { return null; } }
        internal static string _654418 { get { return null; } }
        internal static string _678662 { get { return null; } }
        internal static string _678692 { get { return null; } }
        internal static string _678728 { get { return null; } }
        internal static string _678780 { get { return null; } }
        internal static string _681158 { get { return null; } }
    }
}
