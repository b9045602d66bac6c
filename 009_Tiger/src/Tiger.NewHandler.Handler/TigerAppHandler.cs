using System.Collections.Generic;

namespace Tiger.NewHandler.Handler
{
    /// <summary>
    /// 自助机会员卡支付。源码中没有它的实现；储值卡扣款（SaveCardHelper.SaveCardPay）要账户、门店和密码，
    /// 而这里只有卡号与金额，无从推出。故按支付失败答复（不扣款、不报成功）。
    /// </summary>
    public static class TigerAppHandler
    {
        public static bool TigerSelfPosCardPay(string buyerID, string payTime, string terminalId, string productId, decimal cash, decimal amountPayable, string partyID, ref string cardMsg, ref decimal balance)
        {
            cardMsg = "会员卡支付未开通";
            return false;
        }

        /// <summary>
        /// 网联会员开通后绑定/新建本店会员：源码中没有实现，只在网联平台（替身，总是拒绝）开通成功后才会调用；按失败答复。
        /// </summary>
        public static bool TigerAppBindVipInfo(string customNumber, Dictionary<string, string> beginNos, ref string strMsg)
        {
            strMsg = "会员绑定未开通";
            return false;
        }

        public static bool TigerAppCreateVipInfo(string phone, string customIDs, ref string strMsg)
        {
            strMsg = "会员新建未开通";
            return false;
        }
    }
}
