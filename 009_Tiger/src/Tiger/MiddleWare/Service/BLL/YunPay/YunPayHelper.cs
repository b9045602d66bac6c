/*
 * Talks to a payment gateway whose settings come from Config._YunPaySettingInfo. Every public
 * method except ReverseOrder fills a string dictionary with fixed transaction fields and caller
 * values, then passes it through AcpService.Sign, AcpService.Post and AcpService.Validate. It maps
 * the reply's respCode to a numeric State and a Desc text on a W82 result object. A thread started
 * by the static constructor sets the shared AllowPayState flag and AllowPayStateMsg text, and both
 * order-submitting methods refuse to send while the flag is false. A payment's payTime comes back
 * in Code and the gateway's queryId in TradeNO; with the order number, these are what QueryOrder,
 * CancelOrder and RefundOrder need to refer back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using Tiger.MiddleWare.Models;
using Tiger.NewHandler.Tools;

using Tiger.Global;
using Tiger.MiddleWare.Business;
using Tiger.NewHandler;
using Tiger.MiddleWare.Models.OpenToolInfo;

using Tiger.Alipay.Trade;
using System.Threading;

/*
 * 银联支付工具类
 */

namespace Tiger.MiddleWare.Service.BLL.YunPay
{
    /// <summary>
    /// All members are static, so the pause flag and its message are shared by every caller in the
    /// process, and the static constructor runs the check once, the first time the class is used.
    /// </summary>
    public class YunPayHelper
    {
        private static YunPaySettingInfo _YunPaySettingInfo = null;
        //接入其他服务商的门店是否允许交易
        private static bool AllowPayState;
        /// <summary>
        /// Stays null until the checking thread writes it, so a refusal made before then returns a
        /// null Desc.
        /// </summary>
        private static string AllowPayStateMsg;

        static YunPayHelper()
        {
            //开始查询暂停交易状态
            Thread thread = new Thread(GetOtherISVShopState);
            // The check runs on its own thread, so the type initializer returns at once and does
            // not wait for the remote call; callers may see the flag change at any time after
            // this.
            thread.Start(); 
        }

        /// <summary>
        /// 查询暂停交易状态线程
        /// </summary>
        private static void GetOtherISVShopState()
        {
            // Sends the configured merchant number to the list check and reads back a
            // ';'-separated list of entries. The merchant is allowed to trade only when its entry,
            // apart from the merchant number, contains the character '1'.
            try
            {
                //调接口查询门店名单
                TigerData.ClientModels.ResultInfo result = Tiger.NewHandler.Tools.TigerDataHelper.CheckAlipayOtherISVShopPay(Tiger.Global.JsonTools.JavaObjectToJson(new List<string> { Config._YunPaySettingInfo.MerId }), 1);

                // A failed call to the list service counts as "not allowed", the same as the
                // merchant being absent from the list.
                if (result.State)
                {
                    // This substring test on the whole reply only decides whether to split it at
                    // all; the per-entry test below is what sets the flag.
                    if (result.Result.Contains(Config._YunPaySettingInfo.MerId))
                    {
                        //获取名单中的所有门店
                        string[] stores = result.Result.Split(';');
                        // Every entry containing the merchant number is checked, so if several
                        // match, the last one decides the flag.
                        foreach (string item in stores)
                        {
                            //判断是否是该门店
                            if (item.Contains(Config._YunPaySettingInfo.MerId))
                            {
                                // Every occurrence of the merchant number is removed before
                                // looking for '1'. With MerId "ABC", the entry "ABC,1" leaves ",1"
                                // and allows trading, while "ABC,0" leaves ",0" and pauses it.
                                AllowPayState = item.Replace(Config._YunPaySettingInfo.MerId, "").Contains("1");
                                if (!AllowPayState)
                                {
                                    AllowPayStateMsg = "与商家对接中，暂停交易";
                                }
                            }
                        }
                    }
                    else
                    {
                        AllowPayState = false;
                    }
                }
                else
                {
                    AllowPayState = false;
                }
                // This runs after every branch, so whatever was set above, the message ends up as
                // this merchant-specific text; callers only show it when AllowPayState is false.
                AllowPayStateMsg = "与商家对接中，暂停交易：" + Config._YunPaySettingInfo.MerId + "对接中！";
            }
            catch(Exception er)
            {
                // Any exception, including a null Result or missing settings, is logged and
                // treated as paused.
                GlobalHelper._Global.WriterErrorLogToDataBase("查询是否暂停交易异常", "异常信息：" + er.ToString());
                //如果遇到异常，默认暂停当前店铺
                AllowPayState = false;
                AllowPayStateMsg = "与商家对接中，暂停交易：" + Config._YunPaySettingInfo.MerId + "对接中！";
                // The retry sleeps on the checking thread, not on a caller, and then calls the
                // check again. This repeats each minute until one attempt completes without an
                // exception.
                Thread.Sleep(60 * 1000);
                GetOtherISVShopState();
            }
        }

