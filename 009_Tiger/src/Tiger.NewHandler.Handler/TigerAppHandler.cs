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
    }
}
