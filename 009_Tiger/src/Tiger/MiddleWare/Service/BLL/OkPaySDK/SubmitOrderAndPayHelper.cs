/*
 * Builds one payment request for a sheet from its number, amount, barcode and terminal, fills in
 * defaults and optional overrides, and passes it to MicroPay.Pay. A configured cutoff time can
 * stop the payment before any request is built. QuerySheetState passes a sheet number and trade
 * number straight to MicroPay.Query.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Tiger.MiddleWare.Service.BLL.OKpaySDK;
using Tiger.MiddleWare.Service.BLL.OKpaySDK.lib;
using Tiger.Alipay.Trade;
using Tiger.NewHandler;

namespace Tiger.MiddleWare.Service.BLL.OkPaySDK
{
    public class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// 提交订单 说明:一般单据提交扫码二维码数据与单据,确认后调用此接口对应的支付平台支付订单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82OrderResult SubmitOrderAndPay(string sheetNO, string subject, decimal sheetAmt, string userBarcode, string branchNo, string terminalID, params string[] otherParameters)
        {
            if (GlobalHandler.Func_date.ContainsKey("OkOpen") || GlobalHandler.Func_date.ContainsKey("OkFunc"))//判断是否存在截止时间的配置
            {
                // If both keys exist, the one taken depends on the dictionary's enumeration order.
                // DateTime.Parse throws if the stored value is not a date.
                var q = GlobalHandler.Func_date.Where(SheetParams => SheetParams.Key == "OkOpen" || SheetParams.Key == "OkFunc").First();//读取配置
                string begindate = q.Value; //获取配置的截止时间
                if (DateTime.Now > DateTime.Parse(begindate))
                {
                    // Once the cutoff has passed, the call returns State -1 and MicroPay is never
                    // reached.
                    W82OrderResult result = new W82OrderResult();
                    result.State = -1;
                    result.Desc = "Payment unavailable";
                    return result;
                }
            }
            ParameterPay ap = new ParameterPay();
            ap.cashierNo = branchNo;
            // The cashier falls back from branchNo, to the first two characters of sheetNO, to a
            // fixed default. Substring throws if sheetNO has only one character.
            if (string.IsNullOrEmpty(ap.cashierNo))
            {
                if (!string.IsNullOrEmpty(sheetNO))
                {
                    string subjuet = sheetNO.Substring(0, 2);
                    ap.cashierNo = subjuet;
                }
            }
            if (string.IsNullOrEmpty(ap.cashierNo))
            {
                ap.cashierNo = "DEFAULT_CASHIER";
            }
            ap.clientIP = ap.getip();
            ap.clientMac = ap.getmac();
            ap.currency = "CNY";
            ap.mercClientNo = terminalID;
            ap.orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            ap.payCode = userBarcode;
            // The amount is sent in whole cents, so 12.34 becomes "1234". Convert.ToInt32 rounds
            // midpoints to even, so 0.125 becomes 12.
            ap.totalAmount = Convert.ToString(Convert.ToInt32(sheetAmt * 100));
            ap.requestId = sheetNO;
            ap.productDesc = subject;
            ap.productName = subject;
            ap.productId = "DEFAULT_PRODUCT";
            ap.validNum = "15";
            ap.validUnit = "D";

            // With one or more extras, element 0 names the product. Element 1 is used only when
            // there are at least three extras, and element 2 only when there are at least four.
            if (otherParameters != null && otherParameters.Length != 0)
            {
                ap.productDesc = otherParameters[0];
                ap.productName = otherParameters[0];
            }
            if (otherParameters != null && otherParameters.Length > 2)
            {
                ap.productDesc = otherParameters[1];
            }
            if (otherParameters != null && otherParameters.Length > 3)
            {
                ap.mercClientNo = otherParameters[2];
            }
            return MicroPay.Pay(ap);
        }

        /// <summary>
        /// 查询单据支付状态-----查单据是否支付成功
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82QueryResult QuerySheetState(string sheetNo, string tradeNo)
        {

            W82QueryResult result = MicroPay.Query(sheetNo, tradeNo);
            return result;
        }
        
    }
}
