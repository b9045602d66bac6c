// 替身（stand-in）：代替网联（WangLian）会员/储值平台的接口（GetVipInfo、EnableVipInfo、GetSaveCardInfo、GetBags）。
// 该平台是另一厂商的外部系统，本机不可达；此替身不联系任何地址：开通与保存答复拒绝，查询以异常失败
// （调用处 TigerAppService.RefundAndVip 捕获后答复 errcode=3），从不答复成功。
using System;

namespace Tiger.MiddleWare.Service.BLL.WangLianPayment
{
    internal static class WangLianPlatform
    {
        public const string Unavailable = "网联平台不可用";
    }

    public static class GetVipInfo
    {
        public static object GetVip(string customNumber)
        {
            throw new InvalidOperationException(WangLianPlatform.Unavailable);
        }
    }

    public static class EnableVipInfo
    {
        public static bool GetEnableVip(string vipCardNo, string phone, ref string strMsg)
        {
            strMsg = WangLianPlatform.Unavailable;
            return false;
        }

        public static bool GetSaveVipInfo(string vipCardNo, string customNumber, ref string strMsg)
        {
            strMsg = WangLianPlatform.Unavailable;
            return false;
        }
    }

    public static class GetSaveCardInfo
    {
        public static object GetSaveCardInfos(string customNumber)
        {
            throw new InvalidOperationException(WangLianPlatform.Unavailable);
        }
    }

    public static class GetBags
    {
        public static object GetBagsInfo()
        {
            throw new InvalidOperationException(WangLianPlatform.Unavailable);
        }
    }
}
