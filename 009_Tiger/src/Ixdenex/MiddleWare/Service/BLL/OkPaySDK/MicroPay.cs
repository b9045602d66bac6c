/*
 * Sends micro-payment and order-query requests through OKPayApi and turns each response into the
 * Alipay trade result types the caller expects. Both calls take the client number and merchant id
 * from PayConfig, whose static constructor reads four system options the first time any of its
 * fields is read. A response whose "result" field is "S" counts as success. Any other value gives
 * State 0 with the gateway's "msg", and any exception gives State -1 with the full exception text.
 * Query further splits success by "singStatus" into states 1, 2 and 5.
 */
using System;
using System.Runtime.CompilerServices;


using Tiger.Global;
using Tiger.MiddleWare.Service.BLL.OKpaySDK.lib;

namespace Tiger.MiddleWare.Service.BLL.OkPaySDK
{
    public class MicroPay
    {

        /// <summary>
        /// 发起付款
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public static Tiger.Alipay.Trade.W82OrderResult Pay(ParameterPay para) 
        {
            OKPayData result = null;

            Tiger.Alipay.Trade.W82OrderResult m;
            Tiger.Alipay.Trade.W82OrderResult m2;

            
            try
            {
               // Writes the configured ids onto the caller's ParameterPay before it is serialised,
               // so the object passed in is changed.
               para.clientNo = PayConfig.clientNo;
               para.merchantId = PayConfig.merchantId;

               // The final argument is 30 here, while Query passes 6. The key and URL are empty
               // strings if system options were unavailable when PayConfig first loaded.
               result = OKPayApi.Micropay(para.ToPayData(), PayConfig.clientKey, PayConfig.MainUrl, 30);

               // Success depends on the "result" field alone. If GetValue yields null for a field
               // read in this block, the ToString call throws and the request ends in the catch
               // branch with State -1.
               if (result.GetValue("result").ToString() == "S")
               {
                   OKLog.Debug("MicroPay.Pay.result", result.ToXml());

                   m = new Tiger.Alipay.Trade.W82OrderResult();
                   m.State = 1;
                   m.Desc = "本次操作成功";
                   m.TradeNO = result.GetValue("traceNo").ToString();
                   m.Code = result.GetValue("result").ToString();
               }
               else
               {
                   OKLog.Error("MicroPay.Pay.result", result.ToXml());

                   m2 = new Tiger.Alipay.Trade.W82OrderResult();
                   m2.Desc = result.GetValue("msg").ToString();
                   m2.State = 0;
                   m2.Code = result.GetValue("result").ToString();

                   m = m2;
               }
            }
            catch (Exception ex)
            {
                // Only the message is logged, while Desc below carries the full ex.ToString() with
                // its stack trace, so the caller receives more detail than the log.
                OKLog.Error("MicroPay.Pay.Exception", ex.Message);

                m2 = new Tiger.Alipay.Trade.W82OrderResult();
                m2.Desc = "php接口异常，请联系相关开发人员处理" + ex.ToString();
                m2.Code = "-1";
                m2.State = -1;
                m = m2;
            }

                return m;
        }


        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public static Tiger.Alipay.Trade.W82QueryResult Query(string sheetNo, string tradeNO) {

            ParameterOrderSearch para = new ParameterOrderSearch();

            // cashierNo starts as sheetNo unchanged and is overwritten only in the else branch.
            // When sheetNo is empty, the order is located by the earlier trade number instead.
            para.cashierNo = sheetNo;

            if ( string.IsNullOrEmpty(sheetNo))
            {
                para.oldRequestId = tradeNO;
            }
            else
            {
                // Only the first 20 characters of the sheet number are sent as cashierNo, and a
                // shorter sheetNo is sent whole.
                para.cashierNo = sheetNo.Length > 20 ? sheetNo.Substring(0, 20) : sheetNo;
            }

            para.clientNo = PayConfig.clientNo;
            para.merchantId = PayConfig.merchantId;

            para.clientIP = para.getip();
            para.clientMac = para.getmac();
            para.mercClientNo = para.mercClientNo;





            // A fresh request id is made only for lookups by trade number. The 36-character GUID
            // text minus its four hyphens leaves 32 hexadecimal characters.
            if (string.IsNullOrEmpty(sheetNo))
                para.requestId = Guid.NewGuid().ToString().Replace("-", "");


            OKPayData result = null;

            Tiger.Alipay.Trade.W82QueryResult ret, ret2;

            try
            {
                result = OKPayApi.OrderQuery(para.ToPayData(), PayConfig.clientKey ,  PayConfig.MainUrl, 6);

                if (result.GetValue("result").ToString() == "S")
                {
                    // On a successful query, the order's own status decides State. "S" maps to 1
                    // and "F" to 2, and every other value, including "R5" and "R6", maps to 5. All
                    // three carry the trace number.
                    string singStaus = result.GetValue("singStatus").ToString();

                    if (singStaus == "S")
                    {
                        ret = new Tiger.Alipay.Trade.W82QueryResult();
                        ret.Code = result.GetValue("result").ToString();
                        ret.Desc = "本次操作成功";
                        ret.State = 1;
                        ret.TradeNO = result.GetValue("traceNo").ToString();

                        ret2 = ret;
                    }
                    else if (singStaus == "F")
                    {
                        ret = new Tiger.Alipay.Trade.W82QueryResult();
                        ret.State = 2;
                        ret.Desc = "交易关闭";
                        ret.Code = result.GetValue("result").ToString();
                        ret.TradeNO = result.GetValue("traceNo").ToString();

                        ret2 = ret;
                    }
                    else if (singStaus == "R5")
                    {
                        ret = new Tiger.Alipay.Trade.W82QueryResult();
                        ret.State = 5;
                        ret.Desc = "订单失效或其他异常";
                        ret.Code = result.GetValue("result").ToString();
                        ret.TradeNO = result.GetValue("traceNo").ToString();
                        //需要关闭订单
                        //退款状态：
                        //	“R1”：未退款
                        //“R2”：部分退款
                        //“R3”：全额退款
                        //“R5”：退款处理中
                        //“R6”：退款失败

                        ret2 = ret;
                    }
                    else if (singStaus == "R6")
                    {
                        ret = new Tiger.Alipay.Trade.W82QueryResult();
                        ret.State = 5;
                        ret.Desc = "订单失效或其他异常";
                        ret.Code = result.GetValue("result").ToString();
                        ret.TradeNO = result.GetValue("traceNo").ToString();
                        //需要关闭订单

                        ret2 = ret;
                    }
                    else
                    {
                        ret = new Tiger.Alipay.Trade.W82QueryResult();
                        ret.State = 5;
                        ret.Desc = "订单失效或其他异常";
                        ret.Code = result.GetValue("result").ToString();
                        ret.TradeNO = result.GetValue("traceNo").ToString();

                        ret2 = ret;
                    }
                }
                else
                {
                    // A non-"S" result leaves TradeNO unset and reports the gateway's message.
                    ret = new Tiger.Alipay.Trade.W82QueryResult();
                    ret.State = 0;
                    ret.Desc = result.GetValue("msg").ToString();
                    ret.Code = result.GetValue("result").ToString();

                    ret2 = ret;
                }
            }
            catch (Exception ex)
            {
                // Unlike Pay, nothing is logged here. State -1 and Code "-1" match Pay's exception
                // result.
                ret2 = new Tiger.Alipay.Trade.W82QueryResult();
                ret2.Desc = "php接口异常，请联系相关开发人员处理" + ex.ToString();
                ret2.Code = "-1";
                ret2.State = -1;
            }

            return ret2;



        }

    }


