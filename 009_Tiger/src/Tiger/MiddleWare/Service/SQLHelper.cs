namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 测试标记：App 查询接口（TigerAppQuery）收到 istest=1 时打开，此后的查询都记一封“传入测试参数”的邮件
    /// </summary>
    public static class SQLHelper
    {
        public static bool IsTest;
    }
}
