/*
 * Queries the status of a refund through WxPayApi.RefundQuery and turns the reply into a
 * W82QueryResult with a numeric State and a Chinese description. Run picks one lookup key, sends
 * it with the branch number and face-pay flag, and then classifies the reply. Both return_code and
 * result_code equal to SUCCESS give State 1. An err_code, or a return_code of FAIL, gives 0. Any
 * other reply gives 4, and any exception gives -1.
 */
using System;

using Tiger.MiddleWare.Service.BLL.lib;
using Tiger.MiddleWare.Business;
using Tiger.Alipay.Trade;
namespace Tiger.MiddleWare.Service.BLL.business
{
    public class RefundQuery
    {
        /// <summary>
        /// Only the first non-empty identifier, in the order refund_id, out_refund_no,
        /// transaction_id, out_trade_no, is sent. The result is built in place and returned even
        /// when the call throws.
        /// </summary>
        public static W82QueryResult Run(String branchNo, String refund_id, String out_refund_no, String transaction_id, String out_trade_no, bool isFacePay = false)
        {
            W82QueryResult result = new W82QueryResult();
            try
            {
                //调用【退款查询API】
                WxPayData data = new WxPayData();
                // Nested checks set the key priority. For example, with refund_id empty and
                // out_refund_no "R1", only out_refund_no is sent and transaction_id is ignored
                // even if given.
                if (String.IsNullOrEmpty(refund_id))
                {
                    if (String.IsNullOrEmpty(out_refund_no))
                    {
                        if (String.IsNullOrEmpty(transaction_id))
                        {
                            data.SetValue("out_trade_no", out_trade_no); //商户内部订单号查询
                        }
                        else
                        {
                            data.SetValue("transaction_id", transaction_id);//微信订单号查询
                        }
                    }
                    else
                    {
                        data.SetValue("out_refund_no", out_refund_no); //商户退款单号查询
                    }
                }
                else
                {
                    data.SetValue("refund_id", refund_id); //微信退款单查询
                }
                // The branch number and isFacePay are passed straight through to the API call. The
                // request holds exactly one lookup field.
                WxPayData wxPayData = WxPayApi.RefundQuery(branchNo, data, 30, isFacePay);
                // Success needs both codes, because result_code carries the business outcome while
                // return_code covers the communication.
                if (wxPayData.GetValue("return_code").ToString() == "SUCCESS" &&
                    wxPayData.GetValue("result_code").ToString() == "SUCCESS")
                {
                    result.State = 1;
                    result.Desc = "退款成功";
                }
                else if (wxPayData.GetValue("err_code") != null)
                {
                    // An err_code takes precedence over return_code when deciding the failure
                    // text. Every listed code gives State 0 and only changes Desc.
                    string err_code = wxPayData.GetValue("err_code").ToString();
                    switch (err_code)
                    {
                        case "REFUNDNOTEXIST":
                            result.State = 0;
                            result.Desc = "退款失败:退款单不存在";
                            break;
                        case "TRADE_ERROR":
                            result.State = 0;
                            result.Desc = "交易异常，支付请查询请求";
                            break;
                        case "WAIT_BUYER_PAY":
                            result.State = 0;
                            result.Desc = "FAIL:支付码或机具码错误";
                            break;
                        case "TRADE_STATUS_ERROR":
                            result.State = 0;
                            result.Desc = "退款失败：交易状态异常";
                            break;
                        case "PRODUCT_AMOUNT_LIMIT":
                            result.State = 0;
                            result.Desc = "退款失败：商品允许的最大金额限制";
                            break;
                        case "BUYER_PAY_AMOUNT_NOT_ENOUGH":
                            result.State = 0;
                            result.Desc = "退款失败:用户支付宝余额不足";
                            break;
                        case "TRADE_NOT_EXIST":
                            result.State = 0;
                            result.Desc = "退款状态：订单不存在";
                            break;
                        case "PROCESSING":
                            result.State = 0;
                            result.Desc = "退款失败:退款处理请查看商户号对应退款订单详情";
                            break;
                        case "TRANSFER_FAIL":
                            result.State = 0;
                            result.Desc = "退款异常";
                            break;
                        default:
                            result.State = 0;
                            // An unlisted code keeps State 0 and reports refund_status, if
                            // present, followed by the raw code. For example, an absent
                            // refund_status with code X yields "err_code:X".
                            result.Desc = (wxPayData.GetValue("refund_status") == null ? "" : wxPayData.GetValue("refund_status").ToString()) + "err_code:" + err_code;
                            break;
                    }
                }
                else
                {
                    // This is reached only when there is no err_code. FAIL is treated as an
                    // ordinary failure, and any other value as an unexpected error.
                    string returnCode = wxPayData.GetValue("return_code").ToString();
                    if (returnCode == "FAIL")
                    {
                        result.State = 0;
                        // return_msg is concatenated as an object, so a missing message adds
                        // nothing to Desc.
                        result.Desc = (wxPayData.GetValue("refund_status") == null ? "" : wxPayData.GetValue("refund_status").ToString()) + wxPayData.GetValue("return_msg");
                    }
                    else
                    {
                        // State 4 separates replies that are neither successful nor explained by
                        // err_code or FAIL.
                        result.State = 4;
                        result.Desc = "退款出错" + (wxPayData.GetValue("return_msg") == null ? "" : wxPayData.GetValue("return_msg").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // State -1 marks a failure inside this method or the API call. Desc receives
                // whatever the error logger returns.
                result.State = -1;
                result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("RefundQuery_Run", "API系统级错误：" + ex.Message);

            }
            return result;

        }
    }
}
