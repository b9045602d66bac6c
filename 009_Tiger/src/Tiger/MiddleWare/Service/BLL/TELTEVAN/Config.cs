/*
 * Loads merchant settings once, in the static constructor, into public static fields. Defaults are
 * assigned first. Then the merchant id, POS id and branch number are read from system options and
 * lower-cased, and the key is read separately.
 */
using System;
using Tiger.MiddleWare.Business;
namespace Tiger.MiddleWare.Service.BLL.TELTEVAN
{
    public class Config
    {
        public static string PayUrl;
        public static string MchID;
        public static string MchKey;
        private static string _posid;
        private static string _branchno;
        static Config()
        {
            PayUrl = "https://pay.example/";
            MchID = "";
            MchKey = "MCH_KEY_PLACEHOLDER";
            PosID = "";
            BranchNo = "";

            try
            {
                MchID = GlobalHelper._Global.GetSysOptionValue("CCBMERCHANT", "").ToLower();

                PosID = GlobalHelper._Global.GetSysOptionValue("CCBPOSID", "").ToLower();
                BranchNo = GlobalHelper._Global.GetSysOptionValue("CCBBRANCHNO", "").ToLower();

                // If the key lookup returns false, only a warning is logged, and ConfigState still
                // becomes true.
                if (!SettingHelper.GetAlipayKey("CCBKEY", out MchKey))
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("Config警告", "CCB密钥获取失败");
                }

                // Reached only if no step above threw. On an exception, ConfigState stays false
                // and any fields already read keep their values.
                ConfigState = true;
            }
            catch (Exception err)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("Config错误", "CCB参数配置错误" + err.Message);
            }
        }

        public static bool ConfigState;
        public static string PosID
        {
            get { return _posid; }
            set { _posid = value; }
        }
        public static string BranchNo
        {
            get { return _branchno; }
            set { _branchno = value; }
        }
    }
}
