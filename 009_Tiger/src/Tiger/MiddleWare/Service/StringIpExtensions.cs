using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Tiger.MiddleWare.Service
{
    public static class StringIpExtensions
    {
        /// <summary>
        /// 当前 WCF 请求的客户端 IP 地址（按机器计授权）；不在请求中时返回原文本。
        /// </summary>
        public static string GetIpAddress(this string terminal)
        {
            OperationContext context = OperationContext.Current;
            if (context != null && context.IncomingMessageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
            {
                RemoteEndpointMessageProperty endpoint = (RemoteEndpointMessageProperty)context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
                return endpoint.Address;
            }
            return terminal;
        }
    }
}
