/*
 * Queries a payment order through WxPayApi.OrderQuery and turns the reply into a W82QueryResult
 * with a numeric State and a description. The lookup uses transaction_id when given, else
 * out_trade_no. A reply with both status fields equal to "SUCCESS" is mapped by trade_state, one
 * with an error code by that code, and any other by its status value. Any exception, including one
 * from a missing reply field, ends with State -1.
 */
using System;
using System.Linq;
using Tiger.MiddleWare.Service.BLL.lib;

using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
namespace Tiger.MiddleWare.Service.BLL.business
{
    /// <summary>
    /// 查询订单
    /// </summary>
    public class OrderQuery
    {
        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="transaction_id">微信订单号</param>
        /// <param name="out_trade_no">商户订单号</param>
        /// <returns></returns>
        public static W82QueryResult Run(string branchNo, string transaction_id, string out_trade_no, bool isFacePay = false)
        {
            // The request is built in either branch below; the response stays null only when both
            // identifiers are empty, and that case returns early.
            WxPayData request = null;
            WxPayData response = null;
            W82QueryResult result = new W82QueryResult();

            try
            {
                // When both identifiers are supplied, only transaction_id is sent and out_trade_no
                // is ignored.
                if (string.IsNullOrEmpty(transaction_id))
                {
                    request = new WxPayData();
                    if (!string.IsNullOrEmpty(out_trade_no))
                    {
                        request.SetValue("out_trade_no", out_trade_no);
                        response = WxPayApi.OrderQuery(branchNo, request, 30, isFacePay);
                    }
                    else
                    {
                        // State 0 marks a query that could not be made or was rejected; the same
                        // value is used for the error-code branches below.
                        result.State = 0;
                        result.Desc = "微信订单号与商户订单号不能同时为空";
                        return result;
                    }
                }
                else
                {
                    request = new WxPayData();
                    request.SetValue("transaction_id", transaction_id);
                    response = WxPayApi.OrderQuery(branchNo, request, 30, isFacePay);
                }

                string trade_state = null;

                // Both the status field and the result field must equal "SUCCESS" before
                // trade_state is read; if either is absent, ToString on a null value throws and
                // the catch sets State -1.
                if (response.GetValue("<status_key>").ToString() == "SUCCESS"
                    && response.GetValue("<result_key>").ToString() == "SUCCESS")
                {
                    trade_state = response.GetValue("trade_state").ToString();

                    // States used here: 1 paid, 2 not yet paid or closed, 4 revoked or refunded, 5
                    // cancelled.
                    switch (trade_state)
                    {
                        //交易成功
                        case "SUCCESS":
                            {
                                result.State = 1;
                                // buyer_logon_id and transaction_id are read without null checks,
                                // so a success reply lacking either falls into the catch.
                                result.BuyerLogonID = response.GetValue("buyer_logon_id").ToString();
                                result.TradeNO = response.GetValue("transaction_id").ToString();

                                // The amounts default to 0 when the field is missing or does not
                                // parse as a decimal.
                                decimal payer_total = 0;
                                if (response.GetValue("total_fee") != null)
                                {
                                    decimal.TryParse(response.GetValue("total_fee").ToString(), out payer_total);
                                }

                                decimal fTransaction = 0;
                                if (response.GetValue("cash_fee") != null)
                                {
                                    decimal.TryParse(response.GetValue("cash_fee").ToString(), out fTransaction);
                                }

                                // The amounts are divided by 100 as floats, so total_fee 1234 and
                                // cash_fee 1000 give "100:12.34;102:10;200:".
                                result.ExtendParams = string.Concat(new string[]
							    {
							    	"100:", 
							    	((float)payer_total / 100f).ToString(), 
							    	";102:", 
							    	((float)fTransaction / 100f).ToString(), 
							    	";200:" }
                                    );
                                result.Desc = "支付成功";
                                break;
                            }
                        // A payment still in progress reports the same State and text as an unpaid
                        // one.
                        case "USERPAYING":
                            {
                                result.State = 2;
                                result.Desc = "没有查询到交易结果";
                                break;
                            }
                        //未支付
                        case "NOTPAY":
                            {
                                result.State = 2;
                                result.Desc = "没有查询到交易结果";
                                break;
                            }
                        // 交易关闭
                        case "CLOSED":
                            {
                                result.State = 2;
                                result.Desc = "交易关闭";
                                break;
                            }
                        //交易被撤销
                        case "REVOKED":
                            {
                                result.State = 4;
                                result.Desc = "交易被撤销";
                                break;
                            }
                        //交易退款
                        case "REFUND":
                            {
                                result.State = 4;
                                result.Desc = "交易退款";
                                break;
                            }
                        //交易取消
                        case "CANCLE":
                            {
                                result.State = 5;
                                result.Desc = "交易取消";
                                break;
                            }
                        // An unlisted trade_state leaves State as initialised by W82QueryResult
                        // and puts the error description and the raw state into Desc.
                        default:
                            {
                                result.Desc = response.GetValue("err_code_des").ToString() + "<state_separator>" + trade_state;
                                break;
                            }
                    }
                }
                else if (response.GetValue("<error_code_key>") != null)
                {
                    trade_state = response.GetValue("<error_code_key>").ToString();
                    if (trade_state == "<error_code_1>")
                    {
                        result.State = 0;
                        result.Desc = "<error_desc_1>";
                    }
                    else if (trade_state == "<error_code_2>")
                    {
                        result.State = 0;
                        result.Desc = "<error_desc_2>";
                    }
                    else
                    {
                        result.State = 0;
                        // Unmatched error codes combine the reply's error description with the
                        // code itself.
                        result.Desc = response.GetValue("err_code_des").ToString() + "<error_separator>" + response.GetValue("<error_code_key>").ToString();
                    }
                }
                else
                {
                    // With no error code, the status value decides between State 0 and State 4.
                    trade_state = response.GetValue("<status_key>").ToString();
                    if (trade_state == "<status_value>")
                    {
                        result.State = 0;
                        // string.Concat treats a null message as empty, so a missing message does
                        // not throw here.
                        result.Desc = string.Concat(response.GetValue("err_code_des") ?? "", response.GetValue("<message_key>"));
                    }
                    else
                    {
                        result.State = 4;
                        result.Desc = string.Concat("<failure_prefix>", response.GetValue("<message_key>") ?? "");
                    }
                }

                // For face pay, a null or empty TradeNO is normalised to an empty string.
                if (isFacePay)
                {
                    if (!string.IsNullOrEmpty(result.TradeNO))
                    {
                        result.TradeNO = ("" + result.TradeNO);
                    }
                    else
                    {
                        result.TradeNO = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Desc takes whatever the logging helper returns after it records the exception
                // message.
                result.State = -1;
                result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("ErrorHandermsg", ("支付错误信息，"
                    + ex.Message));
            }

            return result;
        }



    }
}
