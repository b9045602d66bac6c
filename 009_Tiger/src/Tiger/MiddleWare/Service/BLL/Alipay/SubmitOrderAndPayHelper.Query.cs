/*
 * Queries an Alipay trade by its merchant order number and turns the gateway reply into a
 * W82QueryResult holding an OrderState, a code, a description and the buyer identity. The
 * one-argument QueryOrder takes a branch number from the sheet number and passes it to the
 * two-argument overload. That overload builds the JSON biz content, calls Query and logs the
 * serialized response. It then classifies the reply first by gateway code through CheckisError
 * and, on success, by trade status. Query sends the request through the class's static client with
 * a per-branch app auth token from app settings, and exceptions from the query become an Unpaid
 * result instead of propagating.
 */
using System;
using System.Linq;
using System.Text;

using Tiger.Alipay.Trade;
using Tiger.Global;
using System.Xml.Serialization;
using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Response;
using System.Configuration;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    internal partial class SubmitOrderAndPayHelper
    {
        public static W82QueryResult QueryOrder(string branchNo, string sheetNo)
        {
            string resultCode = null;
            W82QueryResult result2;
            W82QueryResult check2;
            // check3 is filled on the response path and is also reused in the catch block, where
            // it is replaced with a fresh result before being returned.
            W82QueryResult check3 = new W82QueryResult();
            try
            {
                // Builds the biz content by concatenation, so sheetNo "01A123" gives
                // {"out_trade_no":"01A123"}.
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"out_trade_no\":\"" + sheetNo + "\"");
                builder.Append("}");
               
                AlipayTradeQueryResponse response = Query(builder.ToString(), branchNo);
                GlobalHelper._Global.WriteLog("QueryOrder:" + sheetNo + " response:", JsonConvert.SerializeObject(response));
                if (response != null)
                {
                    // Codes listed in CheckisError are reported as Unpaid, and they carry SubCode
                    // and SubMsg rather than Code and Msg because the sub fields hold the detailed
                    // reason.
                    if (CheckisError(response.Code))
                    {
                        check3.State = OrderState.Unpaid;
                        check3.TradeNO = response.TradeNo;
                        check3.Code = response.SubCode;
                        check3.Desc = response.SubMsg;
                        check3.BuyerLogonID = response.BuyerLogonId + "|" + (string.IsNullOrEmpty(response.BuyerUserId) ? "" : response.BuyerUserId);
                    }
                    else
                    {
                        resultCode = response.Code;
                        switch (resultCode)
                        {
                            // Gateway code "10000" means the query itself succeeded. The Paid
                            // state set here is only provisional, because the nested switch on
                            // TradeStatus overwrites it.
                            case "10000":
                                check3.State = OrderState.Paid;
                                check3.TradeNO = response.TradeNo;
                                check3.Code = response.Code;
                                check3.Desc = response.Msg;
                                check3.BuyerLogonID = response.BuyerLogonId + "|" + (string.IsNullOrEmpty(response.BuyerUserId) ? "" : response.BuyerUserId);
                                // Caps the combined buyer string at 40 characters. For example, a
                                // 30-character logon, "|" and a 16-character user ID make 47
                                // characters, and only the first 40 are kept.
                                if (check3.BuyerLogonID.Length > 40)
                                {
                                    check3.BuyerLogonID = check3.BuyerLogonID.Substring(0, 40);
                                }
                                resultCode = response.TradeStatus;
                                switch (resultCode)
                                {
                                    case "WAIT_BUYER_PAY":
                                        check3.State = OrderState.WaitPay;
                                        check3.Desc = "等待买家付款";
                                        break;
                                    case "TRADE_CLOSED":
                                        check3.State = OrderState.Closed;
                                        check3.Desc = "交易已关闭";
                                        break;
                                    case "TRADE_SUCCESS":
                                        check3.State = OrderState.Paid;
                                        check3.Desc = "支付成功";
                                        // The fund bill list is stored as JSON in ExtendParams
                                        // only when it has at least one entry, so ExtendParams
                                        // stays unset otherwise.
                                        if (response.FundBillList != null && response.FundBillList.Count > 0)
                                        {
                                            check3.ExtendParams = JsonConvert.SerializeObject(response.FundBillList);
                                        }
                                        break;
                                    case "TRADE_FINISHED":
                                        check3.State = OrderState.Finished;
                                        check3.Desc = "交易已结束";
                                        break;
                                    // For an unrecognized trade status, the raw status and Msg are
                                    // concatenated into Desc with no separator.
                                    default:
                                        check3.State = OrderState.Other;
                                        check3.Desc = "交易状态：" + response.TradeStatus + response.Msg;
                                        break;
                                }
                                break;
                            // Code "10003" is mapped straight to WaitPay without reading
                            // TradeStatus.
                            case "10003":
                                check3.State = OrderState.WaitPay;
                                check3.TradeNO = response.TradeNo;
                                check3.Desc = response.Msg;
                                check3.Code = response.Code;
                                check3.BuyerLogonID = response.BuyerLogonId + "|" + (string.IsNullOrEmpty(response.BuyerUserId) ? "" : response.BuyerUserId);
                                if (check3.BuyerLogonID.Length > 40)
                                {
                                    check3.BuyerLogonID = check3.BuyerLogonID.Substring(0, 40);
                                }
                                break;
                            // Any other gateway code becomes Other and keeps the raw code for the
                            // caller.
                            default:
                                check3.State = OrderState.Other;
                                check3.Code = response.Code;
                                check3.Desc = "交易状态：" + response.TradeStatus + response.Msg;
                                check3.TradeNO = response.TradeNo;
                                check3.BuyerLogonID = response.BuyerLogonId + "|" + (string.IsNullOrEmpty(response.BuyerUserId) ? "" : response.BuyerUserId);
                                if (check3.BuyerLogonID.Length > 40)
                                {
                                    check3.BuyerLogonID = check3.BuyerLogonID.Substring(0, 40);
                                }
                                break;
                        }
                    }
                    check2 = check3;
                }
                else
                {
                    // A null response is reported as Unknown with code "-1", which is distinct
                    // from the gateway codes.
                    result2 = new W82QueryResult();
                    result2.Code = "-1";
                    result2.State = OrderState.Unknown;
                    result2.Desc = "查询无返回";
                    check2 = result2;
                }
            }
            catch (Exception ex)
            {
                // On any exception the result is Unpaid with a network-error description, and
                // TradeNO, Code and buyer fields are left unset.
                result2 = new W82QueryResult();
                result2.Desc = "网络异常";
                result2.State = OrderState.Unpaid;
                check3 = result2;
				// When the exception text contains the unresolved-remote-name message, Desc is
				// replaced by the value write_log returns. Otherwise the network-error text stays
				// and the exception is only logged.
				if (ex.ToString().IndexOf("无法解析远程名称") >= 0)
				{
					check3.Desc = GlobalHelper._Global.write_log("log", "QueryOrder:solve_out_trade_no" + "ex:" + ex.ToString() + "重试");
				}
				else
				{
					GlobalHelper._Global.write_log("log", "QueryOrder:solve_out_trade_no" + "ex:" + ex.ToString());
				}
                check2 = check3;
            }
            return check2;
        }

		/// <summary>
		/// Derives the branch from the first two characters when sheetNo is longer than two
		/// characters, so "01A123" gives "01", while a two-character sheetNo keeps the default
		/// "000".
		/// </summary>
		public static W82QueryResult QueryOrder(string sheetNo)
        {
		string branchNo = "000";
            if (sheetNo.Length > 2)
            {
                branchNo = sheetNo.Substring(0, 2);
            }
            return QueryOrder(branchNo, sheetNo);
        }

		/// <summary>
		/// Returns true only for the eight listed codes, and any other code, including null, falls
		/// to default and returns false.
		/// </summary>
		private static bool CheckisError(string code)
        {
            switch (code)
            {
                case "20000":
                case "20001":
                case "40001":
                case "40002":
                case "40003":
                case "40004":
                case "40005":
                case "40006":
                    return true;
                default:
                    return false;
            }
        }

		private static AlipayTradeQueryResponse Query(string biz_content, string branchNo)
        {
            AlipayTradeQueryRequest request;
            try
            {
                request = new AlipayTradeQueryRequest();
                request.SetBizContent(biz_content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The token is read from the app setting keyed by "appAuthToken" plus the branch, for
            // example "appAuthToken01". If that key is absent, AppSettings yields null.
            return client.Execute(request, null, appAuthToken: ConfigurationManager.AppSettings["appAuthToken" + branchNo]);
        }
    }
}
