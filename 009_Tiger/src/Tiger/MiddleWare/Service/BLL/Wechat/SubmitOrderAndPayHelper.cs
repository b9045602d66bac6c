/*
 * Exposes static WeChat payment entry points that turn loosely typed arguments into strings and
 * integer hundredths amounts, then hand them to the business classes. A pay request is routed by
 * its authorization code: a code containing one of four separators is split into an openid and a
 * face code for face payment, and any other code goes to micro payment. Query, cancel and refund
 * methods can take a composite trade number "channel^trade" or "channel^prefix_trade", from which
 * they recover the channel and set the face-pay flag before delegating. Amounts are multiplied by
 * 100 and passed through Convert.ToInt32, which rounds half to even, so 12.345 becomes 1234.
 */
using System;
using System.Linq;
using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Service.BLL.lib;

namespace Tiger.MiddleWare.Service.BLL.Wechat
{
    internal class SubmitOrderAndPayHelper
    {
        /// <summary>
        /// 微信一体化支付
        /// </summary>
        /// <param name="sheetNO">Tiger单号</param>
        /// <param name="subject">备注</param>
        /// <param name="sheetAmt">金额</param>
        /// <param name="userBarcode">授权码</param>
        /// <param name="branchNo">商户门店编号</param>
        /// <param name="terminalID">设备号</param>
        /// <param name="itemInfo">订单上送商品明细信息</param>
        /// <returns></returns>
        public static W82OrderResult Wechat1SubmitOrderAndPay(object sheetNO, object subject, decimal sheetAmt, object userBarcode, object branchNo, object terminalID, object itemInfo, bool isFaceDriverBarCodePay = false)
        {
            if (DateTime.Now < DateTime.Parse("2000-01-01"))
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("微信支付", string.Concat(new object[] { "单号:", sheetNO, ",授权码:", userBarcode, ",金额:", sheetAmt }));
            }