        #region 聚合支付

        /// <summary>
        /// 聚合支付预订单
        /// </summary>
        /// <param name="sheetNo">订单编号</param>
        /// <param name="subject">订单标题</param>
        /// <param name="amount">订单金额</param>
        /// <param name="branchNo">门店编号</param>
        /// <param name="terminalID">终端号</param>
        /// <param name="payTime">下单时间</param>
        /// <returns></returns>
        public static W82PartialOrderResult SubmitPartialOrder(string sheetNo, string subject, decimal amount, string branchNo, string terminalID, string payTime)
        {
            // Returns State -1 when trading is paused or an exception occurs, 0 when the reply is
            // empty, unsigned or rejected, and 1 when accepted. subject, branchNo and terminalID
            // are not placed in the message.
            W82PartialOrderResult ret = new W82PartialOrderResult();
            Dictionary<string, string> backResult;
            string code;
            if (String.IsNullOrEmpty(payTime))
            {
                // The fallback time uses the same 14-digit yyyyMMddHHmmss format as the gateway's
                // txnTime field, and it is later returned in Code so a query can match it.
                payTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            try
            {
                //暂停交易时直接返回
                if (AllowPayState == false)
                {
                    // Unlike SubmitOrderAndPay, there is no wait here: a pause that the checking
                    // thread has not yet lifted fails the call at once.
                    ret.State = -1;
                    ret.Desc = AllowPayStateMsg;
                    return ret;
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("version", Config._YunPaySettingInfo.Version);	     //版本号
                parameters.Add("encoding", Config._YunPaySettingInfo.Encoding);	    //编码方式
                parameters.Add("signMethod", Config._YunPaySettingInfo.SignMethod);	    //签名方法
                parameters.Add("txnType", "01");		                      //交易类型 
                parameters.Add("txnSubType", "07");	                          //交易子类
                parameters.Add("bizType", "000201");		                      //业务类型 
                parameters.Add("channelType", "08");		                     //渠道类型 

                parameters.Add("orderId", sheetNo); //商户订单号，8-40位数字字母
                parameters.Add("txnTime", payTime);	//订单发送时间，取系统时间
                parameters.Add("accessType", "0");	
                parameters.Add("currencyCode", "156");		//交易币种，境内商户勿改
                // The decimal amount is sent in whole hundredths: 12.34 becomes "1234".
                // Convert.ToInt32 rounds halves to even, so 0.125 becomes "12", and an amount too
                // large for an int throws and ends in the catch below.
                parameters.Add("txnAmt", Convert.ToInt32(amount * 100).ToString());
                parameters.Add("merId", Config._YunPaySettingInfo.MerId);	      // 商户号
                parameters.Add("backUrl", "");

                // Sign is handed the dictionary only after the last field is added, and Post then
                // sends that same dictionary.
                AcpService.Sign(parameters, Encoding.UTF8);	// 报文签名

                string url = Config._YunPaySettingInfo.BackTransUrl;

                // 发送报文并接受同步应答

                backResult = AcpService.Post(parameters, url, Encoding.UTF8);

                // An empty reply dictionary is checked before validation so that the respCode
                // lookup below is never reached for it.
                if (backResult.Count == 0)
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文为空";
                    return ret;
                }

                // 应答报文验签
                if (AcpService.Validate(backResult, System.Text.Encoding.UTF8).State)
                {
                    // The Dictionary indexer throws if respCode or respMsg is missing, and that
                    // exception is reported through the catch as State -1.
                    code = backResult["respCode"];

                    if (code.Equals("00"))
                    {
                        ret.State = 1;
                        ret.Desc = "银联支付受理成功";
                        // TradeNO falls back to an empty string when no queryId is returned;
                        // CancelOrder and RefundOrder leave origQryId out of their message when
                        // given that empty value.
                        ret.TradeNO = backResult.ContainsKey("queryId") ? backResult["queryId"] : "";
                        // Code carries the txnTime actually sent, which QueryOrder needs as its
                        // payTime argument.
                        ret.Code = payTime;
                        return ret;
                    }
                    else
                    {
                        ret.State = 0;
                        ret.Desc = "银联支付失败：" + backResult["respMsg"];
                        return ret;
                    }
                }
                else
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文验签失败";
                    return ret;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                // Desc receives the full exception text, not a short message, and Code still
                // returns payTime so the order can be queried.
                ret.Desc = ex.ToString();
                ret.Code = payTime;
                return ret;
            }
        }

        #endregion

        #region 直接支付
        /// <summary>
        /// 支付接口
        /// </summary>
        /// <param name="sheetNo">支付流水号,单据编号</param>
        /// <param name="subject">支付主题,订单标题</param>
        /// <param name="amount">支付金额,当前支付的金额</param>
        /// <param name="userBarcode">买家/会员付款码</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="terminalID">终端号</param>
        /// <param name="payTime">下单时间</param>
        /// <returns></returns>
        public static W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, string userBarcode, string branchNo, string terminalID, string payTime)
        {
            // States here are -1 for an expired feature, pause or exception, 0 for failure, 2 for
            // accepted and 4 for still processing. These numbers differ from QueryOrder, where 1
            // means paid.
            W82OrderResult ret = new W82OrderResult();
            Dictionary<string, string> backResult;
            string code;
            //检查功能使用期限
            if (GlobalHandler.Func_date.ContainsKey("YunPay") || GlobalHandler.Func_date.ContainsKey("YunPayDate"))
            {
                string expireDate = GlobalHandler.Func_date.Where(m => m.Key == "YunPay" || m.Key == "YunPayDate").First().Value;
                // Once the current time is past the stored date, every payment is refused with a
                // message asking for cash.
                if (DateTime.Now > DateTime.Parse(expireDate))
                {
                    ret.State = -1;
                    ret.Desc = "现暂时无法支付,请选择现金收银!";
                    return ret;
                }
            }
            if (String.IsNullOrEmpty(payTime))
            {
                payTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            try
            {
                //存在暂停交易情况时，等待后再次检查
                bool isWaited = false;
                // The loop body runs at most once because isWaited becomes true on the first pass;
                // this gives the checking thread one 3-second chance to lift a pause, for example
                // just after start-up.
                while (AllowPayState == false && isWaited == false)
                {
                    Thread.Sleep(3000);
                    isWaited = true;
                }
                // Re-reading the flag after the wait decides the outcome; it still holds false if
                // the check failed or the merchant is paused.
                if (AllowPayState == false)
                {
                    ret.State = -1;
                    ret.Desc = AllowPayStateMsg;
                    return ret;
                }

                //生成报文加签名
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("version", Config._YunPaySettingInfo.Version);	     //版本号
                parameters.Add("encoding", Config._YunPaySettingInfo.Encoding);	    //编码方式
                parameters.Add("signMethod", Config._YunPaySettingInfo.SignMethod);	    //签名方法
                parameters.Add("txnType", "01");		                      //交易类型 
                parameters.Add("txnSubType", "02");	                      //交易子类
                parameters.Add("bizType", "000201");		            
                parameters.Add("channelType", "07");		            

                parameters.Add("orderId", sheetNo); //商户订单号，8-40位数字字母
                parameters.Add("txnTime", payTime);	//订单发送时间，取系统时间
                parameters.Add("accessType", Config._YunPaySettingInfo.AccessType);		
                parameters.Add("subMer", "01");
                parameters.Add("currencyCode", "156");		//交易币种，境内商户勿改
                parameters.Add("txnAmt", Convert.ToInt32(amount * 100).ToString());
                parameters.Add("merId", Config._YunPaySettingInfo.MerId);	            // 商户号
                parameters.Add("backUrl", "");
                // userBarcode is the code presented by the buyer and is sent unchanged.
                parameters.Add("qrNo", userBarcode); //付款码
                // terminalID may carry a location after '^'. For branchNo "12" and terminalID
                // "05^X", termId is "1205" padded to "00001205" and riskRateInfo carries
                // location=X. Without '^', "12" plus "3" gives "00000123". PadLeft never shortens,
                // so an ID longer than 8 characters is sent as is.
                if (terminalID.Contains("^"))
                {
                    parameters.Add("termId", (branchNo + terminalID.Split('^')[0]).PadLeft(8, '0'));	//终端号
                }
                else
                {
                    parameters.Add("termId", (branchNo + terminalID).PadLeft(8, '0'));	//终端号
                }
                if (terminalID.Contains("^"))
                {
                    // Only the text between the first and second '^' is used as the location;
                    // anything after a second '^' is dropped.
                    parameters.Add("riskRateInfo", "{location=" + terminalID.Split('^')[1] + "|bizType=000201}");
                }

                AcpService.Sign(parameters, Encoding.UTF8);	// 报文签名

                string url = Config._YunPaySettingInfo.BackTransUrl;

                // 发送报文并接受同步应答
                backResult = AcpService.Post(parameters, url, Encoding.UTF8);
                if (backResult.Count == 0)
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文为空";
                    return ret;
                }
                // 应答报文验签
                if (AcpService.Validate(backResult, System.Text.Encoding.UTF8).State)
                {
                    code = backResult["respCode"];

                    if (code.Equals("00"))
                    {
                        // Success here is State 2, not 1 as in SubmitPartialOrder, so callers must
                        // read State by method.
                        ret.State = 2;
                        ret.Desc = "银联支付受理成功";
                        ret.TradeNO = backResult.ContainsKey("queryId") ? backResult["queryId"] : "";
                        ret.Code = payTime;
                    }
                    else if (code.Equals("03") || code.Equals("04") || code.Equals("A6"))
                    {
                        //交易处理中，需要查询结果
                        ret.State = 4;
                        // Codes 03, 04 and A6 are treated as "not final"; the caller is expected
                        // to follow up with QueryOrder using sheetNo and the returned Code.
                        ret.Desc = "银联支付处理中，请稍后查询支付结果";
                        ret.Code = payTime;
                    }
                    else
                    {
                        ret.State = 0;
                        // Any other respCode is a failure, and respMsg is read without a key
                        // check, so a reply lacking it ends in the catch.
                        ret.Desc = "银联支付失败：" + backResult["respMsg"];
                    }
                }
                else
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文验签失败";
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                ret.Desc = ex.ToString();
                ret.Code = payTime;
            }
            // Every branch of this method, apart from the early refusals, falls through to this
            // single return.
            return ret;
        }

