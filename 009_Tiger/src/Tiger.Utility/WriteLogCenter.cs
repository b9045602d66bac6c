namespace Tiger.Utility
{
    /// <summary>按类别写日志（写入全局对象的日志，类别为标题）</summary>
    public static class WriteLogCenter
    {
        public static void WriteLog(Tiger.MiddleWare.Business.GlobalHelper global, LogEnumDefine.LogType type, string message)
        {
            global.WriteLog(type.ToString(), message);
        }
    }
}
