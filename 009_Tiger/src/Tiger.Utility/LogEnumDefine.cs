namespace Tiger.Utility
{
    /// <summary>日志类别</summary>
    public static class LogEnumDefine
    {
        public enum LogType
        {
            MidWareLog,
            MidwareBussinessLog
        }
    }
}
