using System;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    /// <summary>
    /// Stands in for the WeChat pay library's WxPayApi (the library is not in the tree). It sits here,
    /// not under stubs/, because it works on WxPayData and WxPayConfig, which sit beside it.
    /// Each call does the local work (service-provider ids of the branch, nonce, MD5 sign, XML) and
    /// posts through HttpService (stubs/WxPayAPI), which reaches no gateway and answers the call as
    /// refused; the answer XML is read back into a WxPayData.
    /// </summary>
    public class WxPayApi
    {
        private const string Host = "https://api.mch.weixin.qq.com";

        public static WxPayData Micropay(string branchNo, WxPayData inputObj, int timeOut = 10, bool isFacePay = false)
        {
            return Send(branchNo, inputObj, Host + "/pay/micropay", false, timeOut, isFacePay);
        }

        public static WxPayData Reverse(string branchNo, WxPayData inputObj, int timeOut = 6, bool isFacePay = false)
        {
            return Send(branchNo, inputObj, Host + "/secapi/pay/reverse", true, timeOut, isFacePay);
        }

        public static WxPayData OrderQuery(string branchNo, WxPayData inputObj, int timeOut = 6, bool isFacePay = false)
        {
            return Send(branchNo, inputObj, Host + "/pay/orderquery", false, timeOut, isFacePay);
        }

        public static WxPayData UnifiedOrder(string branchNo, WxPayData inputObj, int timeOut = 6)
        {
            if (!inputObj.IsSet("notify_url"))
            {
                inputObj.SetValue("notify_url", WxPayConfig.NOTIFY_URL);
            }
            if (!inputObj.IsSet("spbill_create_ip"))
            {
                inputObj.SetValue("spbill_create_ip", WxPayConfig.IP);
            }
            return Send(branchNo, inputObj, Host + "/pay/unifiedorder", false, timeOut, false);
        }

        public static WxPayData Refund(string branchNo, WxPayData inputObj, int timeOut = 6, bool isFacePay = false)
        {
            return Send(branchNo, inputObj, Host + "/secapi/pay/refund", true, timeOut, isFacePay);
        }

        public static WxPayData RefundQuery(string branchNo, WxPayData inputObj, int timeOut = 6, bool isFacePay = false)
        {
            return Send(branchNo, inputObj, Host + "/pay/refundquery", false, timeOut, isFacePay);
        }

        public static WxPayData Facepay(string branchNo, WxPayData inputObj, int timeOut = 6)
        {
            return Send(branchNo, inputObj, Host + "/pay/facepay", false, timeOut, true);
        }

        public static WxPayData get_wxpayface_authinfo(string branchNo, WxPayData inputObj, int timeOut = 6)
        {
            inputObj.SetValue("now", GenerateTimeStamp());
            inputObj.SetValue("version", "1");
            inputObj.SetValue("sign_type", "MD5");
            return Send(branchNo, inputObj, "https://payapp.weixin.qq.com/face/get_wxpayface_authinfo", false, timeOut, true);
        }

        /// <summary>
        /// Service-provider ids (appid, mch_id) with the branch's sub ids, a nonce and the sign; then the
        /// post and the answer read back.
        /// </summary>
        private static WxPayData Send(string branchNo, WxPayData inputObj, string url, bool isUseCert, int timeOut, bool isFacePay)
        {
            WechatMchInfo mch = WxPayConfig.GetWechatMch(branchNo);
            inputObj.SetValue("appid", WxPayConfig.APPID);
            inputObj.SetValue("mch_id", WxPayConfig.MCHID);
            if (!string.IsNullOrEmpty(mch.app_id))
            {
                inputObj.SetValue("sub_appid", mch.app_id);
            }
            string subMchId = (isFacePay && !string.IsNullOrEmpty(mch.face_mch_id)) ? mch.face_mch_id : mch.mch_id;
            if (!string.IsNullOrEmpty(subMchId))
            {
                inputObj.SetValue("sub_mch_id", subMchId);
            }
            inputObj.SetValue("nonce_str", GenerateNonceStr());
            inputObj.SetValue("sign", inputObj.MakeSign());

            string response = HttpService.Post(inputObj.ToXml(), url, isUseCert, timeOut);

            WxPayData result = new WxPayData();
            result.FromXml(response);
            return result;
        }

        public static string GenerateOutTradeNo()
        {
            Random ran = new Random();
            return string.Format("{0}{1}{2}", WxPayConfig.MCHID, DateTime.Now.ToString("yyyyMMddHHmmss"), ran.Next(999));
        }

        public static string GenerateTimeStamp()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds).ToString();
        }

        public static string GenerateNonceStr()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }
    }
}
