/*
 * Builds a precreate request for a scan-to-pay QR code, optionally with Huabei installment terms,
 * and starts a smile-pay initialization, both through the shared static Alipay client.
 * Alipay2SubmitPartialOrder checks the isRun flag and the PayShops map of branch numbers to seller
 * IDs. It assembles biz_content by hand, using JsonString for escaping and JsonArrayItems for
 * checking the item list, and hands it to Prepay. It then maps the response code into a
 * W82PartialOrderResult and renders any QR code as an image. GetAlipaySmileInit forwards caller
 * content with the branch's app auth token, and both methods log exceptions and turn them into
 * failure results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Domain;
using Aop.Api.Response;
using Tiger.Global;
using Tiger.Alipay.Trade;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tiger.Utility;
using Tiger.MiddleWare.Business;
using LitJson;


namespace Tiger.MiddleWare.Service.BLL.Alipay
{
    /**
    * 当面付2.0消费退款、查询、撤销、关闭订单、退货退款
    * 只需调用当面付2.0的消费退款、查询、撤销、关闭订单，无需调用其他接口。
    */

    partial class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// Shared by both methods; GetAlipaySmileInit calls Execute on it directly, so it must be
        /// set before that method is used.
        /// </summary>
        private static IAopClient client;

        private static bool isRun =false;
        /// <summary>
        /// Returned as Desc through a string cast, so it must hold a string or null.
        /// </summary>
        private static object isRunErrMessage= null;
        /// <summary>
        /// Maps a branch number to the seller ID sent as seller_id; key 100000 is treated as the
        /// main store when payment goes to the main branch.
        /// </summary>
        private static Dictionary<string, string> PayShops = null;

        /// <summary>
        /// Converts any value to text and then to a quoted, escaped JSON literal; a null value
        /// becomes an empty string, so the field is sent as "" rather than null.
        /// </summary>
        private static string JsonString(object value)
        {
            return JsonConvert.ToString(Convert.ToString(value));
        }

        /// <summary>
        /// Checks that the item text is a comma-separated list of JSON values by parsing it inside
        /// brackets, then returns the text unchanged for the caller to wrap in its own brackets;
        /// blank or null input gives an empty item array.
        /// </summary>
        private static string JsonArrayItems(object itemString)
        {
            var text = Convert.ToString(itemString);
            if (String.IsNullOrWhiteSpace(text))
                return text;
            using (var reader = new JsonTextReader(new StringReader("[" + text + "]")))
            {
                // Keeps date-like strings as plain text during the check; the parsed array is
                // discarded.
                reader.DateParseHandling = DateParseHandling.None;
                JArray.Load(reader);
                // JArray.Load stops at the bracket matching the wrapper's opening one, so any
                // token left after it means the text closed the wrapper itself, and the input is
                // rejected.
                if (reader.Read())
                    throw new JsonReaderException("商品集合格式不正确");
            }
            return text;
        }

        /// <summary>
        /// 花呗支付生成二维码
        /// </summary>
        /// <param name="sheetNo">支付单号码</param>
        /// <param name="subject">交易主题,对一笔交易的具体描述信息。如果是多种商品，请将商品描述字符串累加传给body。</param>
        /// <param name="amount">支付金额</param>
        /// <param name="cashierNo">收银员号码</param>
        /// <param name="branchNo">门店号码</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="itemString">商品集合</param>
        /// <returns></returns>
        public static W82PartialOrderResult Alipay2SubmitPartialOrder(object sheetNo, object subject, decimal amount, object cashierNo, object branchNo, object terminalID,object itemString)
        {

            string alipayBranchNo;

            try
            {


                W82PartialOrderResult result = null;

                // An empty or null subject defaults to a service-fee label; otherwise every
                // occurrence of the goods-fee prefix is removed.
                if (String.IsNullOrEmpty((string)subject))
                    subject = "服务费";
                else
                    subject = Convert.ToString(subject).Replace("商品费用：", "");

                // While the client is not built (isRun false), every request is refused with the
                // stored message, and nothing is sent to the provider.
                if (!isRun)
                    return new W82PartialOrderResult() {
                        State = 0,
                        Desc = (string)isRunErrMessage
                    };

                // With no seller accounts configured at all, the request is refused before any
                // branch is chosen.
                if (PayShops.Count == 0)
                {
                    return new W82PartialOrderResult() { State = 0, Desc = "还没配置支付宝收款账号信息，请联系示例科技客服人员！" };
                }

                // When payment goes to the main store, branch 100000 is used if configured,
                // otherwise the first entry the map enumerates; branchNo is overwritten so
                // store_id matches the chosen seller.
                if (Config._UserMainBranch) //收款为主店
                {
                    if (PayShops.ContainsKey("100000"))
                    {
                        branchNo = "100000";
                        alipayBranchNo = PayShops["100000"];
                    }
                    else
                    {
                        var entTemp = PayShops.First();

                        branchNo = entTemp.Key;
                        alipayBranchNo = entTemp.Value;
                    }
                }
                else if (PayShops.ContainsKey((string)branchNo))
                {
                    alipayBranchNo = PayShops[(string)branchNo];
                }
                else
                {
                    return new W82PartialOrderResult() { State = 0, Desc = branchNo + "门店还没配置支付宝支付相应盛付通收款账号信息，请联系示例科技客服人员！" };
                }

                // cashierNo carries the out_trade_no and, after an optional '^', a member ID; e.g.
                // "T001^M9" gives T001 and M9, while "T001" gives an empty member ID.
                var outTradeNo = cashierNo.ToString().Split('^')[0];
                var memberID = cashierNo.ToString().Contains("^") ? cashierNo.ToString().Split('^')[1] : "";
                // Single quotes are doubled because the member ID is placed inside a quoted
                // literal in the member lookups below.
                var memberIDSql = memberID.Replace("'", "''");

                //设置最晚付款时间，超过时间未支付，系统自动关闭  订单超时会跳转到
                var expireDate = "";
                var expireTime = "6h";
                // Installment modes shorten the payment window from 6h to 1h and also send an
                // absolute expire_date one hour after the current time; in other modes expire_date
                // is sent as an empty string.
                if (Config._AlipayType == "PartialOrder" || Config._AlipayType == "FinalOrder")
                {

                    var dt = GlobalHelper._Global.DateTime();
                    dt = dt.AddHours(1); //加1个小时
                    expireDate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    expireTime = "1h";

                }


                // Each fragment ends with a comma that the trim below removes if it is last;
                // total_amount is written as the decimal's own text inside quotes, e.g. 12.50
                // gives "12.50".
                StringBuilder bizContent = new StringBuilder();
                bizContent.Append("{" );
                bizContent.Append("\"out_trade_no\":" + JsonString(outTradeNo) + ",\"mall_inner_order_id\":" + JsonString(sheetNo) + ",");
                bizContent.Append("\"body\":" + JsonString("技师：" + memberID) + ",");
                bizContent.Append("\"subject\":" + JsonString(subject) + ",\"business_params\":{\"mc_create_trade_ip\":\"127.0.0.1\"}, \"store_id\":" + JsonString(branchNo) + ",");
                bizContent.Append("\"timeout_express\":\"" + expireTime + "\",\"expire_date\":\"" + expireDate + "\",");
                bizContent.Append("\"item\":[" + JsonArrayItems(itemString) + "],");
                bizContent.Append(" \"total_amount\":\"" + amount + "\" ");

                // If no installment block follows, the content ends with this field's trailing
                // comma.
                bizContent.Append(",\"seller_id\":" + JsonString(alipayBranchNo) + ",");
                #region 设置花期付
                if (Config._AlipayType == "PartialOrder" || Config._AlipayType == "FinalOrder")
                {
                    bizContent.Append("\"ext_user_info\": {");
                    bizContent.Append("\"cert_type\": \"IDENTITY_CARD\",");
                    // cert_no and mobile come from the member row whose DispID equals the member
                    // ID; name is sent as the member ID itself.
                    bizContent.Append("\"cert_no\": " + JsonString(GlobalHelper._Global.SelectValue("member", "IDCard", "DispID='" + memberIDSql + "'")) + ",");
                    bizContent.Append("\"name\": " + JsonString(memberID) + ",");
                    bizContent.Append("\"mobile\": " + JsonString(GlobalHelper._Global.SelectValue("member", "Mobile", "DispID='" + memberIDSql + "'")));
                    bizContent.Append("},");
                    // With the six-period interest-free option, 6 periods at seller percent 0 are
                    // sent for any amount, and enable_pay_channels is left out.
                    if (Config.hb_fq_six) //是否支持6期0利率
                    {
                        bizContent.Append("\"industry_params\": {");
                        bizContent.Append("\"hb_fq_num\": \"6\",");
                        bizContent.Append("\"hb_fq_seller_percent\": \"0\"}");
                    }
                    else
                    {
                        // Otherwise the period count is picked by amount tier: 12 periods from
                        // 300, 7 from 200, 6 from 100, and 3 from 50 with balance and fund
                        // channels also allowed. For example, 250 picks 7 periods at
                        // hb_fq_seven_ratio. Below 50, no installment fields are added.
                        decimal hb_fq_ratio = 0;
                        if (amount >= 300)
                        {
                            bizContent.Append("\"enable_pay_channels\": \"pcredit\",");
                            bizContent.Append("\"industry_params\": {");
                            hb_fq_ratio = Config.hb_fq_twelve_ratio;
                            bizContent.Append("\"hb_fq_num\": \"12\",");
                            bizContent.Append("\"hb_fq_seller_percent\": \"" + hb_fq_ratio + "\"");
                            bizContent.Append("}");
                        }
                        else if (amount >= 200)
                        {
                            bizContent.Append("\"enable_pay_channels\": \"pcredit\",");
                            bizContent.Append("\"industry_params\": {");
                            hb_fq_ratio = Config.hb_fq_seven_ratio;
                            bizContent.Append("\"hb_fq_num\": \"7\",");
                            bizContent.Append("\"hb_fq_seller_percent\": \"" + hb_fq_ratio + "\"");
                            bizContent.Append("}");
                        }
                        else if (amount >= 100)
                        {
                            bizContent.Append("\"enable_pay_channels\": \"pcredit\",");
                            bizContent.Append("\"industry_params\": {");
                            hb_fq_ratio = Config.hb_fq_six_ratio;
                            bizContent.Append("\"hb_fq_num\": \"6\",");
                            bizContent.Append("\"hb_fq_seller_percent\": \"" + hb_fq_ratio + "\"");
                            bizContent.Append("}");
                        }
                        else if (amount >= 50)
                        {
                            bizContent.Append("\"enable_pay_channels\": \"balance,pcredit,moneyFund\",");
                            bizContent.Append("\"industry_params\": {");
                            hb_fq_ratio = Config.hb_fq_three_ratio;
                            bizContent.Append("\"hb_fq_num\": \"3\",");
                            bizContent.Append("\"hb_fq_seller_percent\": \"" + hb_fq_ratio + "\"");
                            bizContent.Append("}");
                        }

                    }
                }
                #endregion

                // Removes the trailing comma left when no installment block follows, or when only
                // ext_user_info was written; industry_params blocks end with a brace instead.
                if (bizContent[bizContent.Length - 1] == ',')
                    bizContent.Length--;
                bizContent.Append("}");

                //进行下单任务
                AlipayTradePrecreateResponse response = Prepay(bizContent.ToString(), branchNo);

                result = new W82PartialOrderResult();


                // The full response is logged per sheet before it is interpreted, a null response
                // included.
                GlobalHelper._Global.WriteLog("支付宝下单日志：" + sheetNo + "_log", JsonConvert.SerializeObject(response));


                // Only code 10000 sets State to 1. A null response sets State to 0 with no
                // description. Code 10003 copies the trade number and QR code but does not set
                // State.
                if (null == response)
                {
                    result.State = 0;
                }
                else if (String.Equals(response.Code, "10000"))
                {
                    result.ExpireDate = expireDate;

                    result.State = 1;

                    result.Code = response.Code;
                    result.Desc = response.Msg;
                    result.TradeNO = response.TradeNo;
                    result.Qrcode = response.QrCode;
                }
                else if (String.Equals(response.Code, "10003"))
                {
                    result.Code = response.Code;
                    result.Desc = response.Msg;
                    result.TradeNO = response.TradeNo;
                    result.Qrcode = response.QrCode;

                }
                else if (String.Equals(response.Code, "40004"))
                {
                    result.Code = response.Code;
                    result.Desc = response.Msg;
                }
                else
                {
                    result.Code = response.Code;
                    result.Desc = response.Msg;
                }


                // A QR image is rendered whenever a QR code came back, 10003 included; if
                // rendering fails, State becomes 0 and Desc carries the renderer's message.
                if (!String.IsNullOrEmpty(result.Qrcode))
                {
                    string message = "";
                    if (!BarCodeHelper.Create2BarCode(result.Qrcode, ref message, ref result.PictureStream)) //生成二维码失败
                    {
                        result.Desc = message;
                        result.State = 0;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                W82PartialOrderResult result = new W82PartialOrderResult()
                {
                    Desc = "支付服务异常,订单号：" + sheetNo + ".已向运维人员发送短信提示，请耐心等待！",
                    State = 0
                };

                // Connection failures take the description returned by WriteErrorMessage; other
                // exceptions are logged but keep the generic description set above.
                if (e.ToString().Contains("Unable to connect to the remote server"))
                {
                    result.Desc = GlobalHelper._Global.WriteErrorMessage("远程服务器连接失败，请联系示例科技客服人员处理", "订单号：" + sheetNo + "，支付宝报错如下：" + e.ToString() + ",运维人员不可见");
                }
                else
                {
                    GlobalHelper._Global.WriteErrorMessage("远程服务器连接失败，请联系示例科技客服人员处理", "订单号：" + sheetNo + "，支付宝报错如下：" + e.ToString());
                }


                return result;
            }
        }


        /// <summary>
        /// 获取支付真人像初始化信息
        /// </summary>
        /// <param name="branch_no"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static object GetAlipaySmileInit(object branch_no,object content)
        {
            try
            {
                ZolozAuthenticationCustomerSmilepayInitializeRequest request = new ZolozAuthenticationCustomerSmilepayInitializeRequest();
                // The caller's content becomes biz_content unchanged, so it must already be the
                // JSON the initialize API expects.
                request.BizContent = Convert.ToString(content); ;

                // The request runs under the branch's app auth token from GetAppAuthToken, with no
                // access token.
                ZolozAuthenticationCustomerSmilepayInitializeResponse response = client.Execute(request, null, GetAppAuthToken(branch_no));

                // Success returns the whole response serialized as detail; any other code returns
                // code and message joined, e.g. 40004 with "Business Failed" gives "40004Business
                // Failed".
                if ("10000".Equals(response.Code))
                {
                    return new { result = true, msg = "获取支付真人像初始化信息操作成功", detail = JsonConvert.SerializeObject(response) };
                }
                else
                {
                    return new { result = false, msg = response.Code + response.Msg };
                }
            }
            catch (Exception e)
            {
                // Any exception from the token lookup or the call is logged and reported with a
                // fixed failure message.
                GlobalHelper._Global.WriteErrorMessage("支付宝获取支付真人像初始化信息异常", "系统异常" + e.ToString());

                return new { result = false, msg = "系统异常：获取支付真人像初始化信息操作失败" };
            }

        }
    }

}
