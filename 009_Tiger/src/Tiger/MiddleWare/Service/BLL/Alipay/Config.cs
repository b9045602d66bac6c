using System;
using System.Collections.Generic;
using System.Data;
using Tiger.MiddleWare.Business;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    /// <summary>
    /// 当面付2.0参数：控制台(支付宝设置)经 PROC_SETTING_* 存入、由 PROC_GET_BRANCH_ALIPAY 读出的 KEY/VALUE 行，
    /// 花呗分期参数(FQ 开头，GetAlipayFQSetting)与 alipay_settings 的 ALIPAYTYPE。首次使用时读入，LoadData 重新读入。
    /// </summary>
    public class Config
    {
        public static string AppID = "";
        public static string Account = "";
        public static string _AlipayType = "";
        public static bool _UserMainBranch;
        public static bool IsServiceProvider;
        public static bool IgnoreGoodsDetail;
        public static bool hb_fq_six;
        public static decimal hb_fq_three_ratio;
        public static decimal hb_fq_six_ratio;
        public static decimal hb_fq_seven_ratio;
        public static decimal hb_fq_twelve_ratio;
        /// <summary>门店 → 门店的应用授权令牌(app_auth_token)</summary>
        public static Dictionary<string, string> BranchTokens = new Dictionary<string, string>();

        static Config()
        {
            string msg = "";
            LoadData(ref msg);
        }

        public static bool LoadData(ref string msg)
        {
            try
            {
                string procName = GlobalHelper._Global._MiddleWareArgs.Product.ProductType == ProductType.Dictionary ? "PROC_DT_GET_BRANCH_ALIPAY" : "PROC_GET_BRANCH_ALIPAY";
                Dictionary<string, string> tokens = new Dictionary<string, string>();
                foreach (DataRow dr in GlobalHelper._Global.GetDBHelper().ExecuteDataSet(procName, null).Tables[0].Rows)
                {
                    string key = dr["KEY"].ToString().Trim();
                    string value = dr["VALUE"].ToString().Trim();
                    if (key.Contains("BRANCHTOKEN_"))
                    {
                        tokens[key.Replace("BRANCHTOKEN_", "")] = value;
                        continue;
                    }
                    switch (key)
                    {
                        case "BRANCH_APPID": AppID = value; break;
                        case "BRANCH_ACCOUNT": Account = value; break;
                        case "USER_MAIN_BRANCH": _UserMainBranch = value == "1"; break;
                        case "NOTUPLOADITEM": IgnoreGoodsDetail = value == "1"; break;
                    }
                }
                BranchTokens = tokens;
                IsServiceProvider = tokens.Count > 0;
                object alipayType = GlobalHelper._Global.GetDBHelper().ExecuteScalar("SELECT BUILDID FROM alipay_settings WHERE INNERID = @INNERID", GlobalHelper._Global.GetDBHelper().CreateParameter("@INNERID", "ALIPAYTYPE"));
                _AlipayType = alipayType == null ? "" : alipayType.ToString().Trim();

                Dictionary<string, string> fq = new Dictionary<string, string>();
                GlobalHelper._Global.GetAlipayFQSetting(ref fq);
                hb_fq_six = fq.ContainsKey("FQ_SIX") && fq["FQ_SIX"] == "1";
                hb_fq_three_ratio = Ratio(fq, "FQ_THREE_RATIO");
                hb_fq_six_ratio = Ratio(fq, "FQ_SIX_RATIO");
                hb_fq_seven_ratio = Ratio(fq, "FQ_SEVEN_RATIO");
                hb_fq_twelve_ratio = Ratio(fq, "FQ_TWELVE_RATIO");
                return true;
            }
            catch (Exception ex)
            {
                msg = GlobalHelper._Global.WriterErrorLogToDataBase("AlipayConfig", "支付宝参数读取异常:" + ex.ToString());
                return false;
            }
        }

        private static decimal Ratio(Dictionary<string, string> fq, string key)
        {
            decimal d;
            return fq.ContainsKey(key) && decimal.TryParse(fq[key], out d) ? d : 0;
        }

        /// <summary>门店的应用授权令牌；未配置的门店为 null(以应用自身身份调用)</summary>
        public static string APIName(string branchNo)
        {
            string token;
            return branchNo != null && BranchTokens.TryGetValue(branchNo, out token) ? token : null;
        }

        public static AlipayToken GetAlipayToken(string branchNo)
        {
            return new AlipayToken { BranchNo = branchNo, Token = APIName(branchNo) };
        }
    }

    public class AlipayToken
    {
        public string BranchNo;
        public string Token;
    }
}
