using System.Text;

namespace Tiger.MiddleWare.Service.BLL.NaHuaSuan
{
    /// <summary>纳华算订单的支付状态</summary>
    public enum PayState
    {
        Waitting = 0,
        Success = 1,
        Failed = 2
    }

    /// <summary>纳华算 barcode.jhtml / refund.jhtml 的应答</summary>
    public class NaHuaSuanResultInfo
    {
        public int code { get; set; }
        public string msg { get; set; }
        public NaHuaSuanOrderInfo data { get; set; }
    }

    public class NaHuaSuanOrderInfo
    {
        public string orderNo { get; set; }
        public PayState payState { get; set; }
    }

    /// <summary>纳华算 /api/syncOrder.json 的应答</summary>
    public class NaHuaSuanResultSyncInfo
    {
        public int errCode { get; set; }
        public string errMsg { get; set; }
        public NaHuaSuanSyncResult result { get; set; }
    }

    public class NaHuaSuanSyncResult
    {
        public decimal payAdFee { get; set; }
        public string orderNum { get; set; }
    }
}
