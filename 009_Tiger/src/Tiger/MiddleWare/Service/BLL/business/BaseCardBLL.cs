namespace Tiger.MiddleWare.Service.BLL.business
{
    internal static class BaseCardBLL
    {
        /// <summary>微信预下单错误日志的标题</summary>
        public const string ProcedureName_Deposit = "WxNativePay";
    }
}
