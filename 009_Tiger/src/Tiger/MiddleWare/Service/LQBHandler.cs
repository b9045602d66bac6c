// Stands in for the LeQianBao (乐钱包) wallet-card server client: that server and its protocol are
// outside this program. Every wallet operation is refused (false, with the reason in msg); nothing
// is paid, topped up or changed.
namespace Tiger.MiddleWare.Service
{
    public static class LQBHandler
    {
        private const string Refused = "乐钱包服务不可用";

        public static bool PayOrTopUP(string branchNo, string terminalNo, string trans_no, string lqb_pass, string cardId, string remark, decimal amount, ref string msg)
        {
            msg = Refused;
            return false;
        }

        public static bool ModifyPayPassWord(string branchNo, string terminalNo, string cardId, string oldPwd, string newPwd, ref string msg)
        {
            msg = Refused;
            return false;
        }

        /// <summary>卡信息 JSON（W82Cardinfo）；服务不可用时 State 为 false。</summary>
        public static string GetCardInfo(string branchNo, string terminalNo, string cardId)
        {
            return "{\"State\":false,\"Message\":\"" + Refused + "\"}";
        }

        public static bool VipInfoIntegralPay(string cardID, string voucherNo, string branchNo, string posID, decimal payInt, decimal payAmount, string operID, out string msg)
        {
            msg = Refused;
            return false;
        }

        public static bool VipAccountInfoIntegralPay(string accountID, string cardID, System.DateTime payDate, string voucherNo, string branchNo, string posID, decimal payInt, decimal payAmount, string operID, out string msg)
        {
            msg = Refused;
            return false;
        }
    }
}
