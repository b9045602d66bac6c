/*
 * Reads and clears the Alipay settings that are stored as rows of FormData_TB, choosing SQL by the
 * current ProductType. GetDatabaseAlipayInfo seeds gate code and device id from app config, then
 * fills an AlipaySettingInfo by matching each row's ProId against fixed codes and taking its
 * UserName column. CloseAlipay builds a batch of DELETE statements and runs it in one
 * ExecuteNonQuery call. Both report failure through a false return and the ref message rather than
 * by throwing.
 */
using System;
using System.Text;
using System.Data;
using Tiger.MiddleWare.Models.OpenToolInfo;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    internal partial class AlipayHelper
    {
        /// <summary>
        /// 获取数据库的支付宝信息
        /// </summary>
        /// <param name="alipay"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool GetDatabaseAlipayInfo(out AlipaySettingInfo alipay, ref string message)
        {
            // The out parameter must be assigned on every path, and any field whose ProId row is
            // absent keeps its default from this fresh instance.
            alipay = new AlipaySettingInfo();
            try
            {
                string strSql = "";
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.CommonArgs.ProductType;
                // For QianDao the query has no DeviceId filter; every other product type also
                // restricts by DeviceId.
                if (productType == ProductType.QianDao)
                {
                    strSql = @"SELECT * FROM FormData_TB WHERE GateCode = {GateCode} AND ChannelCode ='00' AND ProId = {DVCenter}";
                }
                else
                {
                    strSql = @"SELECT * FROM FormData_TB WHERE GateCode = {GateCode} AND ChannelCode ='00' AND DeviceId = {DeviceId} AND ProId = {DVCenter}";
                }

                // Config values are only fallbacks: a row with ProId 780132082 or 96211670
                // overwrites them, otherwise they stay as read, with spaces removed from the
                // device id.
                alipay.GateCode = GlobalHelper._Global.GetAppConfig("WeixinGateCode", "");
                alipay.DeviceId = GlobalHelper._Global.GetAppConfig("WeixinDeviceId", string.Empty).Replace(" ", "");

                // Only the first table of the result is read, and rows are applied in order, so if
                // a ProId appears twice the later row's value wins.
                foreach (DataRow dr in GlobalHelper._Global.TigerDatabase.GetDataSet(strSql, null).Tables[0].Rows)
                {
                    switch (dr["ProId"].ToString().Trim())
                    {
                        case "77618473":
                            // Unlike the accounting-mode flag, this value is not trimmed, so " 1"
                            // or "1\r\n" gives false.
                            alipay.Model1N = dr["UserName"].ToString() == "1";
                            break;
                        case "909079218":
                            //店铺编码
                            alipay.AlipayAID = dr["UserName"].ToString().Trim();
                            break;
                        case "067836402":
                            alipay.AlipayAccountingMode = dr["UserName"].ToString().Trim() == "1";
                            break;
                        case "669805151":
                            //支付宝APPID
                            alipay.AlipayAppID = dr["UserName"].ToString().Trim();
                            break;
                        case "949996331":
                            //支付宝PID
                            alipay.AlipayPID = dr["UserName"].ToString().Trim();
                            break;
                        case "552898911":
                            //支付宝KEY
                            alipay.AlipayKey = dr["UserName"].ToString();
                            break;
                        case "780132082":
                            // After trimming, embedded CRLF pairs and spaces are also removed,
                            // e.g. " 12 34\r\n" becomes "1234".
                            alipay.GateCode = dr["UserName"].ToString().Trim().Replace("\r\n", "").Replace(" ", "");
                            break;
                        case "96211670":
                            alipay.DeviceId = dr["UserName"].ToString().Trim().Replace("\r\n", "").Replace(" ", "");
                            break;
                        // Rows with any other ProId are ignored.
                        default:
                            break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                message = "获取支付宝信息失败：" + ex.ToString();
                // A fresh instance replaces one that may be half filled when the exception struck.
                alipay = new AlipaySettingInfo();
                return false;
            }
        }

        /// <summary>
        /// 关闭支付宝
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CloseAlipay(ref string message)
        {
            try
            {
                StringBuilder sbSql = new StringBuilder();
                ProductType productType = GlobalHelper._Global._MiddleWareArgs.CommonArgs.ProductType;
                if (productType == ProductType.QianDao)
                {
                    // The QianDao batch first deletes rows scoped to this device, then runs wider
                    // deletes not limited by DeviceId.
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE DeviceId={DeviceId} AND ChannelCode='00'");
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE DeviceId={DeviceId} AND DisableFlag=" + 1 + " AND ChannelCode='10'");
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ChannelCode='10'");
                    // The list holds every ProId that GetDatabaseAlipayInfo reads, plus 532348180.
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ProId in ('77618473','909079218','067836402','669805151','949996331','552898911','780132082','96211670','532348180')");
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ChannelCode='05'");
                }
                else
                {
                    if (productType == ProductType.ErJiTingCheChang)
                    {
                        // ErJiTingCheChang returns success without deleting anything and leaves
                        // message unchanged.
                        return true;
                    }

                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ChannelCode='00'");
                    sbSql.AppendLine(string.Format("DELETE FROM FormData_TB WHERE DisableFlag=" + 1 + " AND ChannelCode='10'"));
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE DisableFlag is not NULL");
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ChannelCode='10'");
                    sbSql.AppendLine("DELETE FROM FormData_TB WHERE ChannelCode='05'");
                }
                // All statements go in one string separated by line breaks, run in a single call
                // with no parameters.
                GlobalHelper._Global.TigerDatabase.ExecuteNonQuery(sbSql.ToString(), null);
                message = "关闭成功";
                return true;
            }
            catch(Exception ex)
            {
                // The full exception text, stack trace included, is handed back to the caller.
                message = ex.ToString();
                return false;
            }
        }
    }
}
