using System.Text;
using System.Web;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 请求体的解码：URL 编码（UTF-8）的文本还原为原文
    /// </summary>
    public static class ContentDecodeExtensions
    {
        public static string GetDecodeContent(this string content)
        {
            return HttpUtility.UrlDecode(content ?? "", Encoding.UTF8);
        }
    }
}
