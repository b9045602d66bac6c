using System.Web;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// OMC 身份验证的调试日志
    /// </summary>
    public static class SecurityHelper
    {
        public static void showDebugLog(HttpContext context, string identity)
        {
            string client = (context != null && context.Request != null) ? context.Request.UserHostAddress : "";
            LogUtility.WriteSysLog("OMCVerifyRegisterInfo identity=" + identity + " client=" + client);
        }
    }
}
