using System;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>短信平台。数据库里存的是名称(Enum.Parse)；“科訊平臺”与 KLT 是同一平台的两种写法。</summary>
    public enum SmsTerrace
    {
        JXT = 0,
        KLT = 1,
        科訊平臺 = KLT,
        亿美平台 = 2
    }

    /// <summary>短信发送参数(短信终端参数表中的一组键值)</summary>
    public class SmsSender
    {
        public SmsTerrace SmsTerrace { get; set; }
        public string SenderAccount { get; set; }
        public string SenderPassWord { get; set; }
        public string ExtendCode { get; set; }
        public string ServiceUrl { get; set; }
        public bool IsSendVoiceMessage { get; set; }
    }
}

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>168 适配器：门店授权应答(data 为授权码)</summary>
    [DataContract]
    public class _168Result_auth_info
    {
        [DataMember] public int state { get; set; }
        [DataMember] public string msg { get; set; }
        [DataMember] public string data { get; set; }
    }

    /// <summary>168 适配器：会员查询应答</summary>
    [DataContract]
    public class _168Result_getvip_info
    {
        [DataMember] public int state { get; set; }
        [DataMember] public string msg { get; set; }
        [DataMember] public object data { get; set; }
    }

    /// <summary>168 适配器：会员支付应答</summary>
    [DataContract]
    public class _168Result_vippay_info
    {
        [DataMember] public int state { get; set; }
        [DataMember] public string msg { get; set; }
        [DataMember] public object data { get; set; }
    }

    /// <summary>CreateSqlHelper 用的标记：标在类上时 ColumnsName 为表名，标在成员上时为列名</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class AttributeInfo : Attribute
    {
        public string ColumnsName { get; set; }
        public string DefaultValue { get; set; }
        public bool IsInsert { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsSelect { get; set; }
    }

    /// <summary>CreateSqlHelper 生成的语句类型</summary>
    public enum SqlType
    {
        Insert,
        Create,
        Delete,
        Update,
        Select
    }
}

namespace Tiger.MiddleWare.Models
{
    /// <summary>朗金会员服务的地址配置(MW_Api_SMS_Ljapi_query 读出的各项)</summary>
    public class LJService
    {
        public string ManUrl { get; set; }
        public string LoginUrl { get; set; }
        public string RegisterUrl { get; set; }
        public string GetUserUrl { get; set; }
        public string GetCheckIDUrl { get; set; }
        public string CheckIDUrl { get; set; }
        public string CheckDKey { get; set; }
        public string SubmitOrderUrl { get; set; }
    }

    /// <summary>朗金会员服务的应答：code 为 "0000" 时成功，data 为各返回字段</summary>
    public class LJRetMessage
    {
        public string code { get; set; }
        public string msg { get; set; }
        public System.Collections.Generic.Dictionary<string, string> data { get; set; }
    }
}
