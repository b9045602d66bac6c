/*
 * Holds a query response as plain string properties: the result, order id, amount, wait time
 * before the next call, error code and message, and signature.
 */
namespace Tiger.MiddleWare.Service.BLL.CIB
{
    public class TELTEVANQueryResult
    {
        public string RESULT { get; set; }//交易结果 枚举值（SUCCESS，FAIL）必选
        public string ORDERID { get; set; }//微信号系统提供的唯一订单号
        public string AMOUNT { get; set; }
        public string WAITTIME { get; set; }//下次再次调用该接口的等待时间 单位：秒 默认值30可选
        public string ERRCODE { get; set; }//交易错误码必选
        public string ERRMSG { get; set; }//交易错误信息必选
        public string SIGN { get; set; }//签名必选
        public TELTEVANQueryResult()
        {

        }
    }

}
