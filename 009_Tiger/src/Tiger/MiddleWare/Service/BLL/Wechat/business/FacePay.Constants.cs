namespace Tiger.MiddleWare.Service.BLL.Wechat.business
{
    public partial class FacePay
    {
        /// <summary>刷脸付款返回的交易号一律以此开头(调用方据此去掉)</summary>
        private const string NO_ORDER = "NO_ORDER";
    }
}
