namespace Globals
{
    /// <summary>
    /// 控制台用到的全局常量
    /// </summary>
    public static class GGlobal
    {
        /// <summary>
        /// 服务状态地址（{0} 为服务端口）：服务端 App 服务的 OpenState，服务开着时答 true
        /// </summary>
        public static string _MiddleWareServiceUrl = "http://localhost:{0}/MiddleWare/AppService/OpenState";
    }
}