        /// <summary>
        /// 单笔查询订单
        /// </summary>
        /// <param name="sheetNo">支付流水号，提交支付时的参数</param>
        /// <param name="payTime">订单创建时间，提交支付时的参数</param>
        /// <returns></returns>
        public static W82QueryResult QueryOrder(string sheetNo, string payTime)
        {
            // States here are 1 for paid, 2 for unknown or pending, 0 for failed and -1 for an
            // exception; the query is sent without the pause check.
            W82QueryResult ret = new W82QueryResult();
            W82RetMsg orderResult;
            string code;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("version", Config._YunPaySettingInfo.Version);	     //版本号
                parameters.Add("encoding", Config._YunPaySettingInfo.Encoding);	    //编码方式
                parameters.Add("signMethod", Config._YunPaySettingInfo.SignMethod);	    //签名方法
                parameters.Add("txnType", "00");		                      //交易类型 
                parameters.Add("txnSubType", "00");	                         //交易子类
                parameters.Add("bizType", "000201");		                     //业务类型 
                parameters.Add("channelType", "07");		                   //渠道类型 
                parameters.Add("orderId", sheetNo);	//商户订单号，8-40位数字字母
                parameters.Add("accessType", Config._YunPaySettingInfo.AccessType);		
                // Must be the exact txnTime sent with the original payment, which
                // SubmitOrderAndPay and SubmitPartialOrder return in Code.
                parameters.Add("txnTime", payTime);	//订单发送时间，格式为YYYYMMDDhhmmss，取北京时间
                parameters.Add("merId", Config._YunPaySettingInfo.MerId);	    // 商户号


                AcpService.Sign(parameters, Encoding.UTF8);

                // Queries go to SingleQueryUrl, while payment, cancel and refund all go to
                // BackTransUrl.
                string url = Config._YunPaySettingInfo.SingleQueryUrl;

                Dictionary<string, string> retMsg = AcpService.Post(parameters, url, Encoding.UTF8);

                if (retMsg.Count == 0)
                {
                    ret.State = 0;
                    ret.Desc = "银联支付查询失败：应答报文为空";
                    return ret;
                }

                orderResult = AcpService.Validate(retMsg, System.Text.Encoding.UTF8);

                if (orderResult.State)
                {
                    // respCode 00 only means the query itself was answered; the payment's own
                    // outcome is in origRespCode, read next.
                    code = retMsg["respCode"];
                    if (code.Equals("00"))
                    {
                        string queryResult = retMsg["origRespCode"];
                        // Only origRespCode 00 counts as paid. The listed codes give State 2 so
                        // the caller queries again, and every other code is a definite failure
                        // described by origRespMsg.
                        if (queryResult.Equals("00"))
                        {
                            ret.State = 1;
                            ret.Desc = "支付成功";
                        }
                        else if (queryResult.Equals("03") ||
                            queryResult.Equals("04") ||
                            queryResult.Equals("A6") ||
                            queryResult.Equals("01") ||
                            queryResult.Equals("99") ||
                            queryResult.Equals("09") ||
                            queryResult.Equals("90"))
                        {
                            ret.State = 2;
                            ret.Desc = "可能由于网络问题没有收到支付结果，建议稍后执行订单查询操作。如果确认已付款，请联系客服人员...";
                        }
                        else
                        {
                            ret.State = 0;
                            ret.Desc = "支付失败：" + retMsg["origRespMsg"];
                        }
                    }
                    else if (code.Equals("03") || code.Equals("04") || code.Equals("A6"))
                    {
                        // The query itself being still in progress is also reported as State 2,
                        // the same as an unfinished payment.
                        ret.State = 2;
                        ret.Desc = "银联交易处理中，请稍后查询";
                    }
                    else
                    {
                        ret.State = 0;
                        ret.Desc = "银联支付查询失败：" + retMsg["respMsg"];
                    }
                }
                else
                {
                    ret.State = 0;
                    // A reply that fails validation reports the validator's own Msg, unlike the
                    // other methods, which use a fixed text.
                    ret.Desc = orderResult.Msg;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                ret.Desc = ex.ToString();
            }
            return ret;
        }


