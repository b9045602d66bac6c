/*
 * Holds static settings for a payment channel: the base request address, key names for the pay,
 * query and refund URLs and the charset, and a merchant ID read from system options. The static
 * constructor loads the merchant ID once, and ConfigState records whether that load succeeded.
 * DoMainTest collects test results in a shared list and, once at least two are recorded, switches
 * NetWork between two fixed addresses if any of them failed.
 */
using System;
using System.Collections.Generic;

namespace Tiger.MiddleWare.Service.BLL.FuYou
{
    public class Config
    {
        /// <summary>
        /// 主请求地址
        /// </summary>
        public static string NetWork = "http://pay.payhost.example:8811/TigerSvcWebUI";

        public static string PayUrl = "payUrl";

        public static string QueryUrl = "queryUrl";

        public static string RefundUrl = "refundUrl";

        public static string Charset = "charset";

        public static bool ConfigState = false;

        public static string MchID;


        static List<bool> TestLogs = new List<bool>();
        static string lastNetWork = "http://pay.payhost.example:8811/TigerSvcWebUI";

        /// <summary>
        /// Runs before the first use of any static member; the message is discarded, so a load
        /// failure shows only in the database error log and in ConfigState staying false.
        /// </summary>
        static Config()
        {
            string msg = "";
            LoadData(ref msg);
        }

        #region 加载配置文件
        public static bool LoadData(ref string msg)
        {
            try
            {
                MchID = GlobalHelper._Global.GetSysOptionValue("Tiger.FS.SY.AuthCode", "");
               
                // Reached only when reading the option did not throw; on an exception the flag
                // keeps its previous value.
                ConfigState = true;
                        
                return true;
            }
            catch (Exception ex)
            {
                msg = GlobalHelper._Global.WriterErrorLogToDataBase("胜阳付", "加载配置文件异常:" + ex.Message);
                return false;
            }
        }
        #endregion

         
        #region 配置测试
        /// <summary>
        /// 设置主请求地址
        /// </summary>
        /// <param name="state"></param>
        public static void DoMainTest(bool state)
        {
            try
            {

                TestLogs.Add(state);

                // Results are judged in pairs, because the list is cleared after each check. For
                // example, calls with true then false flip NetWork on the second call, while true
                // then true leave it unchanged.
                if (TestLogs.Count > 1)
                {
                    if (TestLogs.FindAll(cr => cr == false).Count > 0)
                    {
                        // Toggles between the two addresses. Any other current value falls to the
                        // else branch and becomes the domain address.
                        if (NetWork == "http://pay.payhost.example:8811/TigerSvcWebUI")
                        {
                            NetWork = "http://203.0.113.83:8811/TigerSvcWebUI";
                        }
                        else
                        {
                            NetWork = "http://pay.payhost.example:8811/TigerSvcWebUI";
                        }
                    }

                    TestLogs.Clear();
                }
                
            }
            catch (Exception z)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("胜阳付", "设置主请求地址:" + z.ToString());
            }
        }


        #endregion

    }
}
