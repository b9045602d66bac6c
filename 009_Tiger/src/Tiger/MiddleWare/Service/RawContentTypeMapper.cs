using System.ServiceModel.Channels;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App服务的内容类型映射：App的 POST 操作都以原始流（Stream）接收请求体（json 或表单），
    /// 故任何内容类型都按 Raw 交给操作，不由 WCF 反序列化。
    /// </summary>
    public class RawContentTypeMapper : WebContentTypeMapper
    {
        public override WebContentFormat GetMessageFormatForContentType(string contentType)
        {
            return WebContentFormat.Raw;
        }
    }
}