        /// <summary>
        /// 撤销订单
        /// </summary>
        /// <param name="tradeNo">原交易流水号</param>
        /// <param name="sheetNo">支付流水号，提交支付时的参数</param>
        /// <param name="payTime">订单创建时间，提交支付时的参数</param>
        /// <param name="amount">支付金额</param>
        /// <returns></returns>
        public static W82CancelResult CancelOrder(string tradeNo, string sheetNo, string payTime, decimal amount)
        {
            // States here are 1 for cancelled, 0 for failure and -1 for both "still processing"
            // and an exception, so -1 alone does not show whether the cancel may still succeed.
            W82CancelResult ret=new W82CancelResult();
            string origQryId = tradeNo;
            string origOrderID = sheetNo;
            Dictionary<string, string> backResult;
            string origOrderTime = payTime;
            string code;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("version", Config._YunPaySettingInfo.Version);       //版本号
                parameters.Add("encoding", Config._YunPaySettingInfo.Encoding);	      //编码方式
                parameters.Add("signMethod", Config._YunPaySettingInfo.SignMethod);	      //签名方法
                parameters.Add("txnType", "31");		                        //交易类型 
                parameters.Add("txnSubType", "00");	                            //交易子类
                parameters.Add("bizType", "000201");		                        //业务类型 
                parameters.Add("channelType", "07");		                      //渠道类型 
                parameters.Add("backUrl", "");
                parameters.Add("accessType", "0");
                // The cancel gets its own orderId and txnTime from the current time in
                // yyyyMMddHHmmss form, while the original payment is identified by the orig*
                // fields below.
                parameters.Add("orderId", DateTime.Now.ToString("yyyyMMddHHmmss"));	                //商户订单号，8-40位数字字母
                parameters.Add("merId", Config._YunPaySettingInfo.MerId);	                // 商户号
                parameters.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));	                //订单发送时间，格式为YYYYMMDDhhmmss，取北京时间
                // amount is converted to hundredths the same way as in the payment methods: 12.34
                // becomes "1234".
                parameters.Add("txnAmt", Convert.ToInt32(amount * 100).ToString());
                // Each orig* field is added only when its argument is not the empty string, so an
                // empty TradeNO from a payment reply leaves origQryId out rather than sending an
                // empty value.
                if (origQryId != "")
                {
                    parameters.Add("origQryId", origQryId);	                //交易原始交易流水号
                }
                if (origOrderID != "")
                {
                    parameters.Add("origOrderId", origOrderID);	                //原商户订单号
                }
                if (origOrderTime != "")
                {
                    parameters.Add("origTxnTime", origOrderTime);	                //原订单发送时间
                }

