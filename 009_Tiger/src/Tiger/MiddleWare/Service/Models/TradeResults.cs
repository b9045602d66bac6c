using System;
using System.Runtime.Serialization;

namespace Tiger.Alipay.Trade
{
    // 支付结果类型：各支付渠道(支付宝、微信、银联、乐刷……)的帮助类与服务接口共用。
    // 成员按调用处写成公共字段（调用处以 ref 传递 Desc、PictureStream 等）。

    /// <summary>条码支付(下单并支付)结果</summary>
    [DataContract]
    public class W82OrderResult
    {
        [DataMember] public int State;
        [DataMember] public string Code;
        [DataMember] public string Desc;
        [DataMember] public string TradeNO;
        [DataMember] public string BuyerLogonID;
        [DataMember] public string ExtendParams;
    }

    /// <summary>订单查询结果</summary>
    [DataContract]
    public class W82QueryResult
    {
        [DataMember] public int State;
        [DataMember] public string Code;
        [DataMember] public string Desc;
        [DataMember] public string TradeNO;
        [DataMember] public string BuyerLogonID;
        [DataMember] public string ExtendParams;
        public Tiger.MiddleWare.Service.AlipayTradeQueryResult trade_query_response_r;
    }

    /// <summary>退款结果</summary>
    [DataContract]
    public class W82RefundResult
    {
        [DataMember] public int State;
        [DataMember] public string Code;
        [DataMember] public string Desc;
        [DataMember] public string TradeNO;
        [DataMember] public string BuyerLogonID;
    }

    /// <summary>撤销结果</summary>
    [DataContract]
    public class W82CancelResult
    {
        [DataMember] public int State;
        [DataMember] public string Code;
        [DataMember] public string Desc;
        [DataMember] public string TradeNO;
        [DataMember] public string BuyerLogonID;
        [DataMember] public string ExtendParams;
    }

    /// <summary>预下单(二维码)结果</summary>
    [DataContract]
    public class W82PartialOrderResult
    {
        [DataMember] public int State;
        [DataMember] public string Code;
        [DataMember] public string Desc;
        [DataMember] public string TradeNO;
        [DataMember] public string Qrcode;
        [DataMember] public byte[] PictureStream;
        [DataMember] public string ExpireDate;
    }

    /// <summary>UMPay 等渠道的结果状态，转成 int 写入 State，与其它渠道同一约定：
    /// 1 已支付/成功，0 等待用户确认(需轮询查询)，4 失败</summary>
    public enum W82OrderResultState
    {
        WAIT_PAYING = 0,
        PAY_SC_CONFIRM = 0,
        Success = 1,
        PAY_SUCCESS = 1,
        Fail = 4,
        PAY_FAIL = 4
    }
}
