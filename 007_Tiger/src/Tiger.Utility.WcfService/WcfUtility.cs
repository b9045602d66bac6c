using System.Xml;

namespace Tiger.Utility.WcfService
{
    /// <summary>
    /// 服务接口文档：从本机服务取单文件 WSDL
    /// </summary>
    public static class WcfUtility
    {
        /// <summary>
        /// address 为 "端口/路径?参数"，取 http://localhost:address 的 WSDL 文档
        /// </summary>
        public static XmlDocument GenerateSingleWSDL(string address)
        {
            XmlDocument wsdl = new XmlDocument();
            wsdl.Load("http://localhost:" + address);
            return wsdl;
        }
    }
}
