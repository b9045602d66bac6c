// Stand-in for the TigerPay payment server: its WCF service contracts as 001 calls them
// (ITigerPayServiceChannel.Query, ITigerDataServiceChannel.GetTigerPayServices) and its own
// TigerPayInterfaceService type that 001's ServiceController hosts. The service answers
// "not paid" to every payment; it never reports a successful payment.
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using Newtonsoft.Json;
using TigerPay.Models;
using TigerPay.Models.Service;

namespace Tiger.App.Service.TigerPayService
{
    [ServiceContract]
    public interface ITigerPayService
    {
        /// <summary>查询支付结果（参数与结果均为json字节）</summary>
        [OperationContract]
        TigerPayResult<byte[]> Query(byte[] parameter);
    }

    public interface ITigerPayServiceChannel : ITigerPayService, IClientChannel
    {
    }
}

namespace Tiger.App.Service.ServiceReference2
{
    [ServiceContract]
    public interface ITigerDataService
    {
        /// <summary>获取TigerPay服务地址列表</summary>
        [OperationContract]
        TigerPayResult<string[]> GetTigerPayServices(string serialNo, string[] args);
    }

    public interface ITigerDataServiceChannel : ITigerDataService, IClientChannel
    {
    }
}

namespace TigerPay.MobilePay.Service
{
    /// <summary>
    /// 移动支付接口服务：每笔支付均答复未支付
    /// </summary>
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TigerPayInterfaceService
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "Pay", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        public Stream Pay(Stream data)
        {
            PayTradeResultInfo result = new PayTradeResultInfo { PayState = 0, Msg = "not paid" };
            string base64 = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)));
            WebOperationContext.Current.OutgoingResponse.ContentType = "text/plain";
            return new MemoryStream(Encoding.ASCII.GetBytes(base64));
        }
    }
}
