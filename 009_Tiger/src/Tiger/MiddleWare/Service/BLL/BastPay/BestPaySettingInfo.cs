using System.Text;

namespace Tiger.MiddleWare.Models.OpenToolInfo
{
    /// <summary>
    /// 翼支付(BestPay)参数(系统参数 SO_BestPay*)
    /// </summary>
    public class BestPaySettingInfo
    {
        public string MiddleWareUrl;
        public string BranchMiddleWareUrl;
        public string MerchantId;
        public string Key;
        public string DataKey;
        public string SubmitOrderPayUrl;
        public string QueryOrderUrl;
        public string RefundOrderUrl;
        public string ReverseOrderUrl;
        public string Channel;
        public string BusiType;
        public string SubMerchantId;
        public Encoding Encoding;
        public string LedgerDetail;
    }
}
