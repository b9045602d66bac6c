using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Tiger.MiddleWare.Service.BLL.Alipay;

namespace Tiger.Alipay.Trade
{
    /// <summary>
    /// 当面付2.0条码付款：读 Alipay2SubmitOrderAndPay 记下的交易参数文本(标签[值];…)，
    /// 组成 alipay.trade.pay 的业务参数，按门店授权提交。
    /// </summary>
    internal static class W82Main2
    {
        public static object SubmitOrderAndPay(string request, string branchNo)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(request, "([^;,\\[\\]]+)\\[([^\\]]*)\\]"))
            {
                f[m.Groups[1].Value.Trim()] = m.Groups[2].Value;
            }
            Match sheet = Regex.Match(request, "商户订单号:([^;]*);");

            JObject biz = new JObject();
            biz["out_trade_no"] = sheet.Groups[1].Value;
            biz["scene"] = Get(f, "付款方式") == "刷脸支付" ? "security_code" : "bar_code";
            biz["auth_code"] = Get(f, "支付宝付款码");
            biz["subject"] = Get(f, "交易标题");
            biz["total_amount"] = Get(f, "订单金额").Split(',')[0];
            biz["operator_id"] = Get(f, "收银员");
            biz["store_id"] = Get(f, "门店");
            biz["terminal_id"] = Get(f, "终端");
            if (Get(f, "收款商户") != "")
            {
                biz["seller_id"] = Get(f, "收款商户");
            }
            if (Get(f, "商品明细") != "")
            {
                biz["body"] = Get(f, "商品明细");
            }
            if (Get(f, "分期数") != "")
            {
                biz["extend_params"] = new JObject
                {
                    ["hb_fq_num"] = Get(f, "分期数"),
                    ["hb_fq_seller_percent"] = Get(f, "手续费比例")
                };
            }
            biz["time_expire"] = Get(f, "交易超时时间");
            return SubmitOrderAndPayHelper.Pay(biz.ToString(Newtonsoft.Json.Formatting.None), branchNo);
        }

        private static string Get(Dictionary<string, string> f, string label)
        {
            string v;
            return f.TryGetValue(label, out v) ? v : "";
        }
    }
}
