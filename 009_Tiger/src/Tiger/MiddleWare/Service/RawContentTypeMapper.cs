using System.ServiceModel.Channels;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App服务的内容类型映射：App以 application/json 提交，其操作都以原始流（Stream）接收请求体，
    /// 故 json 请求按 Raw 交给操作，不由 WCF 反序列化。
    /// </summary>
    public class RawContentTypeMapper : WebContentTypeMapper
    {
        public override WebContentFormat GetMessageFormatForContentType(string contentType)
        {
            if (contentType != null && contentType.ToLowerInvariant().Contains("json"))
            {
                return WebContentFormat.Raw;
            }
            return WebContentFormat.Default;
        }
    }
}
