// Stand-in for the WeChat pay library's HttpService (HTTPS post to the WeChat pay gateway, with the
// merchant certificate for refund/reverse). There is no gateway here: every post is answered as a
// refused call (return_code FAIL). Only a test's own call may set another Answer.
using System;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    public class HttpService
    {
        /// <summary>(request xml, url) -> answer xml.</summary>
        public static Func<string, string, string> Answer = (xml, url) =>
            "<xml><return_code><![CDATA[FAIL]]></return_code><return_msg><![CDATA[支付网关不可用]]></return_msg></xml>";

        public static string Post(string xml, string url, bool isUseCert, int timeout)
        {
            return Answer(xml, url);
        }
    }
}
