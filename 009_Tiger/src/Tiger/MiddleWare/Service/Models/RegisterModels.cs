using System;
using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>自助设备/终端业务类型(按类型计授权数)</summary>
    public enum SelfPosType
    {
        Unknow = 0,
        Sale,
        BD,
        KeDu,
        Net,
        SelfPos,
        NegativeSelfPos,
        APPSelfPos,
        Client_Android,
        SelPos_Card,
        SelPos_WX,
        SelPos_ZFB,
        All,
        Alipay,
        Wechat,
        UnionQR,
        AliAt2,
        AliPosWeChat2,
        AliPosAlipay2,
        AliPosUnion4,
        ZenraVexForQRCode,
        ZenraVexForMobile,
        ZenraVexForThrid,
        WePayToBack,
        盘点机,
        自助客户资料查询,
        自助委托下单,
        自助流水查询,
        自助银期转账,
        业管,
        自助延迟委托下单,
        自助WEB委托撤单,
        自助WEB委托下单
    }

    /// <summary>OMC 授权信息：业务类型、授权数、映射类型</summary>
    [DataContract]
    public class OMCRegisterInfo
    {
        [DataMember] public SelfPosType SelfPosType { get; set; }
        [DataMember] public int LicenseCount { get; set; }
        [DataMember] public int MappingType { get; set; }
        [DataMember] public string AppID { get; set; }
    }

    /// <summary>中间件各功能的权限位(SP_OpenRights 的 16 位)</summary>
    [Serializable]
    public class RightsInfo
    {
        public bool CoinPurses { get; set; }
        public bool Sweepstake { get; set; }
        public bool IntegralPay { get; set; }
        public bool SaveCardPay { get; set; }
        public bool SendSms { get; set; }
        public bool ZYESale { get; set; }
        public bool Alipay { get; set; }
        public bool WechatPay { get; set; }
        public bool LJEVip { get; set; }
        public bool Other { get; set; }
        public bool NewWechatPay { get; set; }
        public bool BestPay { get; set; }
        public bool NaHuanSuan { get; set; }
        public bool UMPay { get; set; }
        public bool OkPay { get; set; }
        public bool YunPay { get; set; }
    }
}
