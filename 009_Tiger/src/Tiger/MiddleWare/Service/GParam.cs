using System.Collections.Specialized;
using System.Web;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 请求参数：表单格式（a=1&amp;b=2）的请求体解析为名值集合
    /// </summary>
    public static class GParam
    {
        public static NameValueCollection GetNVPostParams(string postData)
        {
            return HttpUtility.ParseQueryString(postData ?? "");
        }
    }
}
