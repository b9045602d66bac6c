using Tiger.MiddleWare.Service.BLL.WebServer;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// OMC 报表的运维身份：OMC 网页服务器为已验证的浏览器会话发放的会话号（identity）。
    /// 未验证或不存在的会话返回 null，调用方按“用户信息错误”拒绝。
    /// </summary>
    public static class UserCache
    {
        public static object GetUserCache(string identity)
        {
            return OMCSessionManager.Instance.VerifySession(identity) ? identity : null;
        }
    }

    /// <summary>
    /// OMC 报表的调试日志（写入 LogUtility 的系统日志）
    /// </summary>
    public static class LogUtil
    {
        public static void DebugDebugInfo(string info, string category)
        {
            Tiger.Utility.LogUtility.WriteSysLog(category + " " + info);
        }
    }
}
