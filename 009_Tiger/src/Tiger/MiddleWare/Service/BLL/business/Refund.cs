/*
 * Requests a WeChat Pay refund through WxPayApi.Refund and turns the reply into a W82RefundResult
 * whose State and Desc sum up the outcome. Both overloads build the request the same way: they
 * pick an order key, add merchant and fee fields, call the API, write a pay log entry, and then
 * sort the reply by return_code, result_code and err_code. They differ only in how out_refund_no
 * is chosen and which reply field fills TradeNO. Any exception is turned into a State of -1 result
 * rather than thrown.
 */
using System;
using System.Data;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL.lib;

namespace Tiger.MiddleWare.Service.BLL.business
{
    /// <summary>
    /// Stateless holder of the two static refund overloads; nothing is shared between calls.
    /// </summary>
    public class Refund
    {


        /// <summary>
        /// 微信退款
        /// </summary>
        public static W82RefundResult Run(string branchNo, string transaction_id, string out_trade_no, int total_fee
            , int refund_fee, bool isFacePay = false)
        {
            WxPayData inputData;
            DateTime start;
            WxPayData result;
            // Starts as a default result; every path below that returns ret sets State and Desc
            // first.
            W82RefundResult ret=new W82RefundResult();
            string errCode=string.Empty;
            try
            {
                // transaction_id wins when both identifiers are given, so out_trade_no is then
                // neither checked nor sent.
                if (!String.IsNullOrEmpty(transaction_id))
                {
                    inputData = new WxPayData();
                    inputData.SetValue("transaction_id", transaction_id);
                }
                else
                {
                    // With neither identifier present, the method returns State -1 without calling
                    // the payment API.
                    if (String.IsNullOrEmpty(out_trade_no))
                    {
                        ret.State = -1;
                        ret.Desc = "退款订单号为空！";
                        return ret;
                    }
                    inputData = new WxPayData();
                    inputData.SetValue("out_trade_no", out_trade_no);
                }
                inputData.SetValue("mch_id", WxPayConfig.MCHID);
                // A new refund number is generated on each call, so calling twice for the same
                // order makes two separate refund requests.
                inputData.SetValue("out_refund_no", WxPayApi.GenerateOutTradeNo());
                // The larger of the two amounts is sent as total_fee, so it is never below
                // refund_fee; for example, total_fee 100 and refund_fee 150 send total_fee 150 and
                // refund_fee 150.
                inputData.SetValue("total_fee", (total_fee < refund_fee) ? refund_fee : total_fee);
                inputData.SetValue("refund_fee", refund_fee);
                // The start time is taken just before the API call, so the log entry brackets only
                // the remote request.
                start = DateTime.Now;
                result = WxPayApi.Refund(branchNo, inputData, 30, isFacePay);
                // The log is written before the reply is read, so every reply gets an entry
                // whatever its outcome.
                GlobalHelper._Global.WriterPayLogToDataBase("【退款批处理请求】<br/>开始时间: " + start.ToString("yyyy-MM-dd HH:mm:ss") + "<br/>结束时间: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "<br/>消费交易流水号:" + transaction_id + "<br/>商户订单编号: " + out_trade_no + "<br/>请求数据:" + inputData.ToUrl() + "<br/>返回数据:", result.ToUrl());
                // Success needs both the communication code (return_code) and the business code
                // (result_code) to be SUCCESS.
                if ("SUCCESS".Equals(result.GetValue("return_code").ToString()) && "SUCCESS".Equals(result.GetValue("result_code").ToString()))
                {
                    ret.State = 1;
                    ret.Desc = "退款成功";
                    ret.Code = result.GetValue("return_code").ToString();
                    // This overload reports the payment's transaction_id from the reply as
                    // TradeNO.
                    ret.TradeNO = result.GetValue("transaction_id").ToString();
                }
                else if (result.GetValue("err_code") != null)
                {
                    // Reached only when the reply carries an err_code; each known code maps to a
                    // fixed State, and the chain tests them in order.
                    errCode = result.GetValue("err_code").ToString();
                    // An invalid transaction id gets State -1, the same value used for a missing
                    // order number and for exceptions, while the other listed codes get 0.
                    if ("INVALID_TRANSACTIONID".Equals(errCode))
                    {
                        ret.State = -1;
                        ret.Desc = errCode + ":" + result.GetValue("err_code_des").ToString();
                    }
                    else if ("BALANCENOTENOUGH".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "商户账户余额不足";
                    }
                    else if ("USERACCOUNTABNORMAL".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "用户账户异常";
                    }
                    else if ("FREQUENCY_LIMITED".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "支付密码错误测试次数过频!";
                    }
                    else if ("BANK_ERROR".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "银行系统异常!";
                    }
                    else
                    {
                        // Any err_code not listed above falls through to State 4, with the reply's
                        // err_code_des appended as given.
                        ret.State = 4;
                        ret.Desc = errCode + ":" + result.GetValue("err_code_des");
                    }
                }
                else
                {
                    // Without an err_code, return_code alone decides between FAIL (State 0) and
                    // any other value (State 4).
                    errCode = result.GetValue("return_code").ToString();
                    if ("FAIL".Equals(errCode))
                    {
                        ret.State = 0;
                        // err_code_des is checked for null because it may be absent when only
                        // return_code failed; return_msg is appended directly.
                        ret.Desc = ((result.GetValue("err_code_des") == null) ? "" : result.GetValue("err_code_des").ToString()) + result.GetValue("return_msg");
                    }
                    else
                    {
                        ret.State = 4;
                        ret.Desc = "退款失败:" + ((result.GetValue("return_msg") == null) ? "" : result.GetValue("return_msg").ToString());
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a missing reply field, ends here. Desc takes
                // whatever the error logger returns.
                return new W82RefundResult
                {
                    State = -1,
                    Desc = GlobalHelper._Global.WriterErrorLogToDataBase("微信退款异常", "错误信息:" + ex.Message)
                };
            }
        }

        /// <summary>
        /// Same flow as the overload above, but the caller supplies out_refund_no and TradeNO is
        /// taken from refund_id.
        /// </summary>
        public static W82RefundResult Run(string branchNo, string transaction_id, string out_trade_no, string out_refund_no, int total_fee
            , int refund_fee, bool isFacePay = false)
        {
            WxPayData inputData;
            DateTime start;
            WxPayData result;
            W82RefundResult ret = new W82RefundResult();
            string errCode = string.Empty;
            try
            {
                if (!String.IsNullOrEmpty(transaction_id))
                {
                    inputData = new WxPayData();
                    inputData.SetValue("transaction_id", transaction_id);
                }
                else
                {
                    if (String.IsNullOrEmpty(out_trade_no))
                    {
                        ret.State = -1;
                        ret.Desc = "退款订单号为空！";
                        return ret;
                    }
                    inputData = new WxPayData();
                    inputData.SetValue("out_trade_no", out_trade_no);
                }
                inputData.SetValue("mch_id", WxPayConfig.MCHID);
                inputData.SetValue("total_fee", (total_fee < refund_fee) ? refund_fee : total_fee);
                // The caller's refund number is sent unchanged, so the caller decides whether a
                // repeat call reuses it.
                inputData.SetValue("out_refund_no", out_refund_no);
                inputData.SetValue("refund_fee", refund_fee);
                start = DateTime.Now;
                result = WxPayApi.Refund(branchNo, inputData, 30, isFacePay);
                // out_refund_no is logged after out_trade_no, under the same label text.
                GlobalHelper._Global.WriterPayLogToDataBase("【退款批处理请求】<br/>开始时间: " + start.ToString("yyyy-MM-dd HH:mm:ss") + "<br/>结束时间: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "<br/>消费交易流水号:" + transaction_id + "<br/>商户订单编号: " + out_trade_no + "<br/>商户订单编号: " + out_refund_no + "<br/>请求数据:" + inputData.ToUrl() + "<br/>返回数据:", result.ToUrl());
                if ("SUCCESS".Equals(result.GetValue("return_code").ToString()) && "SUCCESS".Equals(result.GetValue("result_code").ToString()))
                {
                    ret.State = 1;
                    ret.Desc = "退款成功";
                    ret.Code = result.GetValue("return_code").ToString();
                    // Unlike the first overload, TradeNO here holds the refund_id from the reply
                    // rather than the transaction_id.
                    ret.TradeNO = result.GetValue("refund_id").ToString();
                }
                else if (result.GetValue("err_code") != null)
                {
                    errCode = result.GetValue("err_code").ToString();
                    // The error mapping from here to the end of this method matches the first
                    // overload exactly.
                    if ("INVALID_TRANSACTIONID".Equals(errCode))
                    {
                        ret.State = -1;
                        ret.Desc = errCode + ":" + result.GetValue("err_code_des").ToString();
                    }
                    else if ("BALANCENOTENOUGH".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "商户账户余额不足";
                    }
                    else if ("USERACCOUNTABNORMAL".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "用户账户异常";
                    }
                    else if ("FREQUENCY_LIMITED".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "支付密码错误测试次数过频!";
                    }
                    else if ("BANK_ERROR".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = errCode + "银行系统异常!";
                    }
                    else
                    {
                        ret.State = 4;
                        ret.Desc = errCode + ":" + result.GetValue("err_code_des");
                    }
                }
                else
                {
                    errCode = result.GetValue("return_code").ToString();
                    if ("FAIL".Equals(errCode))
                    {
                        ret.State = 0;
                        ret.Desc = ((result.GetValue("err_code_des") == null) ? "" : result.GetValue("err_code_des").ToString()) + result.GetValue("return_msg");
                    }
                    else
                    {
                        ret.State = 4;
                        ret.Desc = "退款失败:" + ((result.GetValue("return_msg") == null) ? "" : result.GetValue("return_msg").ToString());
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions give State -1 here too, so callers cannot tell them apart from an
                // invalid transaction id or a missing order number by State alone.
                return new W82RefundResult
                {
                    State = -1,
                    Desc = GlobalHelper._Global.WriterErrorLogToDataBase("微信退款异常", "错误信息:" + ex.Message)
                };
            }
        }



    }
}
