/*
 * Reads VIP member records for a date window into W82SaveCardInfo objects and chooses a card
 * sale-flow lookup based on the configured product type. GetVipAccountInfo builds one SQL query,
 * filtering on creation date when sending cards and on last date or birthday otherwise. Date
 * values pass through ToSqlText before being spliced into the query text. Each reader row becomes
 * one card object appended to the caller's list. GetCardSaleFlowOf20150410 passes its arguments
 * unchanged to one of two lookups, or returns "{}" for product types that neither group lists.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.Collections.Generic;
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>
        /// Appends matching VIP rows to cards and returns true, even when no rows match; the list
        /// is not cleared first, so earlier entries stay. On any exception it logs and returns
        /// false, and rows added before the failure remain in the list.
        /// </summary>
        private static bool GetVipAccountInfo(ref List<W82SaveCardInfo> cards, object startDate, object endDate, bool isSendCard)
        {
            try
            {
                // The connection is disposed when the using block ends, including when an
                // exception jumps to the catch.
                using (IDbConnection conn = GlobalHelper._Global.DataAccess.Conn())
                {
                    conn.Open();

                    string strSql = @"SELECT [Vip_No],[Vip_Name],[Vip_Tele],[Vip_CardType],[Vip_CreateDate],[Vip_LastDate],[Vip_StartDate],[Vip_EndDate],[Vip_State],[Vip_ResidualIntegral],[Vip_ConsCount],[Vip_ConsAmount],[Vip_InitAmount],[Vip_PaidAmount],[Vip_VipAdjustIntegral],[Vip_Sex],[Vip_Birthday],[Vip_BirthdayType],[Vip_VipIDNo],[Vip_VipTelphone],[Vip_VipEMail],[Vip_VipAddress],[Vip_VipZip],[Vip_ParentVip],[Vip_Workspace],[Vip_Vehicle],[Vip_Interests],[Vip_Income],[Vip_AcceptMessage],[Vip_VipStatus],[Vip_SalesManNo],[Vip_Password],[Vip_AddAmount],[Vip_Other1],[Vip_Other2],[Vip_Other3],[Vip_Num1],[Vip_Num2],[Vip_Num3],[Vip_LastUpgrade],[Vip_CreateBranch],[Vip_CreateShopType],[Vip_CreateID],[Vip_OperDate],[Vip_OperID]
                              FROM [VIP]";
                    // isSendCard picks the date column used for filtering, so the same window
                    // selects different members depending on the caller's purpose.
                    if (isSendCard)
                    {
                        // BETWEEN includes both ends, so a member created exactly on startDate or
                        // endDate is included.
                        strSql += string.Format(" WHERE [Vip_CreateDate] BETWEEN '{0}' AND '{1}'", ToSqlText(startDate), ToSqlText(endDate));
                    }
                    else
                    {
                        // Both ranges reuse the same two placeholders, so a row matches if either
                        // its last date or its birthday falls in the window; a row matching both
                        // is still returned once.
                        strSql += string.Format(" WHERE [Vip_LastDate] BETWEEN '{0}' AND '{1}' OR [Vip_Birthday] BETWEEN '{0}' AND '{1}'", ToSqlText(startDate), ToSqlText(endDate));
                    }

                    IDataReader vipReader = null;

                    // No parameters are passed, so the filter values exist only as literal text
                    // inside strSql.
                    vipReader = GlobalHelper._Global.DataAccess.ExecuteDataReader(conn, strSql, null);

                    // Each Read advances one row, and each row yields exactly one new
                    // W82SaveCardInfo.
                    while (vipReader.Read())
                    {
                        W82SaveCardInfo saveCardInfo = new W82SaveCardInfo();
                        // Trim strips padding from fixed-width text columns before the value is
                        // stored.
                        saveCardInfo.CardNo = vipReader.GetString(0).Trim();
                        if (!vipReader.IsDBNull(1)) saveCardInfo.CardName = vipReader.GetString(1).Trim();
                        if (!vipReader.IsDBNull(2)) saveCardInfo.Mobile = vipReader.GetString(2).Trim();
                        if (!vipReader.IsDBNull(3)) saveCardInfo.StartDate = vipReader.GetDateTime(3);
                        if (!vipReader.IsDBNull(4)) saveCardInfo.EndDate = vipReader.GetDateTime(4);
                        if (!vipReader.IsDBNull(5)) saveCardInfo.CardType = vipReader.GetString(5).Trim();
                        if (!vipReader.IsDBNull(6)) saveCardInfo.Birthday = vipReader.GetDateTime(6);
                        if (!vipReader.IsDBNull(7)) saveCardInfo.BirthdayYL = vipReader.GetString(7).Trim();
                        // Decimal columns are read directly with GetDecimal, while most text and
                        // date columns are guarded by IsDBNull and left at the object's default
                        // when null.
                        saveCardInfo.ResidualIntegral = vipReader.GetDecimal(8);
                        if (!vipReader.IsDBNull(10)) saveCardInfo.AccountNo = vipReader.GetString(10).Trim();

                        decimal residualAmount = 0;
                        // The residual amount is parsed from text using the current culture:
                        // "12.50" gives 12.5 and State true, while "abc" leaves ResidualAmount
                        // unset and sets State false.
                        if (decimal.TryParse(vipReader.GetString(9), out residualAmount))
                        {
                            saveCardInfo.ResidualAmount = residualAmount;
                            saveCardInfo.State = true;
                        }
                        else
                        {
                            // A row that fails to parse is still added to cards, so callers must
                            // check State or Message rather than assume every entry is valid.
                            saveCardInfo.Message = "Invalid residual amount";
                            saveCardInfo.State = false;
                        }

                        if (!vipReader.IsDBNull(11)) saveCardInfo.VipSex = vipReader.GetString(11).Trim();
                        if (!vipReader.IsDBNull(12)) saveCardInfo.VipIDNo = vipReader.GetString(12).Trim();
                        if (!vipReader.IsDBNull(13)) saveCardInfo.BirthdayType = vipReader.GetString(13).Trim();
                        if (!vipReader.IsDBNull(14)) saveCardInfo.VipTelphone = vipReader.GetString(14).Trim();
                        if (!vipReader.IsDBNull(15)) saveCardInfo.AcceptMessage = vipReader.GetString(15).Trim();
                        if (!vipReader.IsDBNull(16)) saveCardInfo.VipAddress = vipReader.GetString(16).Trim();
                        if (!vipReader.IsDBNull(17)) saveCardInfo.VipZip = vipReader.GetString(17).Trim();
                        if (!vipReader.IsDBNull(18)) saveCardInfo.VipEmail = vipReader.GetString(18).Trim();
                        if (!vipReader.IsDBNull(19)) saveCardInfo.SalesManNo = vipReader.GetString(19).Trim();
                        if (!vipReader.IsDBNull(20)) saveCardInfo.ParentVip = vipReader.GetString(20).Trim();
                        if (!vipReader.IsDBNull(21)) saveCardInfo.Vehicle = vipReader.GetString(21).Trim();
                        if (!vipReader.IsDBNull(22)) saveCardInfo.Income = vipReader.GetString(22).Trim();
                        if (!vipReader.IsDBNull(23)) saveCardInfo.Interests = vipReader.GetString(23).Trim();
                        if (!vipReader.IsDBNull(24)) saveCardInfo.Workspace = vipReader.GetString(24).Trim();
                        if (!vipReader.IsDBNull(25)) saveCardInfo.VipStatus = vipReader.GetString(25).Trim();
                        // This block of numeric columns is read with GetDecimal and no null guard,
                        // unlike the text fields around it.
                        saveCardInfo.VipTax = vipReader.GetDecimal(26);
                        saveCardInfo.VipConsAmount = vipReader.GetDecimal(27);
                        saveCardInfo.VipConsCount = vipReader.GetDecimal(28);
                        saveCardInfo.VipAdjustIntegral = vipReader.GetDecimal(29);
                        saveCardInfo.InitAmount = vipReader.GetDecimal(30);
                        saveCardInfo.PaidAmount = vipReader.GetDecimal(31);
                        if (!vipReader.IsDBNull(32)) saveCardInfo.AddAmount = vipReader.GetString(32).Trim();
                        if (!vipReader.IsDBNull(33)) saveCardInfo.LastDate = vipReader.GetDateTime(33);
                        if (!vipReader.IsDBNull(34)) saveCardInfo.PassWord = vipReader.GetString(34).Trim();
                        saveCardInfo.Num1 = vipReader.GetDecimal(35);
                        saveCardInfo.Num2 = vipReader.GetDecimal(36);
                        saveCardInfo.Num3 = vipReader.GetDecimal(37);
                        if (!vipReader.IsDBNull(38)) saveCardInfo.Other1 = vipReader.GetString(38).Trim();
                        if (!vipReader.IsDBNull(39)) saveCardInfo.Other2 = vipReader.GetString(39).Trim();
                        if (!vipReader.IsDBNull(40)) saveCardInfo.Other3 = vipReader.GetString(40).Trim();
                        if (!vipReader.IsDBNull(41)) saveCardInfo.CreateShoptype = vipReader.GetString(41).Trim();
                        if (!vipReader.IsDBNull(42)) saveCardInfo.CreateBranch = vipReader.GetString(42).Trim();
                        if (!vipReader.IsDBNull(43)) saveCardInfo.CreateID = vipReader.GetString(43).Trim();
                        if (!vipReader.IsDBNull(44)) saveCardInfo.CreateDate = vipReader.GetDateTime(44);
                        if (!vipReader.IsDBNull(45)) saveCardInfo.LastUpgrade = vipReader.GetString(45).Trim();
                        if (!vipReader.IsDBNull(46)) saveCardInfo.OperID = vipReader.GetString(46).Trim();
                        if (!vipReader.IsDBNull(47)) saveCardInfo.OperDate = vipReader.GetDateTime(47);

                        // The object is added only after every column has been read, so a read
                        // that throws partway leaves that row out of the list.
                        cards.Add(saveCardInfo);
                    }

                    // The reader is closed before the connection is disposed.
                    vipReader.Close();
                }


                return true;
            }
            catch (Exception ex)
            {
                // The exception text is logged under this tag, and false tells the caller the list
                // may be incomplete.
                GlobalHelper._Global.LogHelper.Exception("BLL:GetVipAccountInfo", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Turns a filter value into text for a quoted SQL literal by doubling each single quote,
        /// so O'Brien becomes O''Brien. A null value becomes an empty string, giving BETWEEN '' AND
        /// ''.
        /// </summary>
        private static string ToSqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        public static string GetCardSaleFlowOf20150410(string cardID, string startDate, string endDate)
        {
            // The product type comes from shared middleware settings, so the branch taken depends
            // on configuration, not on the arguments.
            ProductType productType = GlobalHelper._Global._MiddleWareArgs.ProductType;

            switch (productType)
            {
                // These product types use GetSaveCardSaleFlow, which receives the card ID and date
                // strings unchanged.
                case ProductType.XinYiDa:
                case ProductType.DiKangRuoTe:
                case ProductType.XinYiDa_Chain:
                case ProductType.DiKangRuoTe_Chain:
                case ProductType.XinYiDa_Supermarket:
                case ProductType.DiKangRuoTe_Supermarket:
                case ProductType.XinYiDa_Pro:
                case ProductType.XinYiDa_Cloud:
                case ProductType.DiKangRuoTe_Cloud:
                    return GetSaveCardSaleFlow(cardID,startDate,endDate);

                // These product types use GetVipAccountSaleFlow instead, with the same three
                // arguments.
                case ProductType.XinYiDa_Old:
                case ProductType.DiKangRuoTe_Old:
                case ProductType.FuShiDa:
                case ProductType.FuShiDa_Chain:
                case ProductType.FuShiDa_Supermarket:
                case ProductType.FuShiDa_Cloud:
                    return GetVipAccountSaleFlow(cardID, startDate, endDate);

                // Any product type not listed above gets the literal string "{}", so callers
                // receive a string result in every case.
                default:
                    return "{}";
            }
           
        }
    }
}
