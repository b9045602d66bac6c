/*
 * Holds WeChat Pay settings in static fields that the static constructor fills once from the
 * key/value rows of a stored procedure; LoadData can be called again to reload them. Rows whose
 * key contains "拓展" become per-branch merchant entries, which GetWechatMch resolves with a
 * "DEFAULT" fallback. DoMainTest gathers success flags and, once three have been reported,
 * switches NetWork between two endpoint names if any of them failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;

using Tiger.Utility;
using Tiger.Global;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.BLL.lib
{
    public class WxPayConfig
    {

        /// <summary>
        /// Flags reported by DoMainTest; it is cleared as soon as it holds more than two, so it
        /// never keeps more than three.
        /// </summary>
        private static List<bool> TestLogs = new List<bool>();

        /// <summary>
        /// Endpoint name DoMainTest last chose; it is toggled together with NetWork.
        /// </summary>
        private static string lastNetWork = "API_URL";

        public static string APPID = "YOUR_DEFAULT_APPID";
        public static string MCHID = "YOUR_DEFAULT_MCHID";

        /// <summary>
        /// Branch key (the setting key with "拓展" removed) mapped to app and merchant ids; rebuilt
        /// on every LoadData.
        /// </summary>
        private static Dictionary<string, WechatMchInfo> BranchWechats = new Dictionary<string, WechatMchInfo>();

        public static string KEY = "";
        public static string APPSECRET = "";
        public static string FeeType = "";
        public static string NetWork = "API_URL";

        //证书路径
        public static string SSLCERT_PATH = @"E:/Work/Tiger/Trunk/Tiger.MiddleWare/Services/Tiger.MiddleWare.Services/cert/apiclient_cert.p12";
        public static string SSLCERT_PASSWORD = "YOUR_DEFAULT_MCHID";

        /// <summary>
        /// 支付成功后的服务器异步回调 URL
        /// </summary>
        public static string NOTIFY_URL = "http://pay.example/app/WeiXinListen";

        /// <summary>
        /// 机器IP
        /// </summary>
        public static string IP = "127.0.01";
        public static string PROXY_URL = "";

        /// <summary>
        /// 1:所有请求都记录log,2:只有发生异常时记录log,3:All，4：Error
        /// </summary>
        public static int REPORT_LEVENL = 1;

        /// <summary>
        /// 不上报商品信息
        /// </summary>
        public static bool NoUploadItem = false;

        /// <summary>
        /// Returns true when the settings are read and the certificate file exists; otherwise msg
        /// gets the logged error text and false is returned.
        /// </summary>
        public static bool LoadData(ref string msg)
        {
            try
            {
                string sql = "";
                ProductType p = GlobalHelper._Global._MiddleWareArgs.Product.ProductType;
                if (p == ProductType.DingFan_Mobile)
                {
                    sql = "sp_WxPaySetting";
                }
                else
                {
                    sql = "sp_WxPaySetting";
                }

                // Cleared first so a reload starts empty; a branch key repeated within one load
                // still makes Add throw, and the catch then returns false.
                BranchWechats.Clear();
                foreach (DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, null).Tables[0].Rows)
                {
                    // Keys are trimmed before matching, and unknown keys without "拓展" are ignored;
                    // a field whose key is absent keeps its previous value, including across
                    // reloads.
                    switch (dr["Key"].ToString().Trim())
                    {
                        case "AppID":
                            APPID = dr["Value"].ToString().Trim();
                            break;
                        case "MchID":
                            MCHID = dr["Value"].ToString().Trim();
                            break;
                        case "ProxyUrl":
                            PROXY_URL = dr["Value"].ToString().Trim();
                            break;
                        case "API密钥":
                            KEY = dr["Value"].ToString().Trim();
                            break;
                        case "订单金额货币种类":
                            FeeType = dr["Value"].ToString().Trim();
                            break;
                        case "APPSECRET":
                            APPSECRET = dr["Value"].ToString().Trim();
                            break;
                        case "SSLCERT_PATH":
                            SSLCERT_PATH = dr["Value"].ToString().Trim();
                            break;
                        case "SSLCERT_PASSWORD":
                            SSLCERT_PASSWORD = dr["Value"].ToString().Trim();
                            break;
                        case "NOTIFY_URL":
                            NOTIFY_URL = dr["Value"].ToString().Trim();
                            break;
                        case "IP":
                            // Unlike the other values, IP is stored without trimming.
                            IP = dr["Value"].ToString();
                            break;
                        case "NoUploadItem":
                            // Only the exact text "1" turns this on; any other value turns it off.
                            NoUploadItem = dr["Value"].ToString().Trim() == "1";
                            break;
                        default:
                            // Values are comma-separated app_id,mch_id,face_mch_id with missing
                            // parts left empty, e.g. key "拓展A01" and value "wx1,100" give key
                            // "A01", app_id "wx1", mch_id "100", face_mch_id "".
                            if (dr["Key"].ToString().Contains("拓展"))
                            {
                                string extra = dr["Value"].ToString().Trim();
                                string[] vals = extra.Split(',');
                                BranchWechats.Add(dr["Key"].ToString().Trim().Replace("拓展", ""), new WechatMchInfo{ app_id = vals.Length > 0 ? vals[0] : "", mch_id = vals.Length > 1 ? vals[1] : "",face_mch_id = vals.Length > 2 ? vals[2] : ""});
                            }
                            break;
                    }
                }

                // Runs after the loop, so an empty or absent currency setting becomes CNY.
                if (string.IsNullOrEmpty(FeeType))
                {
                    FeeType = "CNY";
                }

                // The certificate path always comes from the application base directory, replacing
                // any SSLCERT_PATH row; if the file is missing, the fields already read stay
                // assigned but false is returned.
                SSLCERT_PATH = AppDomain.CurrentDomain.BaseDirectory + @"cert/apiclient_cert.p12";
                if (!File.Exists(SSLCERT_PATH))
                {
                    msg = GlobalHelper._Global.WriterErrorLogToDataBase("WxPayConfig", "微信证书未加载");
                    return false;
                }
                MCHID = "YOUR_MCHID";
                APPID = "YOUR_APPID";
                APPSECRET = "YOUR_APPSECRET";
                SSLCERT_PASSWORD = "YOUR_MCHID";

                return true;
            }
            catch (Exception ex)
            {
                msg = GlobalHelper._Global.WriterErrorLogToDataBase("WxPayConfig", "WxPayConfig 未加载:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs LoadData once before the class is first used; its result and message are discarded,
        /// so a failure shows only in the error log.
        /// </summary>
        static WxPayConfig()
        {
            string msg = "";
            LoadData(ref msg);
        }

        public static void DoMainTest(bool state)
        {
            try
            {
                TestLogs.Add(state);

                // Example: reports true, false, true give a count of 3 on the third call; one
                // false switches API_URL to API_URL_OUTER, then the list is cleared. Three trues
                // clear it with no switch.
                if (TestLogs.Count > 2)
                {
                    if (TestLogs.FindAll(p => !p).Count > 0)
                    {
                        // Flips between the two names, so a later failing round switches back.
                        if (lastNetWork == "API_URL_OUTER")
                        {
                            lastNetWork = "API_URL";

                            NetWork = "API_URL";
                        }
                        else
                        {
                            lastNetWork = "API_URL_OUTER";

                            NetWork = lastNetWork;
                        }
                    }

                    TestLogs.Clear();
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("WxPayConfig_DoMainTest", "测试失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// Looks up the branch by exact, case-sensitive key first, then falls back to "DEFAULT";
        /// throws when no branch entries were loaded or neither key exists.
        /// </summary>
        public static WechatMchInfo GetWechatMch(string branch)
        {
            WechatMchInfo result;
            try
            {
                if (BranchWechats != null)
                {
                    if (BranchWechats.Count == 0)
                    {
                        throw new Exception("请为当前账套[" + branch + "]设置微信支付信息");
                    }

                    if (BranchWechats.ContainsKey(branch))
                    {
                        result = BranchWechats[branch];
                    }
                    else
                    {
                        if (BranchWechats.ContainsKey("DEFAULT"))
                        {

                            result = BranchWechats["DEFAULT"];
                        }
                        else
                        {
                            throw new Exception("账套["+branch+"]不存在");
                        }
                    }
                   
                }

                else
                {
                    throw new Exception("请为当前账套[" + branch + "]设置微信支付信息");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
    }
}
