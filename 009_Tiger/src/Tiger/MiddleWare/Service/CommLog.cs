namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 服务的错误日志（写入 LogUtility 的错误日志）
    /// </summary>
    public static class CommLog
    {
        public static void AddLog(string category, string content)
        {
            Tiger.Utility.LogUtility.WriteErrorLog(category + " " + content);
        }
    }
}
