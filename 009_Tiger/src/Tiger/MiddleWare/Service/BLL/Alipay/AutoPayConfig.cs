/*
 * Holds payment settings in static fields that a static constructor fills once, on first use of
 * the class: the charset becomes UTF-8, and the app id and token are set only when the "RSA2"
 * system option is non-empty.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml;//包含有XmlDocument类型的文件
using System.Security.Cryptography;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    public class AutoPayConfig
    {
        public static string _Charset;
        public static string _Sign_type;
        public static string _AppId;
        public static string _Version;
        public static string _ServerUrl;
        public static string _Token;
        /// <summary>
        /// Every field is set to an empty string first, so a failure while reading options leaves
        /// empty strings rather than nulls; the exception is logged to the database instead of
        /// escaping the type initializer.
        /// </summary>
        static AutoPayConfig()
        {
            _Charset = "";
            _Sign_type = "";
            _AppId = "";
            _Version = "";
            _ServerUrl = "";
            _Token = "";
            try
            {
                string sToken = GlobalHelper._Global.GetSysOptionValue("RSA2", "");
                _Version = "";
                _Sign_type = "";
                _Charset = "UTF-8";//字符类型
                // With an empty "RSA2" option, _AppId and _Token keep their empty defaults.
                if (!string.IsNullOrEmpty(sToken))
                {
                    _AppId = "YOUR_APP_ID";
                    _Token = sToken;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("AutoPayConfig", "获取支付配置异常:" + ex.ToString());
            }
        }
    }
}
