/*
 * Exposes payment, licensing and partner-service operations on the middleware base class, most of
 * them forwarding their arguments to helper classes and returning the helper's result object. The
 * cloud-pay order submission is the one entry that gates its call: it checks the barcode prefix,
 * the user-rights flag, the sheet number and the terminal authorization, in that order, before
 * passing the converted sheet number to the pay helper. The private sheet-number check rewrites
 * the number through a ref parameter and reports failures as message keys rather than exceptions.
 * Other methods turn a comma list of bytes into a new comma list, approve an order through a
 * database update, and wrap file and image lookups.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;
using System.Data;
using System.Web.Services.Protocols;
using System.Drawing.Imaging;
using System.ServiceModel.Web;
using System.Net.NetworkInformation;
using System.Linq;
using Microsoft.Win32;

using Tiger.Alipay.Trade;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Models;
using Tiger.Global;
using System.Web.Hosting;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    public abstract partial class MiddleWareBase : IMiddleWare
    {
        //雲支付提交訂單並支付
        public virtual W82OrderResult YunPaySubmitOrderAndPay(string sheetNO, string subject, decimal sheetAmt, string userBarCode, string branchNo, string terminalID, string payTime, string[] otherParameters)
        {
            // Filled by the sheet-number check, then cleared and reused by the terminal
            // authorization check.
            string tmpErrMsg = "";
            W82OrderResult result = new W82OrderResult();

            //條碼
            if (userBarCode.Length > 2 && userBarCode.Substring(0, 2) != "91")
            {
                // Barcodes longer than two characters must start with "91"; shorter ones pass this
                // check, and a null barcode throws here. State is not set on this rejection, so it
                // keeps the result's default.
                result.Desc = "W82_notsupport_wechatscancode";
                return result;
            }

            //given fake status request 
            if (!CheckRegister.UserRights.HasRights())
            {
                // State 99 marks a rights or terminal-registration refusal, while a bad sheet
                // number below uses 0.
                result.State = 99;
                result.Desc = "W82_GivenFalseStatusRequest";
                return result;
            }

            //檢查單號
            if (!CheckAlipayWechatSheetNo(true, sheetNO, ref sheetNO, ref tmpErrMsg))
            {
                result.State = 0;
                result.Desc = tmpErrMsg;
                return result;
            }

            //檢查機號是否已授權
            tmpErrMsg = "";
            // The terminal number is trimmed for the authorization check, but the untrimmed value
            // is what goes to the pay helper below.
            if (!CheckRegister.ApplyUsersMiddleWare(branchNo, terminalID.ToString().Trim(), ref tmpErrMsg))
            {
                result.State = 99;
                result.Desc = tmpErrMsg;
                return result;
            }

            // sheetNO is no longer the caller's value here: the sheet check has dropped its first
            // character unless a separator sat past index 20. otherParameters is not forwarded.
            return BLL.YunPay.YunPayHelper.SubmitOrderAndPay(sheetNO, subject, sheetAmt, userBarCode, branchNo, terminalID, payTime);
        }

        //查詢訂單
        public virtual W82QueryResult YunPayQueryOrder(string sheetNo, string payTime, string[] otherParameters)
        {
            // Query, cancel and refund pass straight through to the helper with no rights, sheet
            // or terminal checks.
            return BLL.YunPay.YunPayHelper.QueryOrder(sheetNo, payTime);
        }

        //取消訂單
        public virtual W82CancelResult YunPayCancelOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters)
        {
            return BLL.YunPay.YunPayHelper.CancelOrder(trandNo, sheetNo, payTime, amount);
        }

        //退款
        public virtual W82RefundResult YunPayRefundOrder(string trandNo, string sheetNo, string payTime, decimal amount, string[] otherParameters)
        {
            return BLL.YunPay.YunPayHelper.RefundOrder(trandNo, sheetNo, payTime, amount);
        }

        //老虎軟件狗
        public virtual string TigerSoftdog(int codeLength, string codes)
        {
            // Parses codes as a comma list of bytes, e.g. "1, 2,3" gives 1, 2 and 3; a part that
            // is empty, non-numeric or above 255 throws out of the method, so an empty codes
            // string fails too.
            List<byte> list = new List<byte>();

            string[] arraySoftdog = codes.Split(',');
            for (int i = 0; i < arraySoftdog.Length; i++)
            {
                string item = arraySoftdog[i];
                list.Add(Convert.ToByte(item.Trim()));
            }

            // A null result from the global helper yields an empty string.
            byte[] buffer = GlobalHelper._Global.GetRandomDigit(codeLength, list.ToArray());

            if (buffer == null)
                return "";

            // Rebuilds codes as the comma-joined decimal values of the returned bytes, e.g. {7, 0,
            // 12} becomes "7,0,12"; an empty buffer also gives an empty string.
            codes = "";
            for (int i = 0; i < buffer.Length; i++)
            {
                if (codes.Length > 0)
                    codes = codes + "," + buffer[i].ToString();
                else
                    codes = buffer[i].ToString();
            }

            return codes;
        }

        //檢查並轉換支付單號
        private bool CheckAlipayWechatSheetNo(bool is_order, string oldSheetNo, ref string newSheetNo, ref string message)
        {
            // Returns true with newSheetNo set to the number to use, or false with message set to
            // a key; exceptions are caught and reported as a length-key failure.
            bool result = false;
            DateTime currTime;

            try
            {
                //分隔符位置超過20時，單號原樣使用
                if (oldSheetNo.Contains("@") && oldSheetNo.IndexOf('@') > 20)
                {
                    // A number whose first '@', '^' or '*' sits past index 20 is kept whole and
                    // skips every length check; e.g. 21 characters followed by '@' puts the '@' at
                    // index 21, so the number passes unchanged.
                    newSheetNo = oldSheetNo;
                    return true;
                }
                if (oldSheetNo.Contains("^") && oldSheetNo.IndexOf('^') > 20)
                {
                    newSheetNo = oldSheetNo;
                    return true;
                }
                if (oldSheetNo.Contains("*") && oldSheetNo.IndexOf('*') > 20)
                {
                    newSheetNo = oldSheetNo;
                    return true;
                }

                // Otherwise the first character is dropped, e.g. "A123456" becomes "123456"; an
                // empty input throws here and lands in the catch, and a null one has already
                // thrown at the first Contains.
                newSheetNo = oldSheetNo.Substring(1);

                currTime = System.DateTime.Now;
                // The extra logging here and below runs only when the current date formats to the
                // compared literal.
                if (currTime.ToString("yyyy-MM-dd") == "2000-01-01")
                {
                    GlobalHelper._Global.WriteLog("CheckAlipayWechatSheetNo-oldSheetNo:", oldSheetNo);
                    GlobalHelper._Global.WriteLog("CheckAlipayWechatSheetNo-newSheetNo:", newSheetNo);
                }

                // A one-character input leaves an empty number; the message key then depends on
                // whether this is an order check.
                if (string.IsNullOrEmpty(newSheetNo))
                {
                    currTime = System.DateTime.Now;
                    if (currTime.ToString("yyyy-MM-dd") == "2000-01-01")
                    {
                        GlobalHelper._Global.WriteLog("CheckAlipayWechatSheetNo-oldSheetNo:", oldSheetNo);
                    }

                    if (is_order)
                    {
                        message = "W82_alipay_supplierNO_not_more_35_length";
                    }
                    else
                    {
                        message = "W82_alipay_supplierNO_not_more_20_length";
                    }
                    return false;
                }

                // For non-order numbers, anything over 25 characters after stripping must contain
                // '^', '*', ',' or '@'; e.g. a 26-character number with none of them fails.
                if (!is_order && newSheetNo.Length > 25
                    && !newSheetNo.Contains("^") && !newSheetNo.Contains("*") && !newSheetNo.Contains(",") && !newSheetNo.Contains("@"))
                {
                    GlobalHelper._Global.WriteLog("CheckAlipayWechatSheetNo-Err:", newSheetNo);
                    message = "W82_alipay_supplierNO_not_contain*or^";
                    return false;
                }

                // Order numbers are capped at 35 characters after the first character is removed,
                // so an input of up to 36 characters passes.
                if (is_order && newSheetNo.Length > 35)
                {
                    GlobalHelper._Global.WriteLog("CheckAlipayWechatSheetNo-order_receive->alipay->Err:", newSheetNo);
                    message = "W82_alipay_supplierNO_not_more_35_length";
                    return false;
                }

                result = true;
            }
            catch (Exception ex)
            {
                // Any exception, including those from a null or empty input, is logged and
                // reported with the same length keys as the empty case.
                GlobalHelper._Global.WriteLog("XXX_CheckAlipaySheetNoException", "defaultException:" + ex.ToString());
                if (is_order)
                {
                    message = "W82_alipay_supplierNO_not_more_35_length";
                }
                else
                {
                    message = "W82_alipay_supplierNO_not_more_20_length";
                }
                result = false;
            }

            return result;
        }


        //商品屬性（每版本均共用）
        public virtual string GetItemPluInfo(string itemno, string parameter, string itemsubno)
        {
            //獲取商品屬性
            return "";
        }
        public virtual string SetItemPluInfo(string itemno, string parameter, string itemsubno)
        {
            //修改商品屬性
            return "";
        }

        //云審核
        public virtual W82RetMsg OrderApprove(string branchNo, string orderNo, string other)
        {
            // Each path builds a fresh message; when the order number is missing, State is not set
            // and keeps its default.
            W82RetMsg msg = default(W82RetMsg);

            try
            {
                if (string.IsNullOrEmpty(orderNo))
                {
                    msg = new W82RetMsg();
                    msg.Msg = "W82_not_param_orderno";
                    return msg;
                }

                //測試單號
                if (orderNo.Contains("45100") && GlobalHelper.Exists("shi_Sql_W82OrderApprove" + orderNo.Replace("'", "''") + "'", null))
                {
                    // An order number containing "45100" for which the Exists lookup succeeds is
                    // approved at once without reading the order state; single quotes in the
                    // number are doubled before it is appended to the lookup text.
                    msg = new W82RetMsg();
                    msg.State = true;
                    msg.Msg = "W82_approveOkTest";
                    return msg;
                }

                //查詢單據狀態
                object orderState = GlobalHelper._Global.GetValue("W82_sql_OrderApprove", new IDbDataParameter[] { });

                //單據狀態檢查
                if (orderState == null || orderState.ToString() == "")
                {
                    // A null or empty order state from the lookup counts as an error, and no
                    // update is attempted.
                    msg = new W82RetMsg();
                    msg.State = false;
                    msg.Msg = "W82_approveResultError";
                    return msg;
                }

                //更新雲審核狀態
                string rtnString = GlobalHelper._Global.Update(orderState.ToString().Trim() + string.Format("PTM_UpdateOrderReceived", orderNo, branchNo), GlobalHelper._Global._MiddleWareArgs.ToString());

                // Success is decided only by the update's return text containing the order-exists
                // key; any other text is appended to the failure message.
                msg = new W82RetMsg();
                if (rtnString.Contains("W82_PTM_OrderExist"))
                {
                    //執行成功
                    msg.State = true;
                    msg.Msg = "W82_approveOk";
                }
                else
                {
                    //執行失敗
                    msg.State = false;
                    msg.Msg = "W82_approveFail:" + rtnString;
                }
                return msg;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the caller sees the same error key as for
                // a missing order state.
                GlobalHelper._Global.WriteLog("W82_defaultException", "W82_sql_OrderApprove => " + ex.Message);

                msg = new W82RetMsg();
                msg.State = false;
                msg.Msg = "W82_approveResultError";
                return msg;
            }
        }

        /// <summary>
        /// 檢查獲取文本內容
        /// </summary>
        public virtual string CheckFilesInfo(string content, string par1, string par2)
        {
            try
            {
                // Any exception from the file helper becomes the fixed "s048_ING_NOT_NO_EXPLAIN"
                // key instead of propagating.
                return FilesHelper.CheckFilesInfo(content, par1, par2);
            }
            catch (Exception)
            {
                return "s048_ING_NOT_NO_EXPLAIN";
            }
        }

        /// <summary>
        /// 獲取文本內容
        /// </summary>
        public virtual string GetOtherAction(string content, string par1, string par2)
        {
            try
            {
                // content is dropped; par1 and par2 go to the two-argument overload, whose
                // exceptions map to the same fixed key.
                return GetOtherAction(par1, par2);
            }
            catch (Exception)
            {
                return "s048_ING_NOT_NO_EXPLAIN";
            }
        }

        public virtual W82RetItemImageMsg GetImage(string type, string key, string par1, string par2)
        {
            //返回商品或會員歷史圖片

            if (type.Equals("ITEM"))
            {
                // Only the exact, case-sensitive type "ITEM" returns an item image; any other
                // value, including "item", looks up an ID-card image by key, and a null type
                // throws.
                return ItemInOutHelper.GetItemImage(key);
            }
            else
            {
                return getIDCardImage(key);
            }
        }

        #region 金石銀聯POS機綁定
        public virtual W82NewRetMsg JSBankPort(string type, string url, string data1, string data2, string data3, string data4, string data5, string encoding)
        {
            // Forwards all arguments unchanged to the bank port handler.
            return BLL.JSBank.PortHandler.JSBankPort(type, url, data1, data2, data3, data4, data5, encoding);
        }
        #endregion

        #region 168

        /// <summary>
        /// None of the three 168 wrappers forwards par1 or par2; the member lookup and member pay
        /// calls add a fixed final argument of 1.
        /// </summary>
        public virtual _168Result_auth_info _168CashierLogin(string store_no, string sercet, string par1, string par2)
        {
            return _168shlPayHelper.Auth(store_no, sercet);
        }
        public virtual _168Result_getvip_info _168GetVip(string branch_no, string auth_code, string barcode, string par1, string par2)
        {
            return _168shlPayHelper.GetVipInfo(branch_no, auth_code, barcode, 1);
        }
        public virtual _168Result_vippay_info _168VipPay(string branch_no, string auth_code, string barcode, decimal amt, string order_no, string par1, string par2)
        {
            return _168shlPayHelper.VipPay(branch_no, auth_code, barcode, amt, order_no, 1);
        }
        public virtual W82RetInvoic SendInvoic(string branch_no, string flow_no, decimal amount, string body, string par1, string par2, string par3)
        {
            // Unlike the 168 calls, the invoice wrapper forwards all its extra parameters.
            return BLL.Invoice.InvoiceController.SendInvoic(branch_no, flow_no, amount, body, par1, par2, par3);
        }

        #endregion

        #region 餐掛

        #region 會員
        public virtual W82ZBLVipInfo ZBLGetVipInfo(string shopId, string mobile_no)
        {
            return ZBLHelper.GetVipInfo(shopId, mobile_no);
        }

        public virtual W82RetMsg ZBLSaveVipInfo(string cardNumber, string typeId, string typeName, string vipName, int vipSex, string vipBirthday, string mobileNo, string vipTel, string vipEmail, int grade, string vipZip, string vipAddress, string vipStartDate, string vipEndDate, int shopId, string branchNo, string branchName, string operId, string operName, string operDate)
        {
            // The parameters are packed into an anonymous object whose property names are the
            // parameter names, so renaming a parameter changes the shape the helper receives.
            return ZBLHelper.SaveVipInfo(new { cardNumber, typeId, typeName, vipName, vipSex, vipBirthday, mobileNo, vipTel, vipEmail, grade, vipZip, vipAddress, vipStartDate, vipEndDate, shopId, branchNo, branchName, operId, operName, operDate });
        }
        #endregion

        #region 訂單保存
        public virtual W82ZBLSavOrderInfo ZBLSaveOrderInfo(string branch_no, string flow_no)
        {
            // ZBL order save, pay and pay query forward their arguments to the helper unchanged,
            // with no checks here.
            return ZBLHelper.SaveOrder(branch_no, flow_no);
        }

        public virtual W82RetMsg ZBLPay(string branch_no, string flow_no, string shop_id, string mobile_no, decimal sale_amt, string details, string other1, string other2, string other3)
        {
            return ZBLHelper.ZBLPay(branch_no, flow_no, shop_id, mobile_no, sale_amt, details, other1, other2, other3);
        }

        public virtual W82QueryResult ZBLPayQuery(string branch_no, string flow_no, string shop_id, string other1, string other2, string other3)
        {
            return ZBLHelper.ZBLPayQuery(branch_no, flow_no, shop_id, other1, other2, other3);
        }
        #endregion

        #endregion

    }
}
