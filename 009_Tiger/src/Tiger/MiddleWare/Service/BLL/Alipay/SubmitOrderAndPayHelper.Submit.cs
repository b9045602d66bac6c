/*
 * Sends a single Alipay barcode or face payment through Trade.W82Main2 and turns its reply into a
 * W82OrderResult with a numeric State. Input is cleaned first, then a payee shop is chosen from
 * PayShops by branch. Next a semicolon-separated text of bracketed fields is built, logged and
 * handed over as the request itself. The method returns early when isRun is false, a shop is
 * missing or no response arrives; exceptions are caught and reported as State 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Aop.Api.Response;
using Trade = Tiger.Alipay.Trade;

namespace Tiger.MiddleWare.Service.BLL.Alipay {
    internal partial class SubmitOrderAndPayHelper {

        /// <summary>
        /// 支付宝条码付款，收银员扫描顾客的支付宝付款码（或刷脸）完成付款
        /// </summary>
        /// <param name="sheetNo">单据号</param>
        /// <param name="subject">订单标题</param>
        /// <param name="amount">订单金额</param>
        /// <param name="userBarcode">条码支付的授权码，支付宝刷卡付款需要用到</param>
        /// <param name="cashierNo">收银员编号，可带 ^分期数</param>
        /// <param name="branchNo">门店编号</param>
        /// <param name="terminalID">POS机编号</param>
        /// <param name="itemString">商品明细</param>
        /// <param name="isfacePay">是否刷脸付款</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Trade.W82OrderResult Alipay2SubmitOrderAndPay(object sheetNo, object subject, decimal amount, object userBarcode, object cashierNo, object branchNo, object terminalID, object itemString, bool isfacePay = false) {

            // Filled step by step and returned at the end unless an early return or the catch
            // block replaces it.
            Trade.W82OrderResult result = new Trade.W82OrderResult();
            try {
                // A null or empty subject becomes "商户消费", and slashes are then removed, so "A/B"
                // is sent as "AB". A non-string argument makes the cast throw, which ends in the
                // catch block.
                if (string.IsNullOrEmpty((string)subject)) subject = "商户消费";
                subject = ((string)subject).Replace(@"/", "");
                #region 异常拦截控制
                // The isRun check follows the subject cleanup, so a stopped service returns State
                // -1 with isRunErrMessage as Desc.
                if (!isRun) {
                    result.State = -1;
                    result.Desc = (string)isRunErrMessage;
                    return result;
                }
                #endregion
                #region 商品明细
                if (!string.IsNullOrEmpty((string)itemString)) {
                    // Removes quotes, brackets, operators, line breaks and tabs, and turns
                    // backslashes into slashes, so "a=1\r\nb" becomes "a1b". Without this, these
                    // characters would reach the bracketed request text that is built later.
                    itemString = ((string)itemString)
                        .Replace("'", "")
                        .Replace("\"", "")
                        .Replace("<", "")
                        .Replace(">", "")
                        .Replace("&", "")
                        .Replace("#", "")
                        .Replace("%", "")
                        .Replace("+", "")
                        .Replace("=", "")
                        .Replace("?", "")
                        .Replace("{", "")
                        .Replace("}", "")
                        .Replace("[", "")
                        .Replace("]", "")
                        .Replace("|", "")
                        .Replace("\r\n", "")
                        .Replace("\r", "")
                        .Replace("\n", "")
                        .Replace("\t", "")
                        .Replace("\\", "/");
                }
                #endregion

                // Stays empty unless Config._AlipayType is "2"; its logged value is then blank.
                string payShop = "";
                #region 收款商户
                if (Config._AlipayType == "2") {
                    // This check also keeps First() below from throwing on an empty dictionary.
                    if (PayShops.Count == 0) {
                        return new Trade.W82OrderResult() {
                            State = 0,
                            Desc = "未配置支付宝收款商户"
                        };
                    }
                    // With _UserMainBranch set, the caller's branchNo is overwritten, and that
                    // replaced value is what the request is sent under.
                    if (Config._UserMainBranch) {
                        if (PayShops.ContainsKey("0000")) {
                            payShop = PayShops["0000"];
                            branchNo = "0000";
                        } else {
                            // When no "0000" entry exists, the shop is whichever entry the
                            // dictionary yields first.
                            KeyValuePair<string, string> shop = PayShops.First();

                            branchNo = shop.Key;
                            payShop = PayShops[(string)branchNo];
                        }
                    } else if (PayShops.ContainsKey((string)branchNo)) {
                        payShop = PayShops[(string)branchNo];
                    } else {
                        // An unknown branch returns State 0 with that branch named in Desc.
                        result.State = 0;
                        result.Desc = $"门店[{branchNo}]未配置支付宝收款商户";
                        return result;
                    }
                }
                #endregion

                // The text built here is written to the message log and also passed as the
                // request, so changing a segment's label or brackets changes what is submitted.
                StringBuilder log = new StringBuilder();
                AlipayTradePayResponse response;
                #region 交易参数
                log.Append($"商户订单号:{sheetNo};");
                if (Config.IsServiceProvider) log.Append("服务商模式;");

                string scene = "条码支付";
                if (isfacePay) {
                    scene = "刷脸支付";
                    log.Append("刷脸付款;");
                }
                log.Append($"付款方式[{scene}];");
                log.Append($"支付宝付款码[{userBarcode}];");
                log.Append($"订单金额[{amount},{amount}];");
                log.Append($"交易标题[{subject}];");

                // A cashierNo of "007^6" splits into cashier "007" and period "6"; without "^" the
                // period stays empty, which means no instalments.
                string period = "";
                if (((string)cashierNo).Contains("^")) {
                    string[] codes = ((string)cashierNo).Split('^');
                    period = codes[1];
                    cashierNo = codes[0];
                }

                log.Append($"收银员[{cashierNo}],门店[{branchNo}],终端[{terminalID}],收款商户[{payShop}];");
                // Goods detail is included only when it is non-empty and Config.IgnoreGoodsDetail
                // is off.
                if (!string.IsNullOrEmpty((string)itemString) && !Config.IgnoreGoodsDetail) {
                    log.Append($"商品明细[{itemString}];");
                }

                if (string.IsNullOrEmpty(period)) {
                    log.Append("不分期;");
                } else {
                    // Only periods "3", "6" and "12" pick a configured ratio; any other period is
                    // logged with ratio 0.
                    decimal sellerPercent = 0;
                    if (period == "3") sellerPercent = Config.hb_fq_three_ratio;
                    if (period == "6") sellerPercent = Config.hb_fq_six_ratio;
                    if (period == "12") sellerPercent = Config.hb_fq_twelve_ratio;
                    log.Append("花呗分期;");
                    log.Append($"分期数[{period}],手续费比例[{sellerPercent}];");
                }

                // Local time plus 15 minutes, so a call at 10:00:00 gives an expiry of 10:15:00.
                string timeExpire = DateTime.Now.AddMinutes(15d).ToString("yyyy-MM-dd HH:mm:ss");
                log.Append($"交易超时时间[{timeExpire}];");
                #endregion
                #region 支付宝交易
                GlobalHelper._Global.AddMessage($"支付宝付款{sheetNo}[Request]", log.ToString());
                // A null reply passes this cast and is handled below. Any other type throws
                // InvalidCastException, which falls into the catch block.
                response = (AlipayTradePayResponse)(Trade.W82Main2.SubmitOrderAndPay(log.ToString(), (string)branchNo));
                GlobalHelper._Global.AddMessage($"支付宝付款{sheetNo}[Response.Body]", Utility.JsonHelper.AllToJson(response));
                #endregion

                // No reply maps to State -1 and Code "-1".
                if (response == null) {
                    Trade.W82OrderResult r = new Trade.W82OrderResult();
                    r.Code = "-1";
                    r.State = -1;
                    r.Desc = "调用支付宝付款接口没有返回结果";
                    return r;
                }

                // An empty Code counts as failure State 0, with SubCode as Code and the raw Body
                // as Desc. A Body containing "isv." is also logged with the request text.
                if (string.IsNullOrWhiteSpace(response.Code)) {
                    if (!string.IsNullOrEmpty(response.Body) && response.Body.Contains("isv.")) {
                        GlobalHelper._Global.Ex("isv=>", log.ToString() + response.Body);
                    }
                    result.State = 0;
                    result.Code = response.SubCode;
                    result.Desc = response.Body;
                    result.TradeNO = response.TradeNo;
                    result.BuyerLogonID = $"{response.BuyerUserId}|{(string.IsNullOrEmpty(response.BuyerUserId) ? "-" : response.BuyerUserId)}";
                    // The combined buyer identifier is cut to its first 40 characters.
                    if (result.BuyerLogonID.Length > 40) {
                        result.BuyerLogonID = result.BuyerLogonID.Substring(0, 40);
                    }
                } else {
                    // Code and Msg are copied as they arrive, whatever the State turns out to be.
                    result.Code = response.Code;
                    result.Desc = response.Msg;
                    result.TradeNO = response.TradeNo;
                    result.BuyerLogonID = $"{response.BuyerLogonId}|{(string.IsNullOrEmpty(response.BuyerUserId) ? "-" : response.BuyerUserId)}";
                    if (result.BuyerLogonID.Length > 40) {
                        result.BuyerLogonID = result.BuyerLogonID.Substring(0, 40);
                    }

                    // 10000 maps to 1 (paid), 10003 maps to 2 (waiting for the buyer's password),
                    // and every other code maps to 4.
                    if (response.Code == "10000") { //支付成功
                        result.State = 1;
                    } else if (response.Code == "10003") { //等待用户输入密码
                        result.State = 2;
                    } else {    //失败
                        result.State = 4;
                    }

                    // Fund bill details are serialized into ExtendParams only for states 1 and 2,
                    // and only when the list is non-empty.
                    if (result.State != 4 && response.FundBillList != null && response.FundBillList.Count > 0) {
                        result.ExtendParams = Utility.JsonHelper.AllToJson(response.FundBillList);
                    }
                }
            } catch (Exception ex) {
                // Any fields already set on the earlier result are discarded here, and State
                // becomes 0.
                Trade.W82OrderResult r = new Trade.W82OrderResult();
                r.Desc = $"支付异常：{ex.Message}";
                r.State = 0;
                result = r;
                // For a thread abort, Desc takes the text returned by Ex, which warns that the
                // charge may still be going through and should be checked by query.
                if (ex.ToString().Contains("System.Threading.ThreadAbortException")) {
                    result.Desc = GlobalHelper._Global.Ex("支付宝付款接口", $"支付宝付款异常：{ex}正在连接支付宝进行扣款，请稍后查询是否已成功付款。");
                } else {
                    GlobalHelper._Global.Ex("支付宝付款接口", $"支付宝付款异常：{ex}");
                }
            }
            return result;
        }
    }
}
