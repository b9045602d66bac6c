/*
 * Runs a WeChat barcode charge for a store terminal and can reverse one, turning each gateway
 * reply into a result object with a numeric State. Run builds a WxPayData request from the sale,
 * sends it through WxPayApi.Micropay, logs the request and reply, then maps return_code,
 * result_code and err_code to State. State is 1 for paid, 2 for customer still paying, 0 for a
 * definite failure, 4 for an unknown outcome, and -1 for a local error or a failed exchange.
 * Cancel calls WxPayApi.Reverse by gateway or merchant order number and maps the reply in the same
 * way. Both methods are static, share no state, and turn any exception into State -1.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using Tiger.MiddleWare.Service.BLL.lib;
using System.Data;
using Tiger.Alipay.Trade;
using System.Web.Script.Serialization;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL;

namespace Tiger.MiddleWare.Service.BLL.business
{
    /// <summary>
    /// Holds only static methods, so calls need no instance or setup order.
    /// </summary>
    public class MicroPay
    {
        /// <summary>
        /// 条码支付
        /// </summary>
        /// <param name="branchNo">门店编号Z01</param>
        /// <param name="terminalID">机台编号：比如：01</param>
        /// <param name="auth_code">条码：原样输出即可,微信：18位数字,支付宝：25~30开头的长度为16~24位的数字；</param>
        /// <param name="sheetNO">销售小票号：比如：SXJ2016110401991
        /// 请使用大写英文字母或数字代替 中划线"-" ,同时确保 out_trade_no 唯一性,确保这里指定的sheetNO的唯一性,
        /// 如果这里指定非唯一性的sheetNo,那么有可能扣款成功后,里面未返回备案相关数据,备案失败 并且下次继续备案也会失败
        /// </param>
        /// <param name="body">订单描述, 可以对交易或商品进行一个详细地描述，比如填写"购买商品3件共20.00元",长度输入大于128，取前128位；</param>
        /// <param name="total_fee">订单总金额，单位为分</param>
        /// <param name="itemInfo">商品详情列表</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82OrderResult Run(string branchNo, string terminalID,
                                         string sheetNO, string body,
                                         int total_fee, string auth_code, string itemInfo, bool isFaceDriverBarCodePay = false)
        {
            // The result is created before the try block so the catch block can still fill and
            // return it.
            W82OrderResult result = new W82OrderResult();
            try
            {
                WxPayData data = new WxPayData();
                data.SetValue("auth_code", auth_code);// 原样输出即可
                data.SetValue("body", body);
                // The detail field is sent only when itemInfo has text and the NoUploadItem
                // setting is false; otherwise the request goes out without item details.
                if (!string.IsNullOrEmpty(itemInfo) && !WxPayConfig.NoUploadItem)
                {
                    // The length limit is checked before any network call, so an oversized item
                    // list fails fast with State -1 and code DETAIL_TOO_LONG; the caller must
                    // shorten the list and retry.
                    if (itemInfo.Length > 5500)
                    {
                        result.State = -1;
                        result.Code = "DETAIL_TOO_LONG";
                        result.Desc = "商品详情长度超过5500,请减少商品明细";
                        return result;
                    }
                    data.SetValue("detail", itemInfo);
                }
                data.SetValue("version", "1.0");
                // The branch and terminal numbers are joined with no separator, e.g. "Z01" + "01"
                // gives "Z0101".
                data.SetValue("device_info", branchNo + terminalID);
                // The amount is an integer in fen, e.g. 2000 for 20.00 yuan.
                data.SetValue("total_fee", total_fee);
                data.SetValue("out_trade_no", sheetNO);
                // Taken just before the gateway call, so the log line shows how long the call
                // blocked.
                DateTime startTime = DateTime.Now;

                WxPayData res = WxPayApi.Micropay(branchNo, data, 30, isFaceDriverBarCodePay);//提交微信刷卡支付
                // The log is written before the reply is inspected, so every reply is recorded,
                // whether it succeeds, fails or is unknown.
                GlobalHelper._Global.WriterPayLogToDataBase("微信条码支付,开始:" + startTime.ToString("HH:mm:ss")
                    + ",结束:" + DateTime.Now.ToString("HH:mm:ss")
                    + ",单号:" + sheetNO + ",请求:" + data.ToUrl() + ",返回:", res.ToUrl());

                // A reply with no return_code, or with return_code FAIL, counts as a failed
                // exchange; Desc takes the string the error logger returns.
                if (!res.IsSet("return_code") || res.GetValue("return_code").ToString() == "FAIL")
                {
                    result.State = -1;
                    result.Code = res.GetValue("return_code").ToString();
                    result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("Cancel", "微信支付通讯失败-详细信息:" + res.ToPrintStr());
                    return result;
                }

                // The signature is checked only after the exchange succeeds and before any result
                // field is read; if the check throws, the catch block returns State -1.
                res.CheckSign();
                // The charge counts as paid only when both return_code and result_code are
                // SUCCESS.
                if (res.GetValue("return_code").ToString() == "SUCCESS" && res.GetValue("result_code").ToString() == "SUCCESS")
                {
                    result.State = 1;
                    // Any promotion details are appended to the success text as they arrive.
                    result.Desc = "支付成功" + (res.GetValue("promotion_detail") == null ? "" : "优惠信息:" + res.GetValue("promotion_detail").ToString());
                    result.Code = res.GetValue("return_code").ToString();
                    result.TradeNO = res.GetValue("transaction_id").ToString();
                    result.BuyerLogonID = res.GetValue("buyer_logon_id") == null ? "" : res.GetValue("buyer_logon_id").ToString();
                    // cash_fee and coupon_fee are optional in the reply; a missing or unparsable
                    // value stays 0.
                    decimal cash_fee = 0;
                    if (res.GetValue("cash_fee") != null)
                    {
                        decimal.TryParse(res.GetValue("cash_fee").ToString(), out cash_fee);
                    }
                    decimal discount = 0;
                    if (res.GetValue("coupon_fee") != null)
                    {
                        decimal.TryParse(res.GetValue("coupon_fee").ToString(), out discount);
                    }
                    // Amounts in fen are divided by 100 to give yuan, e.g. cash_fee 1850 and
                    // coupon_fee 150 give 18.5 and 1.5; the total_fee element is always written as
                    // 0.
                    result.ExtendParams = "<ExtendParams><cash_fee>" + (float)cash_fee / 100f
                        + "</cash_fee><total_fee>0</total_fee><discount_amount>" + (float)discount / 100f + "</discount_amount></ExtendParams>";
                    return result;
                }

                // A reply that is not a success and has no err_code is a definite failure only if
                // return_code is FAIL; anything else is reported as unknown (State 4).
                if (res.GetValue("err_code") == null)
                {
                    string return_code = res.GetValue("return_code").ToString();
                    if (return_code == "FAIL")
                    {
                        result.State = 0;
                        result.Desc = res.GetValue("return_msg").ToString();
                    }
                    else
                    {
                        result.State = 4;
                        result.Desc = "状态未知:" + (res.GetValue("return_msg") == null ? "" : res.GetValue("return_msg"));
                    }
                    return result;
                }

                // Known error codes are sorted by outcome: SYSTEMERROR and BANKERROR leave the
                // charge undecided (4), USERPAYING means it is still pending (2), and every other
                // listed code is a definite failure (0).
                switch (res.GetValue("err_code").ToString())
                {
                    case "SYSTEMERROR":
                        result.State = 4;
                        result.Desc = "支付失败,系统繁忙，请稍后再刷卡";
                        break;
                    case "PARAM_ERROR":
                        result.State = 0;
                        result.Desc = "参数错误";
                        break;
                    case "ORDERPAID":
                        result.State = 0;
                        result.Desc = "订单已支付";
                        break;
                    case "NOAUTH":
                        result.State = 0;
                        result.Desc = "商户无权限";
                        break;
                    case "AUTHCODEEXPIRE":
                        result.State = 0;
                        result.Desc = "付款码已过期,必须重新生成新的付款码";
                        break;
                    case "NOTENOUGH":
                        result.State = 0;
                        result.Desc = "请确认顾客微信钱包是否有足够的余额";
                        break;
                    case "NOTSUPORTCARD":
                        result.State = 0;
                        result.Desc = "不支持的卡类型";
                        break;
                    case "ORDERCLOSED":
                        result.State = 0;
                        result.Desc = "订单已关闭";
                        break;
                    case "ORDERREVERSED":
                        result.State = 0;
                        result.Desc = "订单已撤销";
                        break;
                    case "BANKERROR":
                        result.State = 4;
                        result.Desc = "银行系统异常";
                        break;
                    // State 2 means the charge may still complete once the customer enters a
                    // password, so the sale should not be treated as failed.
                    case "USERPAYING":
                        result.State = 2;
                        result.Desc = "用户支付中，需要输入密码";
                        break;
                    case "AUTH_CODE_ERROR":
                        result.State = 0;
                        result.Desc = "付款码参数错误";
                        break;
                    case "AUTH_CODE_INVALID":
                        result.State = 0;
                        result.Desc = "付款码检验错误";
                        break;
                    case "XML_FORMAT_ERROR":
                        result.State = 0;
                        result.Desc = "XML格式错误";
                        break;
                    case "REQUIRE_POST_METHOD":
                        result.State = 0;
                        result.Desc = "请使用post方法";
                        break;
                    case "SIGNERROR":
                        result.State = 0;
                        result.Desc = "签名错误";
                        break;
                    case "LACK_PARAMS":
                        result.State = 0;
                        result.Desc = "缺少参数";
                        break;
                    case "NOT_UTF8":
                        result.State = 0;
                        result.Desc = "编码格式错误";
                        break;
                    case "BUYER_MISMATCH":
                        result.State = 0;
                        result.Desc = "支付帐号错误";
                        break;
                    case "APPID_NOT_EXIST":
                        result.State = 0;
                        result.Desc = "该交易类型下，请求中的appid参数未配置，请参考'开发必读 > 安全规范'的说明。";
                        break;
                    case "MCHID_NOT_EXIST":
                        result.State = 0;
                        result.Desc = "商户号不存在";
                        break;
                    case "OUT_TRADE_NO_USED":
                        result.State = 0;
                        result.Desc = "反扫单号重复请确认商户系统生成的订单号重复后，换新订单号";
                        break;
                    case "APPID_MCHID_NOT_MATCH":
                        result.State = 0;
                        result.Desc = "appid和mch_id不匹配";
                        break;
                    // An unlisted code is treated as unknown rather than failed; this is the only
                    // case that copies err_code into Code, and it also writes the full reply to
                    // the error log.
                    default:
                        result.State = 4;
                        result.Code = res.GetValue("err_code").ToString();
                        result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("Cancel", "微信支付未知错误码-详细信息:" + res.ToPrintStr());
                        break;
                }
                // The gateway's error description is appended to every mapped Desc, including the
                // default case.
                result.Desc += res.GetValue("err_code_des");
                return result;
            }
            catch (Exception ex)
            {
                // The exception message goes to the error log, and the string the logger returns
                // becomes the description shown to the caller.
                result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("Cancel", "支付异常,原因为:" + ex.Message);
                result.State = -1;
            }
            return result;
        }

        /// <summary>
        /// 取消交易
        /// </summary>
        /// <param name="transaction_id">订单号码</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82CancelResult Cancel(string branchNo, string transaction_id, string out_trade_no, bool isFacePay = false)
        {
            // Filled on every path, including validation and exception exits.
            W82CancelResult result = new W82CancelResult();
            try
            {
                // At least one identifier is needed; if both are empty the request is refused
                // locally with State -1 and no network call.
                if (string.IsNullOrEmpty(transaction_id) && string.IsNullOrEmpty(out_trade_no))
                {
                    result.State = -1;
                    result.Desc = "微信订单号和商家订单号不能同时为空";
                    return result;
                }
                WxPayData data = new WxPayData();
                // transaction_id wins when both are given; out_trade_no is sent only when
                // transaction_id is empty.
                if (!string.IsNullOrEmpty(transaction_id))
                {
                    data.SetValue("transaction_id", transaction_id);//微信订单号
                }
                else
                {
                    data.SetValue("out_trade_no", out_trade_no);     //商家订单号
                }
                // The face-pay flag is passed through unchanged.
                WxPayData res = WxPayApi.Reverse(branchNo, data, 30, isFacePay);
                // Checks run in order: full success gives 1, any err_code gives 0, a return_code
                // of FAIL gives 0, and anything else is unknown (4).
                if (res.GetValue("return_code").ToString() == "SUCCESS" && res.GetValue("result_code").ToString() == "SUCCESS")
                {
                    result.State = 1;
                    result.Desc = "撤销成功";
                }
                else if (res.GetValue("err_code") != null)
                {
                    result.State = 0;
                    // The code and its description are joined with a colon, e.g. err_code X and
                    // err_code_des Y give "X:Y".
                    result.Desc = res.GetValue("err_code") + ":" + res.GetValue("err_code_des");
                }
                else if (res.GetValue("return_code").ToString() == "FAIL")
                {
                    result.State = 0;
                    // A missing err_code_des adds nothing, so Desc is then just return_msg.
                    result.Desc = (res.GetValue("err_code_des") == null ? "" : res.GetValue("err_code_des")) + res.GetValue("return_msg").ToString();
                }
                else
                {
                    result.State = 4;
                    result.Desc = "状态未知:" + (res.GetValue("return_msg") == null ? "" : res.GetValue("return_msg"));
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any exception during the call or reply handling returns State -1, with the
                // description the error logger returns.
                result.State = -1;
                result.Desc = GlobalHelper._Global.WriterErrorLogToDataBase("Cancel", "W82取消交易异常-详细信息:" + ex.Message);
                return result;
            }
        }

    }
}
