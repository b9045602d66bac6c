using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.TELTEVAN
{
    internal static class SettingHelper
    {
        /// <summary>商户密钥(同名系统参数)；没有设置时返回 false。</summary>
        public static bool GetAlipayKey(string name, out string key)
        {
            key = GlobalHelper._Global.GetSysOptionValue(name, "");
            return !string.IsNullOrEmpty(key);
        }
    }
}