                AcpService.Sign(parameters, Encoding.UTF8);	// 报文签名

                string url = Config._YunPaySettingInfo.BackTransUrl;

                // 发送报文并接受同步应答
                backResult = AcpService.Post(parameters, url, Encoding.UTF8);
                if (backResult.Count == 0)
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文为空";
                    return ret;
                }
                // 应答报文验签
                if (AcpService.Validate(backResult, System.Text.Encoding.UTF8).State)
                {
                    code = backResult["respCode"];
                    if (code.Equals("00"))
                    {
                        ret.State = 1;
                        ret.Desc = "银联交易成功";
                        return ret;
                    }
                    else if (code.Equals("03") || code.Equals("04") || code.Equals("A6"))
                    {
                        // Unlike RefundOrder, which returns 2 for these codes, a pending cancel is
                        // reported here as -1.
                        ret.State = -1;
                        ret.Desc = "银联交易处理中，请稍后查询";
                        return ret;
                    }
                    else
                    {
                        ret.State = 0;
                        ret.Desc = "银联支付撤销失败：" + backResult["respMsg"];
                        return ret;
                    }
                }
                else
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文验签失败";
                    return ret;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                ret.Desc = ex.ToString();
                return ret;
            }
        }

        /// <summary>
        /// 退款接口
        /// </summary>
        /// <param name="tradeNo">原支付订单号</param>
        /// <param name="sheetNo">支付流水号，提交支付时的参数</param>
        /// <param name="payTime">订单创建时间，提交支付时的参数</param>
        /// <param name="amount">支付金额</param>
        /// <returns></returns>
        public static W82RefundResult RefundOrder(string tradeNo, string sheetNo, string payTime, decimal amount)
        {
            // States here are 1 for refunded, 2 for still processing, 0 for failure and -1 for an
            // exception.
            W82RefundResult ret = new W82RefundResult();
            string origQryId = tradeNo;
            string origOrderID = sheetNo;
            Dictionary<string, string> backResult;
            string origOrderTime = payTime;
            string code;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("version", Config._YunPaySettingInfo.Version);       //版本号
                parameters.Add("encoding", Config._YunPaySettingInfo.Encoding);	      //编码方式
                parameters.Add("signMethod", Config._YunPaySettingInfo.SignMethod);	      //签名方法
                parameters.Add("txnType", "04");		                        //交易类型 
                parameters.Add("txnSubType", "00");	                            //交易子类
                parameters.Add("bizType", "000201");		                        //业务类型 
                parameters.Add("channelType", "07");		                      //渠道类型 
                parameters.Add("backUrl", "");
                parameters.Add("accessType", "0");
                // The refund reuses the original sheetNo as its own orderId, and the same value is
                // also sent as origOrderId when it is not empty.
                parameters.Add("orderId", origOrderID);	                //商户订单号，8-40位数字字母
                parameters.Add("merId", Config._YunPaySettingInfo.MerId);	                // 商户号
                // txnTime is the refund's send time, while the original payment time goes in
                // origTxnTime below.
                parameters.Add("txnTime", DateTime.Now.ToString("yyyyMMddHHmmss"));	                //订单发送时间，格式为YYYYMMDDhhmmss，取北京时间
                // The amount sent is whatever the caller passes, converted to hundredths: 5
                // becomes "500".
                parameters.Add("txnAmt", Convert.ToInt32(amount * 100).ToString());
                if (origQryId != "")
                {
                    parameters.Add("origQryId", origQryId);	                //交易原始交易流水号
                }
                if (origOrderID != "")
                {
                    parameters.Add("origOrderId", origOrderID);	                //原商户订单号
                }
                if (origOrderTime != "")
                {
                    parameters.Add("origTxnTime", origOrderTime);	                //原订单发送时间
                }

                AcpService.Sign(parameters, Encoding.UTF8);	// 报文签名

                string url = Config._YunPaySettingInfo.BackTransUrl;

                // 发送报文并接受同步应答
                backResult = AcpService.Post(parameters, url, Encoding.UTF8);
                if (backResult.Count == 0)
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文为空";
                    return ret;
                }
                // 应答报文验签
                if (AcpService.Validate(backResult, System.Text.Encoding.UTF8).State)
                {
                    code = backResult["respCode"];
                    if (code.Equals("00"))
                    {
                        ret.State = 1;
                        ret.Desc = "银联交易成功";
                        return ret;
                    }
                    else if (code.Equals("03") || code.Equals("04") || code.Equals("A6"))
                    {
                        // A pending refund is State 2, so the caller can tell it apart from the -1
                        // used for exceptions.
                        ret.State = 2;
                        ret.Desc = "银联交易处理中，请稍后查询";
                        return ret;
                    }
                    else
                    {
                        ret.State = 0;
                        ret.Desc = "银联支付退款失败：" + backResult["respMsg"];
                        return ret;
                    }
                }
                else
                {
                    ret.State = 0;
                    ret.Desc = "银联支付失败：应答报文验签失败";
                    return ret;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                ret.Desc = ex.ToString();
                return ret;
            }
        }

        /// <summary>
        /// 冲正接口 
        /// </summary>
        /// <param name="sheetNo">原支付流水号</param>
        /// <param name="orderAmount">支付金额</param>
        /// <returns></returns>
        public static W82RefundResult ReverseOrder(string sheetNo, decimal orderAmount)
        {
            // The arguments are not read and nothing is sent; the method returns State -1 with an
            // empty Desc.
            W82RefundResult ret = new W82RefundResult();
            ret.State = -1;
            try
            {
                //冲正暂不使用
                ret.Desc = "";
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("银联支付异常", "异常信息：" + ex.ToString());
                ret.State = -1;
                ret.Desc = ex.ToString();
                return ret;
            }
            return ret;
        }
        #endregion
    }
}
