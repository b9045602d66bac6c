namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class TigerMobileAssistantInfo
    {
        public string MobileAssistantUrl { get; set; }

        public bool webservice { get; set; }

    }
}
