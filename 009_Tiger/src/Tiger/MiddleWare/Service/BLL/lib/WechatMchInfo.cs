/*
 * Carries three string identifiers as plain settable properties, with no validation.
 */
namespace Tiger.MiddleWare.Service.BLL.lib
{
    public class WechatMchInfo
    {
        public string app_id { get; set; }
        public string mch_id { get; set; }
        public string face_mch_id { get; set; }
    }

}
