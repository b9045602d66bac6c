/*
 * Looks up a card account and returns its holder details, dates and balance in one W82SaveCardInfo
 * object, whose State and Message fields report success or the reason for failure. GetSaveCardInfo
 * reads the configured POS code, turns it into a product type and picks one of two private
 * readers. Each reader opens its own connection, calls a stored procedure with the card number as
 * @CARDXH and copies the first result row into the object by column position. The readers do not
 * throw: errors are logged and turned into State false with a message, so callers check State
 * rather than catching.
 */
using System;
using Tiger.MiddleWare.Models;
using System.Data;
using System.Data.SqlClient;
using Tiger.Global;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 储蓄卡信息Helper
    /// </summary>
    public partial class SaveCardHelper
    {
        /// <summary>
        /// 根据储值卡和Vip卡账号查询账户信息
        /// </summary>
        /// <param name="cardId">卡账号</param>
        /// <returns>金额，次数及状态信息</returns>
        public static W82SaveCardInfo GetSaveCardInfo(string cardId)
        {
            // The object starts with default field values; each branch below fills it in, and the
            // default branch only sets State and Message.
            W82SaveCardInfo cardInfo = new W82SaveCardInfo ();
            Tiger.Utility.Product.ProductType productType = Utility.Product.ProductType.TigerPOS;

            // Enum.Parse turns the text of PosCode into a product type; text that is neither a
            // member name nor a number throws here and is not caught, while a numeric string
            // converts even when no member has that value, e.g. "999" parses to 999 and reaches
            // the default branch.
            productType = (Utility.Product.ProductType)Enum.Parse(
                typeof(Utility.Product.ProductType), 
                GlobalHelper._Global._MiddleWareArgs.PosCode.ToString());

            // Product types listed with GetSavingCardInfo get the short six-column record, those
            // listed with GetVipAccountInfo get the full member record; a product type without a
            // case here gets the configuration-failure result.
            switch ((int)productType)
            {
                case (int)Utility.Product.ProductType.TigerPOS:
                case (int)Utility.Product.ProductType.TigerJSON:
                case (int)Utility.Product.ProductType.TigerJSON5:
                case (int)Utility.Product.ProductType.TigerJSON6:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerQMP:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerTOW:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerQMF:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerTBT:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.PA:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TIA:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TPQ:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerWII:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerWIT:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerTWM:
                    GetSavingCardInfo(ref cardInfo, cardId);
                    break;
                case (int)Utility.Product.ProductType.TigerWIJ:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                // Reached for any parsed value not listed above; no database call is made, and the
                // result carries State false with a message that the product type configuration
                // could not be matched.
                default:
                    cardInfo.State = false;
                    cardInfo.Message = "获取会面弹出网站服务及数据所支持的软件产品型号配置失败";
                    break;
            }
            // Returned on failure too; callers tell outcomes apart by State, and after a reader
            // error, fields written before the error keep their values.
            return cardInfo;
        }

        /// <summary>
        /// 根据储值卡号查询储值卡信息
        /// </summary>
        /// <param name="cardInfo">会员卡信息</param>
        /// <param name="cardId">需要显示的会员卡账号</param>
        private static void GetSavingCardInfo(ref W82SaveCardInfo cardInfo, object cardId)
        {
            // Receives the parsed balance; its starting zero is never copied into the result,
            // because ResidualAmount is set only when TryParse succeeds.
            decimal amount = 0;
            try
            {
                // The using block disposes the connection after the reader, also when an exception
                // is thrown inside it.
                using (IDbConnection conn =
                        GlobalHelper._Global.GetConnection())
                {
                    // Opened here before GetDataReader is called with it.
                    conn.Open();
                    // cardId is passed through ToString, so any object is sent as its text form; a
                    // null cardId throws here and ends in the catch.
                    using (IDataReader dr = GlobalHelper._Global.GetDataReader(conn,
                        "Proc_JSON_VIPCheck", new SqlParameter("@CARDXH", cardId.ToString())))
                    {
                        // Only the first row is read and any further rows are ignored; columns are
                        // taken by position 0 to 5, so the procedure's column order must match.
                        if (dr.Read())
                        {
                            //储值卡，储值卡附属账号（储值卡Vip指定账号)
                            cardInfo.CardNo = dr[0].ToString();
                            // Optional columns are checked with IsDBNull and left at their
                            // defaults when NULL; column 0 is converted without a check, and a
                            // NULL there becomes an empty string, since DBNull.ToString returns
                            // one.
                            if (!dr.IsDBNull(1))
                                cardInfo.CardName = dr[1].ToString();
                            if (!dr.IsDBNull(2))
                                cardInfo.Mobile = dr[2].ToString();
                            // A value the reader cannot return as DateTime throws and ends in the
                            // catch with State false.
                            if (!dr.IsDBNull(3))
                                cardInfo.StartDate = dr.GetDateTime(3);
                            if (!dr.IsDBNull(4))
                                cardInfo.EndDate = dr.GetDateTime(4);

                            // The balance goes through text rather than a typed getter, so any
                            // numeric column type works: 150.75 becomes "150.75" and parses back
                            // to 150.75, while NULL becomes "" and fails, giving the
                            // balance-format message with State false.
                            if (!decimal.TryParse(dr[5].ToString(), out amount))
                            {
                                cardInfo.Message = "储值卡账户余额格式错误";
                                cardInfo.State = false;
                            }
                            else
                            {
                                // State becomes true only here, so a successful result always
                                // carries a parsed balance.
                                cardInfo.ResidualAmount = amount;//账户余额
                                cardInfo.State = true;
                            }
                        }
                        else
                        {
                            // No row means the card number matched nothing; the result gets State
                            // false and the not-found message.
                            cardInfo.State = false;
                            cardInfo.Message = "没有找到该卡号的账户信息";
                        }
                    }
                }
            }
            catch (Exception err)
            {
               // Any failure, whether opening the connection, running the procedure or converting
               // a column, is logged with the full exception text, and the result gets State false
               // with the no-record message, replacing any message set earlier.
               GlobalHelper._Global.ZF_WriteErr("Utility.Global", "GetData() 读取客户计分器配置西染吧失败" + err.ToString());
               cardInfo.State = false;
               cardInfo.Message = "数据库没有储值卡信息记录";
            }
        }

        /// <summary>
        /// 会员卡信息信息
        /// </summary>
        /// <param name="cardInfo">会员卡信息</param>
        /// <param name="cardId">需要显示的会员卡账号</param>
        private static void GetVipAccountInfo(ref W82SaveCardInfo cardInfo, object cardId)
        {
            decimal amount = 0;
            try
            {
                using (IDbConnection conn =
                        GlobalHelper._Global.GetConnection())
                {
                    conn.Open();
                    using (IDataReader dr = GlobalHelper._Global.GetDataReader(conn,
                        "Proc_POS_GetVipLogarithmometer",
                        new SqlParameter("@CARDXH", cardId.ToString())))
                    {
                        #region 获取会员卡信息

                        // Works like GetSavingCardInfo but reads a different procedure across 48
                        // columns, positions 0 to 47; every ordinal below must match that
                        // procedure's select list.
                        if (dr.Read())
                        {
                            //获取会员卡信息
                            cardInfo.CardNo = dr[0].ToString();
                            if (!dr.IsDBNull(1))
                                cardInfo.CardName      = dr[1].ToString();
                            if (!dr.IsDBNull(2))
                                cardInfo.Mobile        = dr[2].ToString();
                            if (!dr.IsDBNull(3))
                                cardInfo.StartDate     = dr.GetDateTime(3);
                            if (!dr.IsDBNull(4))
                                cardInfo.EndDate       = dr.GetDateTime(4);
                            if (!dr.IsDBNull(5))
                                cardInfo.CardType      = dr[5].ToString();
                            if (!dr.IsDBNull(6))
                                cardInfo.Birthday      = dr.GetDateTime(6);
                            if (!dr.IsDBNull(7))
                                cardInfo.BirthdayYL    = dr[7].ToString();
                            // Column 8 is read with GetInt32 and no NULL check, so a NULL or
                            // non-integer value throws; the catch then sets State false, and the
                            // fields assigned before it stay filled.
                            cardInfo.ResidualIntegral  = dr.GetInt32(8);
                            if (!dr.IsDBNull(10))
                                cardInfo.AccountNo     = dr[10].ToString();

                            // The balance comes from column 9 and is parsed after column 10; State
                            // is set here as in GetSavingCardInfo, but it is not final, because a
                            // later GetInt32 or GetDateTime failure jumps to the catch and resets
                            // it to false.
                            if (!decimal.TryParse(dr[9].ToString(), out amount))
                            {
                                cardInfo.Message = "储值卡账户余额格式错误";
                                cardInfo.State = false;
                            }
                            else
                            {
                                cardInfo.ResidualAmount = amount;
                                cardInfo.State = true;
                            }

                            if (!dr.IsDBNull(11))
                                cardInfo.VipSex        = dr[11].ToString();
                            if (!dr.IsDBNull(12))
                                cardInfo.VipIDNo       = dr[12].ToString();
                            if (!dr.IsDBNull(13))
                                cardInfo.BirthdayType  = dr[13].ToString();
                            if (!dr.IsDBNull(14))
                                cardInfo.VipTelphone   = dr[14].ToString();
                            if (!dr.IsDBNull(15))
                                cardInfo.AcceptMessage = dr[15].ToString();
                            if (!dr.IsDBNull(16))
                                cardInfo.VipAddress    = dr[16].ToString();
                            if (!dr.IsDBNull(17))
                                cardInfo.VipZip        = dr[17].ToString();
                            if (!dr.IsDBNull(18))
                                cardInfo.VipEmail      = dr[18].ToString();
                            if (!dr.IsDBNull(19))
                                cardInfo.SalesManNo    = dr[19].ToString();
                            if (!dr.IsDBNull(20))
                                cardInfo.ParentVip     = dr[20].ToString();
                            if (!dr.IsDBNull(21))
                                cardInfo.Vehicle       = dr[21].ToString();
                            if (!dr.IsDBNull(22))
                                cardInfo.Income        = dr[22].ToString();
                            if (!dr.IsDBNull(23))
                                cardInfo.Interests     = dr[23].ToString();
                            if (!dr.IsDBNull(24))
                                cardInfo.Workspace     = dr[24].ToString();
                            if (!dr.IsDBNull(25))
                                cardInfo.VipStatus     = dr[25].ToString();

                            // Columns 26 to 31 are read with GetInt32 and no NULL checks, so each
                            // must hold a non-null integer; these amounts therefore arrive as
                            // whole numbers, unlike the decimal ResidualAmount.
                            cardInfo.VipTax            = dr.GetInt32(26);
                            cardInfo.VipConsAmount     = dr.GetInt32(27);
                            cardInfo.VipConsCount      = dr.GetInt32(28);
                            cardInfo.VipAdjustIntegral = dr.GetInt32(29);
                            cardInfo.InitAmount        = dr.GetInt32(30);
                            cardInfo.PaidAmount        = dr.GetInt32(31);

                            // AddAmount is kept as text, not converted like the amounts above.
                            if (!dr.IsDBNull(32))
                                cardInfo.AddAmount     = dr[32].ToString();
                            if (!dr.IsDBNull(33))
                                cardInfo.LastDate      = dr.GetDateTime(33);
                            if (!dr.IsDBNull(34))
                                cardInfo.PassWord      = dr[34].ToString();

                            // Columns 35 to 37 also need non-null integer values; a NULL in any of
                            // them throws into the catch.
                            cardInfo.Num1       = dr.GetInt32(35);
                            cardInfo.Num2       = dr.GetInt32(36);
                            cardInfo.Num3       = dr.GetInt32(37);

                            if (!dr.IsDBNull(38))
                                cardInfo.Other1         = dr[38].ToString();
                            if (!dr.IsDBNull(39))
                                cardInfo.Other2         = dr[39].ToString();
                            if (!dr.IsDBNull(40))
                                cardInfo.Other3         = dr[40].ToString();
                            if (!dr.IsDBNull(41))
                                cardInfo.CreateShoptype = dr[41].ToString();
                            if (!dr.IsDBNull(42))
                                cardInfo.CreateBranch   = dr[42].ToString();
                            if (!dr.IsDBNull(43))
                                cardInfo.CreateID       = dr[43].ToString();
                            // Column 47 is the last one read; a result with fewer columns throws
                            // at the first missing ordinal, and the whole lookup reports failure.
                            if (!dr.IsDBNull(44))
                                cardInfo.CreateDate     = dr.GetDateTime(44);
                            if (!dr.IsDBNull(45))
                                cardInfo.LastUpgrade    = dr[45].ToString();
                            if (!dr.IsDBNull(46))
                                cardInfo.OperID         = dr[46].ToString();
                            if (!dr.IsDBNull(47))
                                cardInfo.OperDate       = dr.GetDateTime(47);
                        }
                        else
                        {
                            // No row means the card number matched nothing; the result gets State
                            // false and the not-found message.
                            cardInfo.State = false;
                            cardInfo.Message = "没有找到该卡号的账户信息";
                        }
                        #endregion
                    }
                }
            }
            catch (Exception err)
            {
                // Handled as in GetSavingCardInfo: the exception is logged, State is set to false
                // and the message is replaced, while fields already copied from the row remain.
                GlobalHelper._Global.ZF_WriteErr("Utility.Global", "GetData() 读取客户计分器配置西染吧失败" + err.ToString());
                cardInfo.State = false;
                cardInfo.Message = "数据库没有储值卡信息记录";
            }
        }
    }
}