    /// <summary>
    /// Holds the credentials and endpoint shared by both MicroPay calls, as mutable static fields.
    /// </summary>
    public class PayConfig
    {

        /// <summary>
        /// 记录日志的级别
        ///  Off 执行日志级别
        ///  Error 执行日志和错误日志
        ///  Debug 执行日志、错误日志和测试日志
        /// </summary>
        public const int LOG_LEVENL = 0;



        public static string clientNo = "";//客户编号
        public static string clientKey = "";//密钥
        public static string merchantId = ""; //商户号
        public static string MainUrl = ""; //调用地址

        /// <summary>
        /// The static constructor runs once, before the first field access. If GlobalHelper._Global
        /// is still null at that moment, all four values stay empty strings for the life of the
        /// process unless assigned directly.
        /// </summary>
        static PayConfig()
        {

            if (GlobalHelper._Global != null)
            {
                clientNo = GlobalHelper._Global.GetSysOptionValue("包栽换型口", "");
                clientKey = GlobalHelper._Global.GetSysOptionValue("配器", "");
                merchantId = GlobalHelper._Global.GetSysOptionValue("棒磅型骗", "");
                MainUrl = GlobalHelper._Global.GetSysOptionValue("虾客聘偿栽伏", "");
            }

        }
    }
}
