using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service
{
    public static class RightsInfoExtensions
    {
        /// <summary>
        /// 是否有任一项权限（已注册的中间件才有权限位；未注册时各位均为 false）。
        /// MiddleWareBase 的门槛把 CheckRegister.UserRights 当作“有权限”标志来判断。
        /// </summary>
        public static bool HasRights(this RightsInfo rights)
        {
            return rights != null && (rights.CoinPurses || rights.Sweepstake || rights.IntegralPay || rights.SaveCardPay
                || rights.SendSms || rights.ZYESale || rights.Alipay || rights.WechatPay || rights.LJEVip || rights.Other
                || rights.NewWechatPay || rights.BestPay || rights.NaHuanSuan || rights.UMPay || rights.OkPay || rights.YunPay);
        }
    }
}
