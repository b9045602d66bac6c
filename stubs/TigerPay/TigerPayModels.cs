// Stand-in for the TigerPay payment server's client models (TigerPay.Models, TigerPay.Models.Service,
// TigerPay.ENum): only the members that 001's pos_pay_request and PayServiceAddressUrility use.
using System;

namespace TigerPay.ENum
{
    /// <summary>支付方式</summary>
    public enum PayType
    {
        None = 0,
        Alipay = 1,
        Wechat = 2
    }
}

namespace TigerPay.Models
{
    /// <summary>TigerPay调用结果</summary>
    public class TigerPayResult<T>
    {
        public TigerPayResult()
        {
        }

        public TigerPayResult(T result, bool state, string message)
        {
            Result = result;
            State = state;
            Message = message;
        }

        public T Result { get; set; }

        public bool State { get; set; }

        public string Message { get; set; }
    }

    /// <summary>TigerPay服务地址与状态</summary>
    public class TigerPayServiceInfo
    {
        public string ServiceAddress { get; set; }

        public bool ConnectionState { get; set; }

        public long ResponseTime { get; set; }
    }
}

namespace TigerPay.Models.Service
{
    /// <summary>支付请求参数</summary>
    public class PayTradeParameterInfo
    {
        public string FlowNo { get; set; }
        public string OperTime { get; set; }
        public decimal PayAmount { get; set; }
        public string PayCode { get; set; }
        public string PosID { get; set; }
        public string BranchNo { get; set; }
        public string CashierNo { get; set; }
        public string AlipayPID { get; set; }
        public string KouBeiID { get; set; }
        public string WechatSubMchID { get; set; }
        public string CCBID { get; set; }
        public string Sign { get; set; }
    }

    /// <summary>支付结果</summary>
    public class PayTradeResultInfo
    {
        /// <summary>0失败 1成功 2/3等待支付</summary>
        public int PayState { get; set; }
        public TigerPay.ENum.PayType PayType { get; set; }
        public string TradeNo { get; set; }
        public string ExtendParams { get; set; }
        public string Msg { get; set; }
        public string Buyer { get; set; }
    }

    /// <summary>支付查询参数</summary>
    public class PayTradeQueryPrarmeterInfo
    {
        public string AlipayPID { get; set; }
        public string BranchNo { get; set; }
        public string CashierNo { get; set; }
        public string CCBID { get; set; }
        public string KouBeiID { get; set; }
        public string PosID { get; set; }
        public string WechatSubMchID { get; set; }
        public string TradeNo { get; set; }
        public int QueryNumber { get; set; }
    }

    /// <summary>支付查询结果</summary>
    public class PayTradeQueryResult
    {
        public int PayState { get; set; }
        public string Msg { get; set; }
    }
}
