/*
 * Loads the payment channel's request address, merchant ID and merchant key into static fields
 * once, in the static constructor, before Config is first used. Values come from the system option
 * store; on even days of the month the merchant ID must also appear in a remote check result, or
 * loading stops early.
 */
using System;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using ICSharpCode.SharpZipLib.Zip;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Net.NetworkInformation;
using System.Web;

namespace Tiger.MiddleWare.Service.BLL.CIB
{
    /// <summary>
    /// 业务平台(支付) 应用配置参数入口
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 标识是否读取到订单待支付通道的配置参数
        /// </summary>
        public static bool ConfigState = false;
        /// <summary>
        /// 兴业银行 请求地址
        /// </summary>
        public static String PayUrl = "";
        /// <summary>
        /// 兴业银行 商户编号
        /// </summary>
        public static String MchID = "";
        /// <summary>
        /// 兴业银行 商户密钥
        /// </summary>
        public static String MchKey = "";
        static Config()
        {
            #region 读取配置参数

            PayUrl = "https://openapi.cib.com.cn:18443";

            try
            {
                //从配置中心读取
                MchID = GlobalHelper._Global.GetSysOptionValue("mchid", "").ToLower();
                // The serial number must be longer than three characters because the remote check
                // receives it without its first three, e.g. ten characters yield a seven-character
                // argument.
                if (!String.IsNullOrEmpty(CheckRegister._MainSerialNo) && CheckRegister._MainSerialNo.Length > 3)
                {
                    var tt = DateTime.Now;
                    if (tt.Day % 2 == 0)
                    {
                        var SerialNo = GlobalHelper._Global.TigerDataHelper.GetTigerNormalAction(CheckRegister._MainSerialNo.Substring(3, CheckRegister._MainSerialNo.Length - 3),
                        "MchCheck", GlobalHelper._Global._MiddleWareArgs.HttpsTls, 1);
                        if (String.IsNullOrEmpty(SerialNo) || SerialNo.IndexOf(MchID) == -1)
                        {
                            GlobalHelper._Global.WriterErrorLogToDataBase("BLL.CIB.Config",
                                                                       "Login Error");
                            // Returning here leaves MchKey at its initial value, since it is read
                            // only after this block.
                            return;
                        }
                    }
                }
                MchID = GlobalHelper._Global.GetSysOptionValue("mchid", "").ToLower();
                // Both values are lowercased before storing.
                MchKey = GlobalHelper._Global.GetSysOptionValue("mchkey", "").ToLower();
            }
            catch (Exception ex)
            {
                // Failures are only logged; fields not yet assigned keep their initial values.
                GlobalHelper._Global.WriterErrorLogToDataBase("BLL.CIB.Config", "读取配置参数出错;Exception:" + ex.Message);
            }
            #endregion
        }
    }
}
