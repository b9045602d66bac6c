using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 在线终端(授权占用)：机构号、终端号、截止有效时间。
    /// 与 007 界面里同名的 Tiger.MiddleWare.UI.OnlineInfo 同一形状；只有服务端用到它。
    /// </summary>
    public class OnlineInfo
    {
        /// <summary>机构号</summary>
        public string BranchNo { get; set; }
        /// <summary>终端号</summary>
        public string TerminalNo { get; set; }
        /// <summary>截止有效时间</summary>
        public DateTime EndUserDate { get; set; }
    }

    /// <summary>线上授权码校验结果(自助业务授权)</summary>
    public class CheckOnlineRegistionResult
    {
        public bool CheckResult { get; set; }
        public int LicenseCount { get; set; }
    }

    /// <summary>无人值守：登录/登出结果</summary>
    [DataContract]
    public class NoCashierStoreLoginOutResultInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string Guid { get; set; }
    }

    /// <summary>无人值守：EPC 绑定商品结果</summary>
    [DataContract]
    public class NoCashierStoreBindItemNoResultInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
    }

    /// <summary>无人值守：取商品信息或支付结果</summary>
    [DataContract]
    public class NoCashierStoreResultInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string Items { get; set; }
        [DataMember] public string TradeNo { get; set; }
        [DataMember] public byte[] PictureStream { get; set; }
        [DataMember] public string Qrcode { get; set; }
        [DataMember] public string Msg { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string[] TextLst { get; set; }
    }

    /// <summary>无人值守：支付状态</summary>
    [DataContract]
    public class NoCashierStorePayResultInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public int Code { get; set; }
        [DataMember] public string CodeMessage { get; set; }
    }

    /// <summary>无人值守：一笔支付的流水信息</summary>
    public class NoCashierStorePayFlowInfo
    {
        public string FlowNo { get; set; }
        public string PayFlowNo { get; set; }
        public string BranchNo { get; set; }
        public string CashierNo { get; set; }
        public string Subject { get; set; }
        public string ItemInfo { get; set; }
        public decimal Amount { get; set; }
        public string PayWay { get; set; }
        public DateTime PayDate { get; set; }
        public string Buyer { get; set; }
        public string TradeNo { get; set; }
    }
}

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>在线用户检查(后台线程异步调用)</summary>
    public delegate void CheckUsers();
}
