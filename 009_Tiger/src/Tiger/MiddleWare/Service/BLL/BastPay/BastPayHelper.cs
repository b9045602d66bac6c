/*
 * Routes order submission, query, refund and reversal to one of three helper classes, chosen by
 * the BestPayType string that the static constructor sets once. The constructor starts from
 * AlipayService.PayType and replaces it with the "WXCustType" system option. When the main serial
 * number is longer than three characters, it also asks a remote "/GetBastPayInfo" action, and a
 * non-empty reply switches the type to "MenLu". AlipayService.PayType selects Bast1PayHelper,
 * "MenLu" selects Bast3PayHelper, and any other value falls to Bast2PayHelper.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml;//包含有XmlDocument类型的文件
using System.Security.Cryptography;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL.BastPay
{
    public class BastPayHelper
    {
        /// <summary>
        /// Two nested try blocks: a failed remote fetch is logged separately and keeps the option
        /// value, while a failure in the option read keeps the AlipayService.PayType default.
        /// </summary>
        static BastPayHelper()
        {
            BestPayType = Tiger.Alipay.Trade.AlipayService.PayType;
            try
            {
                BestPayType = GlobalHelper._Global.GetSysOptionValue("WXCustType", Tiger.Alipay.Trade.AlipayService.PayType);
                // An empty serial, or one of three characters or fewer, stops here with the
                // "WXCustType" option value as the mode.
                if (string.IsNullOrEmpty(CheckRegister._MainSerialNo) || CheckRegister._MainSerialNo.Length <= 3)
                    return;
                try
                {
                    // Only the serial after its first three characters is sent, so "ABC123" is
                    // sent as "123".
                    string sDataJson = GlobalHelper._Global.TigerDataHelper.GetTigerNormalAction(CheckRegister._MainSerialNo.Substring(3, CheckRegister._MainSerialNo.Length - 3), "/GetBastPayInfo", GlobalHelper._Global._MiddleWareArgs.HttpsTls, 1);
                    // A non-empty reply copies each returned key into the system options, saves
                    // "MenLu" as the channel for later reads and only then switches to "MenLu".
                    if (!string.IsNullOrEmpty(sDataJson))
                    {
                        Dictionary<string, string> dict = Tiger.Global.JsonTools.JavaJsonToObject<Dictionary<string, string>>(sDataJson);
                        foreach (string key in dict.Keys)
                            GlobalHelper._Global.SetSysOptionValue(key, dict[key]);
                        GlobalHelper._Global.SetSysOptionValue("WXCustType", "MenLu");
                        BestPayType = "MenLu";
                    }
                }
                catch (Exception ex)
                {
                    GlobalHelper._Global.WriterErrorLogToDataBase("GetBastPayInfo", "获取百盛数据异常:" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("GetBastPayInfo", "初始化支付方式异常:" + ex.ToString());
            }
        }
        private static Tiger.MiddleWare.Models.OpenToolInfo.BestPaySettingInfo _BastPaySettingInfo = null;
        /// <summary>
        /// Read by every routing method below; it is set only in the static constructor.
        /// </summary>
        private static string BestPayType;
        public static Tiger.Alipay.Trade.W82OrderResult SubmitOrderAndPay(string sheetNo, string subject, decimal amount, decimal attachAmount, string userBarcode, string cashierNo, string branchNo, string terminalID, string itemString)
        {
            // The comparisons are exact string matches, so a value differing only in case falls
            // through to Bast2PayHelper.
            if (BestPayType == Tiger.Alipay.Trade.AlipayService.PayType)
                return Bast1PayHelper.SubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            else if (BestPayType == "MenLu")
                return Bast3PayHelper.SubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
            else
                return Bast2PayHelper.SubmitOrderAndPay(sheetNo, subject, amount, attachAmount, userBarcode, cashierNo, branchNo, terminalID, itemString);
        }
        public static Tiger.Alipay.Trade.W82QueryResult QueryOrder(string sheetNo)
        {
            if (BestPayType == Tiger.Alipay.Trade.AlipayService.PayType)
                return Bast1PayHelper.QueryOrder(sheetNo);
            else if (BestPayType == "MenLu")
                return Bast3PayHelper.QueryOrder(sheetNo);
            else
                return Bast2PayHelper.QueryOrder(sheetNo);
        }
        /// <summary>
        /// sheetNo may carry a terminal id after '^': "S001^T9" becomes sheet "S001" and terminal
        /// "T9". Without '^' the terminal id stays empty, and parts after a second '^' are ignored.
        /// </summary>
        public static Tiger.Alipay.Trade.W82RefundResult RefundOrder(string sheetNo, decimal orderAmount)
        {
            string terminalID = "";
            if (sheetNo.Contains("^"))
            {
                terminalID = sheetNo.Split('^')[1];
                sheetNo = sheetNo.Split('^')[0];
            }
            if (BestPayType == Tiger.Alipay.Trade.AlipayService.PayType)
            {
                // The Bast1PayHelper refund takes no terminal id, so one parsed from sheetNo is
                // dropped in this mode.
                return Bast1PayHelper.RefundOrder(sheetNo, orderAmount);
            }
            else if (BestPayType == "MenLu")
            {
                return Bast3PayHelper.RefundOrder(sheetNo, terminalID, orderAmount);
            }
            else
            {
                return Bast2PayHelper.RefundOrder(sheetNo, terminalID, orderAmount);
            }
        }
        /// <summary>
        /// Reversal is passed on only in the AlipayService.PayType mode. Every other mode returns
        /// State -1 with a not-supported message, without calling any helper.
        /// </summary>
        public static Tiger.Alipay.Trade.W82RefundResult ReverseOrder(string sheetNo, decimal orderAmount)
        {
            Tiger.Alipay.Trade.W82RefundResult refundResult = new Tiger.Alipay.Trade.W82RefundResult();
            if (BestPayType == Tiger.Alipay.Trade.AlipayService.PayType)
                return Bast1PayHelper.ReverseOrder(sheetNo, orderAmount);
            else
            {
                refundResult.State = -1;
                refundResult.Desc = "该模式不支持撤单操作";
            }
            return refundResult;
        }
    }
}