            // Separators are tested in the order ^, *, comma, @, and the first match wins, so
            // "a^b*c" is split on ^. After the split, index 0 is passed as the openid and index 1
            // as the face code: "OPENID^FACECODE" gives face code "FACECODE". Anything after a
            // second separator is dropped. A null code throws on ToString here, before any
            // routing.
            if (userBarcode.ToString().Contains("^"))
            {
                return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), userBarcode.ToString().Split('^')[1], userBarcode.ToString().Split('^')[0], (string)itemInfo);
            }

            if (userBarcode.ToString().Contains("*"))
            {
                return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), userBarcode.ToString().Split('*')[1], userBarcode.ToString().Split('*')[0], (string)itemInfo);
            }

            if (userBarcode.ToString().Contains(","))
            {
                return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), userBarcode.ToString().Split(',')[1], userBarcode.ToString().Split(',')[0], (string)itemInfo);
            }

            if (userBarcode.ToString().Contains("@"))
            {
                return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), userBarcode.ToString().Split('@')[1], userBarcode.ToString().Split('@')[0], (string)itemInfo);
            }

            // With no separator, the whole code goes to micro payment, and isFaceDriverBarCodePay
            // is forwarded unchanged. The direct (string) casts throw InvalidCastException if an
            // argument is not already a string.
            return Tiger.MiddleWare.Service.BLL.business.MicroPay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), (string)userBarcode, (string)itemInfo, isFaceDriverBarCodePay);
        }


        /// <summary>
        /// 微信新一体化支付(JSAPI)
        /// </summary>
        /// <param name="sheetNO">Tiger单号</param>
        /// <param name="subject">备注</param>
        /// <param name="sheetAmt">金额</param>
        /// <param name="branchNo">商户门店编号</param>
        /// <param name="terminalID">设备号</param>
        /// <param name="itemInfo">订单上送商品明细信息</param>
        /// <returns></returns>
        public static W82PartialOrderResult Wechat1SubmitPartialOrdery(object sheetNO, object subject, decimal sheetAmt, object branchNo, object terminalID, object itemInfo)
        {
            // A sheet amount of 12.34 becomes 1234 here. The result is passed on as total_fee.
            int total_fee = Convert.ToInt32(sheetAmt * 100);

            return Tiger.MiddleWare.Service.BLL.business.NativePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, total_fee, (string)itemInfo);
        }

        /// <summary>
        /// 微信一体化查询单
        /// </summary>
        /// <param name="trandNo"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static W82QueryResult Wechat1QueryOrder(object trandNo, object sheetNo, bool isFacePay = false)
        {
            // The channel stays empty when the trade number has no ^, and the number is then
            // queried as given.
            string channelNo = "";

            // Example: "C01^X_T123" gives channel "C01", trade "T123" and isFacePay true. Only
            // index 1 of the underscore split is kept, so "X_T_9" yields "T".
            if ((trandNo.ToString().Contains("^")))
            {
                channelNo = trandNo.ToString().Split('^')[0];

                trandNo = trandNo.ToString().Split('^')[1];

                if (trandNo.ToString().Contains('_'))
                {
                    isFacePay = true;
                    trandNo = trandNo.ToString().Split('_')[1];
                }
            }

            return Tiger.MiddleWare.Service.BLL.business.OrderQuery.Run(channelNo, (string)trandNo, (string)sheetNo, isFacePay);
        }

        /// <summary>
        /// The branch is given directly here and nothing is parsed. With three object arguments,
        /// only this overload applies, because the other one's third parameter is a bool.
        /// </summary>
        public static W82QueryResult Wechat1QueryOrder(object branchNo, object trandNo, object sheetNo, bool isFacePay = false)
        {
            return Tiger.MiddleWare.Service.BLL.business.OrderQuery.Run((string)branchNo, (string)trandNo, (string)sheetNo, isFacePay);
        }

        /// <summary>
        /// 微信一体化撤销单
        /// </summary>
        /// <param name="trandNo"></param>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        public static W82CancelResult Wechat1CancelOrder(object trandNo, object sheetNo, bool isFacePay = false)
        {
            // Parses the same way as the query method. The recovered channel is passed as the
            // first argument of MicroPay.Cancel, and that argument is empty when there is no ^.
            string channelNo = "";

            if (trandNo.ToString().Contains("^"))
            {
                channelNo = trandNo.ToString().Split('^')[0];
                trandNo = trandNo.ToString().Split('^')[1];

                if (trandNo.ToString().Contains('_'))
                {
                    isFacePay = true;
                    trandNo = trandNo.ToString().Split('_')[1];
                }
            }

            return Tiger.MiddleWare.Service.BLL.business.MicroPay.Cancel(channelNo, (string)trandNo, (string)sheetNo, isFacePay);
        }

        /// <summary>
        /// 微信一体化退款
        /// </summary>
        /// <param name="trandNo"></param>
        /// <param name="sheetNo"></param>
        /// <param name="sheetAmount"></param>
        /// <param name="refundAmount"></param>
        /// <returns></returns>
        public static W82RefundResult Wechat1RefundOrder(object trandNo, object sheetNo, decimal sheetAmount, decimal refundAmount, bool isFacePay = false)
        {
            // Parses "channel^[prefix_]trade" as the query does. Both the sheet amount and the
            // refund amount are converted to hundredths before the call.
            string channelNo = "";

            if (trandNo.ToString().Contains("^"))
            {
                channelNo = trandNo.ToString().Split('^')[0];
                trandNo = trandNo.ToString().Split('^')[1];

                if (trandNo.ToString().Contains('_'))
                {
                    isFacePay = true;
                    trandNo = trandNo.ToString().Split('_')[1];
                }
            }
            return Tiger.MiddleWare.Service.BLL.business.Refund.Run(channelNo, (string)trandNo, (string)sheetNo, Convert.ToInt32(sheetAmount * 100), Convert.ToInt32(refundAmount * 100), isFacePay);
        }
        /// <summary>
        /// 微信一体化退款
        /// </summary>
        /// <param name="wechatTrandNo"></param>
        /// <param name="tigerPaySheetNO"></param>
        /// <param name="tigerRefundSheetNo"></param>
        /// <param name="sheetAmount"></param>
        /// <param name="refundAmount"></param>
        /// <returns></returns>
        public static W82RefundResult Wechat1RefundOrder(object wechatTrandNo, object tigerPaySheetNO, object tigerRefundSheetNo, decimal sheetAmount, decimal refundAmount, bool isFacePay = false)
        {
            // Unlike the four-argument form, this one carries a separate refund sheet number.
            // After parsing, it forwards to the seven-parameter overload below.
            string channelNo = "";

            if (wechatTrandNo.ToString().Contains("^"))
            {
                channelNo = wechatTrandNo.ToString().Split('^')[0];
                wechatTrandNo = wechatTrandNo.ToString().Split('^')[1];

                if (wechatTrandNo.ToString().Contains('_'))
                {
                    isFacePay = true;
                    wechatTrandNo = wechatTrandNo.ToString().Split('_')[1];
                }
            }
            // Seven arguments select the overload that takes branch_no. The order matters:
            // channel, pay sheet, trade, refund sheet.
            return SubmitOrderAndPayHelper.Wechat1RefundOrder(channelNo, tigerPaySheetNO, wechatTrandNo, tigerRefundSheetNo, sheetAmount, refundAmount, isFacePay);
        }
        public static W82RefundResult Wechat1RefundOrder(object branch_no, object sheet_no, object trade_no, object re_sheet_no, decimal amount, decimal refund_amount, bool isFacePay = false)
        {
            // Refund.Run receives the trade number before the pay sheet number, which reverses the
            // order of this overload's own parameters.
            return Tiger.MiddleWare.Service.BLL.business.Refund.Run((string)branch_no, (string)trade_no, (string)sheet_no, (string)re_sheet_no, Convert.ToInt32(amount * 100), Convert.ToInt32(refund_amount * 100), isFacePay);
        }

        /// <summary>
        /// 微信一体化退款查询
        /// </summary>
        /// <param name="wechatRefundTrandNo"></param>
        /// <param name="wechatTrandNo"></param>
        /// <param name="tigerPaySheetNO"></param>
        /// <param name="tigerRefundSheetNo"></param>
        /// <returns></returns>
        public static W82QueryResult Wechat1QueryRefundOrder(object wechatRefundTrandNo, object wechatTrandNo, object tigerPaySheetNO, object tigerRefundSheetNo, bool isFacePay = false)
        {
            // Here the channel comes from the refund trade number, while the face-pay prefix is
            // read separately from the original trade number. The two markers are independent, so
            // either can be present without the other.
            string channelNo = "";

            if (wechatRefundTrandNo.ToString().Contains("^"))
            {
                channelNo = wechatRefundTrandNo.ToString().Split('^')[0];
                wechatRefundTrandNo = wechatRefundTrandNo.ToString().Split('^')[1];
            }

            // Example: "X_T123" becomes "T123" and isFacePay is set. This happens even when the
            // refund number had no ^.
            if (wechatTrandNo.ToString().Contains('_'))
            {
                isFacePay = true;
                wechatTrandNo = wechatTrandNo.ToString().Split('_')[1];
            }
            // Six arguments select the overload taking branch_no, in the order channel, pay sheet,
            // trade, refund sheet, refund trade.
            return SubmitOrderAndPayHelper.Wechat1QueryRefundOrder(channelNo, tigerPaySheetNO, wechatTrandNo, tigerRefundSheetNo, wechatRefundTrandNo, isFacePay);
        }

        public static W82QueryResult Wechat1QueryRefundOrder(object branch_no, object sheet_no, object trade_no, object re_sheet_no, object refund_trade_no, bool isFacePay = false) {
            // RefundQuery.Run expects the refund trade and refund sheet numbers before the pay
            // sheet and trade numbers. This reordering must be kept if either signature changes.
            return Tiger.MiddleWare.Service.BLL.business.RefundQuery.Run((string)branch_no, (string)refund_trade_no, (string)re_sheet_no, (string)sheet_no, (string)trade_no, isFacePay);
        }

        /// <summary>
        /// 微信刷脸支付
        /// </summary>
        /// <param name="sheetNO"></param>
        /// <param name="subject"></param>
        /// <param name="sheetAmt"></param>
        /// <param name="face_code"></param>
        /// <param name="openid"></param>
        /// <param name="branchNo"></param>
        /// <param name="terminalID"></param>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        public static W82OrderResult WechatFacePay(object sheetNO, object subject, decimal sheetAmt, object face_code, object openid, object branchNo, object terminalID, object itemInfo)
        {
            // This is the same face payment that Wechat1SubmitOrderAndPay reaches through a
            // separated code, but here the face code and openid arrive as separate arguments.
            return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.Run((string)branchNo, (string)terminalID, (string)sheetNO, (string)subject, Convert.ToInt32(sheetAmt * 100), (string)face_code, (string)openid, (string)itemInfo);
        }
        /// <summary>
        /// 刷脸api
        /// </summary>
        /// <param name="store_id"></param>
        /// <param name="store_name"></param>
        /// <param name="device_id"></param>
        /// <param name="rawdata"></param>
        /// <returns></returns>
        public static object get_wxpayface_authinfo(object store_id, object store_name, object device_id, object rawdata)
        {
            // Passes the store and device details and the raw data to FacePay unchanged. The
            // result is returned as an untyped object.
            return Tiger.MiddleWare.Service.BLL.Wechat.business.FacePay.get_wxpayface_authinfo((string)store_id, (string)store_name, (string)device_id, (string)rawdata);
        }

        /// <summary>
        /// 获取支付相关参数
        /// </summary>
        /// <returns></returns>
        public static object GetPatameter()
        {
            // Reads the merchant settings with a null argument. Only the app id and merchant id
            // are returned, wrapped in an anonymous object.
            WechatMchInfo m = WxPayConfig.GetWechatMch(null);
            return new
            {
                AppId = m.app_id,
                MchId = m.mch_id
            };
        }

        /// <summary>
        /// 微信一体化撤销单（App 查询接口的形式：门店、交易号、单号），应答写成查询结果
        /// </summary>
        public static W82QueryResult CancelOrder(object branchNo, object trandNo, object sheetNo)
        {
            // Always cancels as a non-face payment. The cancel result's fields are copied into a
            // query result, so callers of the query-shaped interface get a type they already
            // handle.
            W82CancelResult r = Tiger.MiddleWare.Service.BLL.business.MicroPay.Cancel((string)branchNo, (string)trandNo, (string)sheetNo, false);
            return new W82QueryResult { State = r.State, Code = r.Code, Desc = r.Desc, TradeNO = r.TradeNO, BuyerLogonID = r.BuyerLogonID, ExtendParams = r.ExtendParams };
        }

        /// <summary>
        /// 微信查询单（App 查询接口的形式：门店、交易号、单号），同门店一体化查询
        /// </summary>
        public static W82QueryResult Wechat2QueryOrder(object branchNo, object trandNo, object sheetNo)
        {
            // Delegates to the branch overload with face payment off. The explicit false is what
            // selects that overload over the composite-number form.
            return Wechat1QueryOrder(branchNo, trandNo, sheetNo, false);
        }

        /// <summary>
        /// 微信一体化查询单（App 查询接口 orderid 9999 的形式），同门店一体化查询
        /// </summary>
        public static W82QueryResult Wechat1QueryOrder_Product(object branchNo, object trandNo, object sheetNo)
        {
            // Behaves exactly like Wechat2QueryOrder. The branch, trade and sheet numbers pass
            // through unparsed.
            return Wechat1QueryOrder(branchNo, trandNo, sheetNo, false);
        }

    }
}
