namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        /// <summary>
        /// OMC 报表的运维身份检查：OMC 网页服务器已验证的会话（同 TigerAppService.8 的 UserCache 检查）
        /// </summary>
        public static bool CheckIdentify(string identity)
        {
            return UserCache.GetUserCache(identity) != null;
        }

        /// <summary>
        /// 混淆器外提的方法，不在源码中：只声明，不做任何事
        /// </summary>
        private void __InitMethod__()
        {
        }
    }
}
