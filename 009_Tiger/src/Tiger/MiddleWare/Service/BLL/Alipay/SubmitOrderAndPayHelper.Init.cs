using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Aop.Api;
using Aop.Api.Response;
using Newtonsoft.Json;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    partial class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// Builds the one gateway client of the helper (RSA2, JSON, UTF-8, keys of the pay config) and
        /// the collecting merchants: every branch with an app auth token collects to the configured
        /// account. isRun is true once the client is built; otherwise isRunErrMessage tells why.
        /// </summary>
        static SubmitOrderAndPayHelper()
        {
            PayShops = new Dictionary<string, string>();
            try
            {
                foreach (string branch in Config.BranchTokens.Keys)
                {
                    PayShops[branch] = Config.Account;
                }
                client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", Config.AppID,
                    Tiger.NewHandler.GlobalHandler.GetPayConfig().alipay_face_private_key, "json", "1.0", "RSA2",
                    Tiger.NewHandler.GlobalHandler.GetPayConfig().alipay_face_public_key, "UTF-8");
                isRun = true;
            }
            catch (Exception e)
            {
                isRunErrMessage = GlobalHelper._Global.WriterErrorLogToDataBase("支付实例创建失败", e.ToString());
                isRun = false;
            }
        }

        private static string GetAppAuthToken(object branchNo)
        {
            return Config.APIName(Convert.ToString(branchNo));
        }

        /// <summary>
        /// Refund from the text form sheetNo="…" billId="…" refundMoney="…": out_trade_no, trade_no
        /// (only when given) and refund_amount go to alipay.trade.refund for the branch.
        /// </summary>
        private static AlipayTradeRefundResponse TradeRefund(string request, string branchNo)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(request, "(\\w+)=\"([^\"]*)\""))
            {
                fields[m.Groups[1].Value] = m.Groups[2].Value;
            }
            Dictionary<string, string> biz = new Dictionary<string, string>();
            biz["out_trade_no"] = fields.ContainsKey("sheetNo") ? fields["sheetNo"] : "";
            if (fields.ContainsKey("billId"))
            {
                biz["trade_no"] = fields["billId"];
            }
            biz["refund_amount"] = fields.ContainsKey("refundMoney") ? fields["refundMoney"] : "";
            return Refund(JsonConvert.SerializeObject(biz), branchNo);
        }
        /// <summary>
        /// Refund from the text form " AlipayTradeNo : … " or " TigerPaySheetNo : … ", then
        /// " TigerRefundSheetNo : … " and " Amount : … ", for the given branch code.
        /// </summary>
        private static class ALiPayHelper
        {
            public static string strAlipayCurrentAppID = "";

            public static object AlipayRefundRequest(string request, string appId)
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                foreach (Match m in Regex.Matches(request, "(\\w+) : (\\S+)"))
                {
                    fields[m.Groups[1].Value] = m.Groups[2].Value;
                }
                Dictionary<string, string> biz = new Dictionary<string, string>();
                if (fields.ContainsKey("AlipayTradeNo"))
                {
                    biz["trade_no"] = fields["AlipayTradeNo"];
                }
                else if (fields.ContainsKey("TigerPaySheetNo"))
                {
                    biz["out_trade_no"] = fields["TigerPaySheetNo"];
                }
                if (fields.ContainsKey("TigerRefundSheetNo"))
                {
                    biz["out_request_no"] = fields["TigerRefundSheetNo"];
                }
                biz["refund_amount"] = fields.ContainsKey("Amount") ? fields["Amount"] : "";
                return Refund(JsonConvert.SerializeObject(biz), appId);
            }
        }
    }

    /// <summary>查询结果的状态(写入 W82QueryResult.State)，与付款结果同一约定</summary>
    internal static class OrderState
    {
        public const int Unknown = -1;
        public const int Unpaid = 0;
        public const int Paid = 1;
        public const int WaitPay = 2;
        public const int Closed = 4;
        public const int Finished = 1;
        public const int Other = 4;
    }
}
