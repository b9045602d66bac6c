namespace Globals.g
{
    /// <summary>
    /// 语言文本表（数据不在源码中）：按键取文本，返回null
    /// </summary>
    public static class g
    {
        public static string Get(string key)
        {
            return null;
        }
    }
}
