namespace Tiger.MiddleWare.Service.BLL
{
    public partial class CheckRegister
    {
        /// <summary>
        /// 授权未通过时答复给 POS 的说明（与 Tiger 侧同一检查的答复相同）
        /// </summary>
        public static string StopRightsDescription = "系统维护升级中，请与开发商联系。";
    }
}
