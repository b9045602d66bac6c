namespace Tiger.MiddleWare.Service
{
    public partial class TigerAppService
    {
        /// <summary>
        /// OMC 报表的运维身份检查：OMC 网页服务器已验证的会话（同 TigerAppService.OmcReports 的 UserCache 检查）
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

        /// <summary>
        /// 读 JSON 对象中某键的文本；键为空串时取整个文本；没有该键时为 null
        /// </summary>
        private static string find(object obj, string key)
        {
            if (obj == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(key))
            {
                return obj.ToString();
            }
            Newtonsoft.Json.Linq.JObject json = obj as Newtonsoft.Json.Linq.JObject;
            Newtonsoft.Json.Linq.JToken token = json == null ? null : json[key];
            return token == null || token.Type == Newtonsoft.Json.Linq.JTokenType.Null ? null : token.ToString();
        }

        /// <summary>
        /// 盘点机的注册临时串：生成注册码的算法是授权检查的一部分，不在源码中，也不另写；只声明，返回 null
        /// </summary>
        private static string TestRegisterCode(string serialNo)
        {
            return null;
        }
    }
}
