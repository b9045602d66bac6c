/*
 * Holds a refund response as plain string properties: result, order id, RECALL, error code and
 * message, and signature.
 */
namespace Tiger.MiddleWare.Service.BLL.CIB
{
    public class TELTEVANRefundResult
    {
        public string RESULT { get; set; }  
        public string ORDERID { get; set; }
        public string RECALL { get; set; }
        public string ERRCODE { get; set; }
        public string ERRMSG { get; set; }
        public string SIGN { get; set; }
        public TELTEVANRefundResult()
        {

        }
    }
}
