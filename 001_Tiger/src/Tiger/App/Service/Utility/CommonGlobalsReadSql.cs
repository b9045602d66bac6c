namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 按序号存放的SQL脚本（数据不在源码中）：返回null
    /// </summary>
    public static class CommonGlobalsReadSql
    {
        public static string GetSql(int id)
        {
            return null;
        }
    }
}
