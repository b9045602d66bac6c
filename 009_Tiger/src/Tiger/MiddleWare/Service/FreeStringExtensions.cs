namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 文本取值：null 作空串
    /// </summary>
    public static class FreeStringExtensions
    {
        public static string ToFreeString(this string text)
        {
            return text ?? "";
        }
    }
}
