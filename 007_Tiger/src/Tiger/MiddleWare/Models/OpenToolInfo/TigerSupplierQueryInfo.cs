namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    public class TigerSupplierQueryInfo
    {
        public string SupplierQueryUrl { get; set; }

        public bool webservice { get; set; }

    }
}
