/*
 * Holds static Alipay gateway settings; each field is public and writable, so any assignment
 * changes it for every caller.
 */
using System;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    public class Config
    {
        public static string RSA_RRIVATE_KEY;

        //支付宝网关
		public static string URL = "https://openapi.alipay.com/gateway.do";

		public static string APPID = "YOUR_ALIPAY_APP_ID";

        //编码格式
		public static string CHARSET = "UTF-8";

        //返回格式
		public static string FORMAT = "json";

        //支付宝公钥
		public static string ALIPAY_PUBLIC_KEY;

        public static string NewAppid = "YOUR_ALIPAY_NEW_APP_ID";

        /// <summary>
        /// Runs once before Config is first used, after the field initializers, so APPID ends with
        /// the value assigned here.
        /// </summary>
        static Config()
        {
            RSA_RRIVATE_KEY = "YOUR_RSA_PRIVATE_KEY";
            ALIPAY_PUBLIC_KEY = @"MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDDI6d306Q8fIfCOaTXyiUeJHkrIvYISRcc73s3vF1ZT7XN8RNPwJxo8pWaJMmvyTn9N4HQ632qJBVHf8sxHi/fEsraprwCtzvzQETrNRwVxLO5jVmRGi60j8Ue1efIlzPXV9je9mkjzOmdssymZkh2QhUrCmZYI/FCEa3/cNMW0QIDAQAB";
            APPID = "YOUR_ALIPAY_APP_ID";
        }
    }
}
