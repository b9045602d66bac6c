/*
 * Looks up, edits, logs in and pays with member cards, and reads their payment flows, integral and
 * photo from the store database. Each public method checks the product type configured in
 * GlobalHelper._Global._MiddleWareArgs. It sends one group of type values to card-table helpers
 * and a second group to account-table helpers, and it fails any other value with an unsupported
 * message. Each database step gets a new connection from GlobalHelper._Global.GetDBHelper() and
 * opens it itself. Exceptions are turned into a failed result, usually carrying the text returned
 * by WriterErrorLogToDataBase. Some queries bind the card id as a parameter. Others format it into
 * the SQL text after EscapeSqlValue doubles its single quotes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Tiger.Utility.DbAccess;
using Tiger.Utility;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;

using Tiger.MiddleWare.Sql;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.Service.BLL
{
    public class VipCardHelper
    {
        /// <summary>
        /// 会员卡信息查询
        /// </summary>
        /// <param name="cardId">会员卡号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82SaveCardInfo GetVipCardInfo(string cardId)
        {
            // The result object is created here and passed by ref to a private helper, which fills
            // it in place. The caller therefore always gets a non-null object, and State tells
            // success from failure.
            W82SaveCardInfo cardInfo = new W82SaveCardInfo();

            // The first case group reads through VipCardSql.GetVipCardInfo with a bound parameter.
            // The second group reads through VipCardSql.GetVipAccountInfo with the id formatted
            // into the text. Any other product type never touches the database.
            switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
            {
                case (Utility.Product.ProductType)1:
                case (Utility.Product.ProductType)2:
                case (Utility.Product.ProductType)3:
                case (Utility.Product.ProductType)4:
                case (Utility.Product.ProductType)8:
                case (Utility.Product.ProductType)9:
                case (Utility.Product.ProductType)14:
                case (Utility.Product.ProductType)65:
                case (Utility.Product.ProductType)66:
                    // This is not recursion. Passing a ref argument plus a string selects the
                    // private overload that takes (ref W82SaveCardInfo, object).
                    GetVipCardInfo(ref cardInfo, cardId);
                    break;
                case (Utility.Product.ProductType)11:
                case (Utility.Product.ProductType)12:
                case (Utility.Product.ProductType)15:
                case (Utility.Product.ProductType)31:
                case (Utility.Product.ProductType)52:
                case (Utility.Product.ProductType)100:
                    GetVipAccountInfo(ref cardInfo, cardId);
                    break;
                default:
                    cardInfo.State = false;
                    cardInfo.Message = "领锐SMERP中不支持会员卡信息查询";
                    break;
            }

            return cardInfo;
        }

        /// <summary>
        /// Reads only the first row and maps its columns by position: 0 card number, 1 name, 2
        /// mobile, 3 start date, 4 end date, 5 remaining integral, 6 birthday. Columns 1 to 4 and 6
        /// are skipped when NULL. Columns 0 and 5 are read without a NULL check, so a NULL there
        /// throws, and the catch turns it into a failed result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetVipCardInfo(ref W82SaveCardInfo cardInfo, object cardId)
        {
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // The card id is trimmed before binding. For example, " 123 " matches a row
                    // stored as "123".
                    IDataReader readerID = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, VipCardSql.GetVipCardInfo, new IDbDataParameter[] { new SqlParameter(DALSql.CardID, cardId.ToString().Trim()) });

                    // Any rows after the first are ignored. No row means the card is reported as
                    // missing from this database.
                    if (readerID.Read())
                    {
                        cardInfo.CardNo = readerID.GetString(0).Trim();

                        if (!readerID.IsDBNull(1))
                        {
                            cardInfo.CardName = readerID.GetString(1).Trim();
                        }

                        if (!readerID.IsDBNull(2))
                        {
                            cardInfo.Mobile = readerID.GetString(2).Trim();
                        }

                        if (!readerID.IsDBNull(3))
                        {
                            cardInfo.StartDate = readerID.GetDateTime(3);
                        }

                        if (!readerID.IsDBNull(4))
                        {
                            cardInfo.EndDate = readerID.GetDateTime(4);
                        }

                        cardInfo.ResidualIntegral = readerID.GetDecimal(5);

                        if (!readerID.IsDBNull(6))
                        {
                            cardInfo.Birthday = readerID.GetDateTime(6);
                        }

                        // State becomes true only after every column read above has succeeded. A
                        // throw part-way leaves State false through the catch.
                        cardInfo.State = true;
                    }
                    else
                    {
                        cardInfo.State = false;
                        cardInfo.Message = "此卡在您的数据库中不存在，请使用您的门店收银程序 添加卡资料。";
                    }

                    // The reader is closed before the using block disposes the connection it reads
                    // from.
                    readerID.Close();
                }
            }
            catch (Exception ee)
            {
                // The text returned by WriterErrorLogToDataBase becomes the user-facing Message,
                // and State is forced to false.
                cardInfo.Message = GlobalHelper._Global.WriterErrorLogToDataBase("GetVipCardInfo", "会员卡信息查询："
                                     + ee.ToString());
                cardInfo.State = false;

            }
        }

        /// <summary>
        /// This is the account-table variant. The query text comes from string.Format over
        /// VipCardSql.GetVipAccountInfo with the escaped card id, and no parameters are bound. It
        /// reads ten columns by position. It adds card type (5), BirthdayYL (7), remaining integral
        /// (8) and AccountNo (9) to the fields read by the card variant.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetVipAccountInfo(ref W82SaveCardInfo cardInfo, object cardId)
        {
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // EscapeSqlValue runs before formatting, so an id such as O'1 reaches the SQL
                    // as O''1.
                    IDataReader readerID = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, string.Format(VipCardSql.GetVipAccountInfo, EscapeSqlValue(cardId)), null);

                    if (readerID.Read())
                    {
                        cardInfo.CardNo = readerID.GetString(0).Trim();

                        if (!readerID.IsDBNull(1))
                        {
                            cardInfo.CardName = readerID.GetString(1).Trim();
                        }

                        if (!readerID.IsDBNull(2))
                        {
                            cardInfo.Mobile = readerID.GetString(2).Trim();
                        }

                        if (!readerID.IsDBNull(3))
                        {
                            cardInfo.StartDate = readerID.GetDateTime(3);
                        }

                        if (!readerID.IsDBNull(4))
                        {
                            cardInfo.EndDate = readerID.GetDateTime(4);
                        }

                        if (!readerID.IsDBNull(5))
                        {
                            cardInfo.CardType = readerID.GetString(5).Trim();
                        }

                        if (!readerID.IsDBNull(6))
                        {
                            cardInfo.Birthday = readerID.GetDateTime(6);
                        }

                        if (!readerID.IsDBNull(7))
                        {
                            cardInfo.BirthdayYL = readerID.GetString(7).Trim();
                        }

                        if (!readerID.IsDBNull(9))
                        {
                            cardInfo.AccountNo = readerID.GetString(9).Trim();
                        }

                        // The integral is read from index 8 with no NULL check. A NULL there
                        // throws and yields a failed result, even though the earlier fields were
                        // already copied into cardInfo.
                        cardInfo.ResidualIntegral = readerID.GetDecimal(8);

                        cardInfo.State = true;
                    }
                    else
                    {
                        cardInfo.State = false;
                        cardInfo.Message = "此卡在您的数据库中不存在，请使用您的门店收银程序 添加卡资料。";
                    }
                    readerID.Close();
                }
                
            }
            catch (Exception ee)
            {
                cardInfo.Message = GlobalHelper._Global.WriterErrorLogToDataBase("GetVipCardInfo", "会员卡信息查询："
                                     + ee.ToString());
                cardInfo.State = false;

            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="editColumns">修改数据列</param>
        /// <param name="NewCardInfo">新的卡信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditVipCardInfo(string[] editColumns, W82PublicVipInfo NewCardInfo)
        {

            // Input is rejected before the product switch. A null column list, a null info object,
            // an empty card_id or an empty array all return State false without opening a
            // connection.
            W82RetMsg Ret = new W82RetMsg();
            if (editColumns == null || NewCardInfo == null || String.IsNullOrEmpty(NewCardInfo.card_id) || editColumns.Count() == 0)
            {
                Ret.State = false;
                Ret.Msg = "输入参数有误";
                return Ret;
            }

            // The first case group updates table GD_VIP through EditVipInfo. The second group
            // updates GD_VipAccount through EditAccountInfo. Either way, the helper's result
            // object is returned directly.
            switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
            {
                case (Utility.Product.ProductType)1:
                case (Utility.Product.ProductType)2:
                case (Utility.Product.ProductType)3:
                case (Utility.Product.ProductType)4:
                case (Utility.Product.ProductType)8:
                case (Utility.Product.ProductType)9:
                case (Utility.Product.ProductType)14:
                case (Utility.Product.ProductType)65:
                case (Utility.Product.ProductType)66:
                    return EditVipInfo(editColumns, NewCardInfo);
                case (Utility.Product.ProductType)11:
                case (Utility.Product.ProductType)12:
                case (Utility.Product.ProductType)15:
                case (Utility.Product.ProductType)31:
                case (Utility.Product.ProductType)52:
                case (Utility.Product.ProductType)100:
                    return EditAccountInfo(editColumns, NewCardInfo);
                default:
                    Ret.Msg = "领锐SMERP中不支持会员卡信息维护";
                    break;
            }
            // Only the default branch reaches this point. It has already set the unsupported
            // message, and this line marks the failure.
            Ret.State = false;
            return Ret;
        }

        /// <summary>
        /// Builds an UPDATE for GD_VIP from the property names in editColumns, using reflection on
        /// the runtime type of NewCardInfo. Column names are concatenated into the statement text,
        /// while each value is bound as a parameter named after its property. A name with no
        /// matching public property makes GetProperty return null, so GetValue throws, and the
        /// catch reports it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg EditVipInfo(object editColumns, W82PublicVipInfo NewCardInfo)
        {
            W82RetMsg Ret = new W82RetMsg();
            try
            {
                string strEditColumns = "update GD_VIP set ";
                Type t = NewCardInfo.GetType();
                List<SqlParameter> listPar = new List<SqlParameter>();

                // editColumns is typed object here, so it is cast back to string[].
                // EditVipCardInfo always passes its string[] argument, so the cast holds.
                foreach (string n in (string[])editColumns)
                {
                    PropertyInfo proInfo = t.GetProperty(n);
                    object value = proInfo.GetValue(NewCardInfo, null);

                    // The property Mobile is written to column Mobile1, still with parameter
                    // @Mobile. Every other name, after trimming, is used as both the column name
                    // and the parameter name.
                    strEditColumns = strEditColumns + " , " + (n.Trim() == "Mobile" ? "Mobile1" : n.Trim()) + " = @" + n.Trim();

                    if (proInfo.PropertyType == typeof(DateTime))
                    {
                        listPar.Add(new SqlParameter("@" + n.Trim(), bool.Parse(value.ToString()) ? "1900-01-01" : ""));
                    }
                    else
                    {
                        // A null property value is sent as an empty string. Any other value is
                        // sent as its trimmed ToString() text, so numbers and other types travel
                        // as strings.
                        listPar.Add(new SqlParameter("@" + n.Trim(), (value == null ? "" : value.ToString().Trim())));
                    }

                }
                // The card id is bound last as @CardID. Only rows whose VipCardCode equals
                // NewCardInfo.card_id are updated.
                strEditColumns += " where VipCardCode =@CardID";
                listPar.Add(new SqlParameter("@CardID", NewCardInfo.card_id));

                // The connection is opened only after the whole statement and parameter list are
                // built. Reflection errors therefore happen before any database contact.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(conn, strEditColumns, listPar.ToArray());
                }
            }
            catch (Exception ee)
            {
                // Failures are logged under the label EditVipCardInfo, the public entry point, not
                // this helper's own name.
                Ret.Msg = GlobalHelper._Global.WriterErrorLogToDataBase("EditVipCardInfo", "修改卡资料："
                                     + ee.ToString());
                Ret.State = false;
            }

            return Ret;
        }


        /// <summary>
        /// Mirrors EditVipInfo against GD_VipAccount. Column names are used exactly as given, with
        /// no Mobile renaming. The WHERE clause still matches VipCardCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg EditAccountInfo(object editColumns, W82PublicVipInfo NewCardInfo)
        {
            W82RetMsg Ret = new W82RetMsg();
            try
            {
                string strEditColumns = "update GD_VipAccount set ";
                Type t = NewCardInfo.GetType();
                List<SqlParameter> listPar = new List<SqlParameter>();

                foreach (string n in (string[])editColumns)
                {
                    PropertyInfo proInfo = t.GetProperty(n);
                    object value = proInfo.GetValue(NewCardInfo, null);

                    strEditColumns = strEditColumns + " , " + n.Trim() + " = @" + n.Trim();

                    if (proInfo.PropertyType == typeof(DateTime))
                    {
                        listPar.Add(new SqlParameter("@" + n.Trim(), bool.Parse(value.ToString()) ? "1900-01-01" : ""));
                    }
                    else
                    {
                        listPar.Add(new SqlParameter("@" + n.Trim(), (value == null ? "" : value.ToString().Trim())));
                    }

                }
                strEditColumns += " where VipCardCode =@CardID ";
                listPar.Add(new SqlParameter("@CardID", NewCardInfo.card_id));

                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(conn, strEditColumns, listPar.ToArray());
                    // Success is set as soon as ExecuteNonQuery returns without throwing. Its
                    // affected-row count is not checked, so an update that matches zero rows still
                    // reports success.
                    Ret.State = true;

                    Ret.Msg = "修改成功。";
                }
               
            }
            catch (Exception ee)
            {
                Ret.Msg = GlobalHelper._Global.WriterErrorLogToDataBase("EditVipCardInfo", "修改卡资料："
                                     + ee.ToString());
                Ret.State = false;
            }

            return Ret;
        }

        /// <summary>
        /// 会员卡登录
        /// </summary>
        /// <param name="cardId">卡号</param>
        /// <param name="passWord">密码</param>
        /// <param name="pwdType">密码类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg VipLogin(string cardId, string passWord, int pwdType)
        {
            // Both supported case groups call VipCardLogin, so they share one login query family.
            // Only unsupported product types return this method's own failure object.
            W82RetMsg Ret = new W82RetMsg();

            switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
            {
                case (Utility.Product.ProductType)1:
                case (Utility.Product.ProductType)2:
                case (Utility.Product.ProductType)3:
                case (Utility.Product.ProductType)4:
                case (Utility.Product.ProductType)8:
                case (Utility.Product.ProductType)9:
                case (Utility.Product.ProductType)14:
                case (Utility.Product.ProductType)65:
                case (Utility.Product.ProductType)66:
                    return VipCardLogin(cardId, passWord, pwdType);
                case (Utility.Product.ProductType)11:
                case (Utility.Product.ProductType)12:
                case (Utility.Product.ProductType)15:
                case (Utility.Product.ProductType)31:
                case (Utility.Product.ProductType)52:
                case (Utility.Product.ProductType)100:
                    return VipCardLogin(cardId, passWord, pwdType);
                default:
                    Ret.State = false;
                    Ret.Msg = "领锐SMERP中不支持会员卡信息登录";
                    break;
            }

            return Ret;
        }

        /// <summary>
        /// Checks a card password against one of three password columns. pwdType 1, 2 or 3 appends
        /// the suffix Pass1, Pass2 or Pass3 to the text of VipCardSql.LoginVipCard. For example,
        /// pwdType 2 runs LoginVipCard + "Pass2". Any other pwdType, including 0, returns a failure
        /// before any query runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg VipCardLogin(object cardId, object passWord, int pwdType)
        {
            W82RetMsg Ret = new W82RetMsg();
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    string pp = "";

                    switch (pwdType)
                    {
                        case 1:
                            pp = "Pass1";
                            break;
                        case 2:
                            pp = "Pass2";
                            break;
                        case 3:
                            pp = "Pass3";
                            break;
                        default:
                            Ret.State = false;
                            Ret.Msg = "序列号类型号不存在。";
                            return Ret;

                    }


                    // Both the card id and the password are trimmed and bound as parameters,
                    // DALSql.CardID and @Pass. Only the column suffix is concatenated into the SQL
                    // text.
                    object loginResult = GlobalHelper._Global.GetDBHelper().ExecuteScalar(VipCardSql.LoginVipCard + pp, new SqlParameter(DALSql.CardID, cardId.ToString().Trim())
                                                                                        , new SqlParameter("@Pass", passWord.ToString().Trim()));

                    // A match needs a non-null scalar whose trimmed text is not empty.
                    // DBNull.Value.ToString() is empty, so a NULL column value counts as a
                    // mismatch, just as no row does.
                    if (loginResult != null && !string.IsNullOrEmpty(loginResult.ToString().Trim()))
                    {
                        Ret.State = true;
                        Ret.Msg = "登录成功。";
                    }
                    else
                    {
                        Ret.State = false;
                        Ret.Msg = "卡密码不匹配";
                    }
                }
            }
            catch (Exception ee)
            {
                Ret.Msg = GlobalHelper._Global.WriterErrorLogToDataBase("VipCardLogin", "会员卡信息登录："
                                     + ee.ToString());
                Ret.State = false;

            }
            return Ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg VipAccountLogin(object cardId, object passWord, int pwdType)
        {
            W82RetMsg Ret = new W82RetMsg();
            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    string pp = "";

                    switch (pwdType)
                    {
                        case 0:
                            pp = "Pass1";
                            break;
                        case 1:
                            pp = "Pass2";
                            break;
                        case 2:
                            pp = "Pass3";
                            break;
                        default:
                            Ret.State = false;
                            Ret.Msg = "序列号类型号不存在。";
                            return Ret;

                    }


                    object loginResult = GlobalHelper._Global.GetDBHelper().ExecuteScalar(VipCardSql.LoginVipAccount + pp, new SqlParameter(DALSql.CardID, cardId.ToString().Trim())
                                                                                        , new SqlParameter("@Pass", passWord.ToString().Trim()));

                    if (loginResult != null && !string.IsNullOrEmpty(loginResult.ToString()))
                    {
                        Ret.State = true;
                        Ret.Msg = "登录成功。";
                    }
                    else
                    {
                        Ret.State = false;
                        Ret.Msg = "卡密码不匹配";
                    }
                }
            }
            catch (Exception ee)
            {
                Ret.Msg = GlobalHelper._Global.WriterErrorLogToDataBase("VipAccountLogin", "会员卡信息登录："
                                     + ee.ToString());
                Ret.State = false;

            }
            return Ret;
        }

        /// <summary>
        /// 积分支付
        /// </summary>
        /// <param name="accountID">积分账户号</param>
        /// <param name="cardID">卡号</param>
        /// <param name="voucherNo">凭证号(第三方平台的支付流水)</param>
        /// <param name="payDate">付款日期</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="posID">POS号</param>
        /// <param name="payInt">积分消费比</param>
        /// <param name="payAmount">消费集分金额</param>
        /// <param name="operID">操作员</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg VipIntegralPay(string accountID, string cardID, string voucherNo, DateTime payDate, string branchNo, string posID, decimal payInt,
                                                       decimal payAmount, string operID)
        {
            // Integral payment is carried out by LQBHandler. This method only picks the handler by
            // product type and wraps its bool result and out message into a W82RetMsg. The account
            // path also passes accountID and payDate, which the card path does not use.
            try
            {
                string msg = "";

                switch (GlobalHelper._Global._MiddleWareArgs.Product.ProductType)
                {
                    case (Utility.Product.ProductType)1:
                    case (Utility.Product.ProductType)2:
                    case (Utility.Product.ProductType)3:
                    case (Utility.Product.ProductType)4:
                    case (Utility.Product.ProductType)8:
                    case (Utility.Product.ProductType)9:
                    case (Utility.Product.ProductType)14:
                    case (Utility.Product.ProductType)65:
                    case (Utility.Product.ProductType)66:
                        // Object initializer assignments run in order. State is assigned first,
                        // from the handler call that sets msg. Msg is then read after the out
                        // parameter has been written.
                        return new W82RetMsg() { State = LQBHandler.VipInfoIntegralPay(cardID, voucherNo, branchNo, posID, payInt, payAmount, operID, out msg), Msg = msg };
                    case (Utility.Product.ProductType)11:
                    case (Utility.Product.ProductType)12:
                    case (Utility.Product.ProductType)15:
                    case (Utility.Product.ProductType)31:
                    case (Utility.Product.ProductType)52:
                    case (Utility.Product.ProductType)100:
                        W82RetMsg Ret = new W82RetMsg();
                        Ret.State = LQBHandler.VipAccountInfoIntegralPay(accountID, cardID, payDate, voucherNo, branchNo, posID, payInt, payAmount, operID, out msg);
                        Ret.Msg = msg;
                        return Ret;
                    default:
                        W82RetMsg retin = new W82RetMsg();
                        retin.State = false;
                        retin.Msg = "领锐SMERP中不支持会员卡积分支付";
                        return retin;
                }
            }
            catch (Exception ex)
            {
                W82RetMsg retin = new W82RetMsg();
                // Only exceptions thrown while dispatching or inside LQBHandler reach here. The
                // logged text becomes Msg.
                retin.Msg = GlobalHelper._Global.WriterErrorLogToDataBase("VipIntegralPay", ex.ToString());
                return retin;
            }
        }

        /// <summary>
        /// 获取会员卡流水
        /// </summary>
        /// <param name="payflows">会员卡流水</param>
        /// <param name="cardID">会员卡号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg GetVipCardPayFlow(out W82VipCardPayFlow[] payflows, string cardID)
        {
            // Lists every flow row returned by VipCardSql.GetVipCardFlow for the escaped card id.
            // Each row is mapped by position to branch number, flow number, member number, pay
            // date and sale amount. None of the five columns is NULL-checked, so a NULL anywhere
            // throws and fails the whole call.
            IDataReader readerID;

            List<W82VipCardPayFlow> listPayFlow = new List<W82VipCardPayFlow>();
            W82VipCardPayFlow model;
            W82RetMsg ret;

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    readerID = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, String.Format(VipCardSql.GetVipCardFlow, EscapeSqlValue(cardID)), null);

                    while (readerID.Read())
                    {
                        model = new W82VipCardPayFlow();

                        model.BranchNo = readerID.GetString(0).Trim();
                        model.FlowNO = readerID.GetString(1).Trim();
                        // The member number is copied as read, without the Trim applied to the two
                        // preceding string columns.
                        model.VipNo = readerID.GetString(2);

                        model.PayDate = readerID.GetDateTime(3);
                        model.SaleAmount = readerID.GetDecimal(4);

                        listPayFlow.Add(model);
                    }

                    readerID.Close();
                }

                // Zero matching rows still succeed, with an empty array and State true.
                payflows = listPayFlow.ToArray();

                ret = new W82RetMsg();
                ret.State = true;

                return ret;
            }
            catch (Exception ee)
            {
                // The out parameter must be assigned on every path. null here lets callers tell a
                // failed read apart from an empty but successful one.
                payflows = null;
                return new W82RetMsg() { Msg = GlobalHelper._Global.WriterErrorLogToDataBase("GetVipCardFlow", "获取会员卡流水："
                     + ee.ToString()) };
            }
        }

        /// <summary>
        /// 修改卡积分
        /// </summary>
        /// <param name="custID">客户号</param>
        /// <param name="flowNo">积分流水号</param>
        /// <param name="cardID">会员卡号</param>
        /// <param name="integral">积分量</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82NewRetMsg EditVipCardIntegral(string custID, string flowNo, string cardID, decimal integral)
        {
            // Decides whether cardID should match the AccountNo column or the VipCardCode column,
            // checks that an integral record exists, and then runs the update statement inside a
            // transaction. The scalar the statement returns is handed back as RetValue.
            string sql;
            IDbTransaction tran = null;
            object obj;
            bool byAccountNo = false;
            try
            {
                // Only an 11-character id starting with "9" is tested as an account number. For
                // example, "91234567890" is counted through GetVipCardFlow13, while "81234567890"
                // or a 10-character id goes straight to the VipCardCode check.
                if (!String.IsNullOrEmpty(cardID) && cardID.Length == 11 && cardID.Substring(0, 1) == "9")
                {
                    obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar(String.Format(VipCardSql.GetVipCardFlow13, EscapeSqlValue(cardID.Trim())), null);

                    // Convert.ToInt32 turns a null scalar into 0. A count of 0 therefore leaves
                    // byAccountNo false, and a count above 1 stops the call before any update.
                    int a1 = Convert.ToInt32(obj);
                    if (a1 > 1)
                    {
                        return new W82NewRetMsg() { State = false, Message = "此卡积分有多余一条资料，请联系客服人员" };
                    }

                    if (a1 == 1)
                    {
                        byAccountNo = true;
                    }
                }

                if (!byAccountNo)
                {
                    // This check runs only on the VipCardCode path. A count of 0 ends the call
                    // here. A null cardID reaches Trim() at this point and throws, which the catch
                    // reports.
                    if (Convert.ToInt32(GlobalHelper._Global.GetDBHelper().ExecuteScalar(String.Format(VipCardSql.CheckIntegral, EscapeSqlValue(cardID.Trim())), null)) == 0)
                    {
                        return new W82NewRetMsg() { State = false, Message = "请确认此客户积分是否存在或为正确的积分" };
                    }
                }

                // Only the column name is formatted into the template. The card value is still
                // bound as a parameter below, so the same template serves both lookup modes.
                sql = String.Format(VipCardSql.GetVipCardFlow12, byAccountNo ? "AccountNo" : "VipCardCode");

                // The helper returns a transaction already tied to its own connection. The two
                // using blocks dispose the transaction and that connection once the block ends,
                // including on a throw.
                tran = GlobalHelper._Global.GetDBHelper().GetTransaction();

                using (tran.Connection)
                using (tran)
                {
                    obj = GlobalHelper._Global.GetDBHelper().ExecuteScalar(tran, sql, new SqlParameter[]{new SqlParameter(DALSql.CardID, cardID),
                                                                                                 new SqlParameter("@CustID", custID),
                                                                                                 new SqlParameter("@FlowNO", flowNo),
                                                                                                 new SqlParameter("@CashAmount", integral)});
                    // Commit is reached only if ExecuteScalar did not throw. It happens before the
                    // result is inspected, so a null scalar still commits whatever the statement
                    // did.
                    tran.Commit();
                }

                if (obj == null)
                {
                    return new W82NewRetMsg() { State = false, RetValue = "", Message = "修改卡积分失败" };
                }
                else
                {
                    // A non-null scalar is returned as text in RetValue, with State true.
                    return new W82NewRetMsg() { State = true, RetValue = obj.ToString(), Message = "成功" };
                }

            }
            catch (Exception ee)
            {
                return new W82NewRetMsg() { Message = GlobalHelper._Global.WriterErrorLogToDataBase("EditVipCardIntegral", "修改卡积分："
                                     + ee.ToString()) };


            }

        }

        /// <summary>
        /// 获取会员图片
        /// </summary>
        /// <param name="cardID">卡号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetItemImageMsg GetVipImage(string cardID)
        {
            // Reads the member photo for cardID, which is bound untrimmed. The first matching row
            // returns at once with State true. ExistsImage is set only when the Image column holds
            // a value. No row falls through to a not-found message.
            W82RetItemImageMsg imageInfo = new W82RetItemImageMsg();

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    IDataReader reader = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, VipCardSql.GetVipCardImage, 
                                                                                          new SqlParameter(DALSql.CardID, cardID));
                    if (reader.Read())
                    {
                        imageInfo = new W82RetItemImageMsg();

                        imageInfo.State = true;
                        imageInfo.Message = "获取成功";

                        // The expression parses as (reader["Image"] is DBNull) == false. The image
                        // is copied only for non-NULL values, and "as byte[]" yields null if the
                        // column holds another type.
                        if (reader["Image"] is DBNull == false)
                        {
                            imageInfo.Image1Value = reader["Image"] as byte[];
                            imageInfo.ExistsImage = true;
                        }

                        // A NULL ModifyDateTime becomes an empty string, because
                        // DBNull.Value.ToString() returns "".
                        imageInfo.UpdateTime = reader["ModifyDateTime"].ToString().Trim();

                        return imageInfo;
                    }
                }

                // Reached only when the query returned no row. The fresh object carries just the
                // message, with every other field at its default.
                imageInfo = new W82RetItemImageMsg() { Message = "没有找到此会员的图片" };
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch does not call WriterErrorLogToDataBase. It
                // returns ex.Message directly in the result.
                imageInfo = new W82RetItemImageMsg()
                {
                    State = false,
                    Message = "获取用户图片时出现问题，错误信息为" + ex.Message
                };
            }

            return imageInfo;
        }

        /// <summary>
        /// 转义拼入SQL语句的值中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns></returns>
        private static string EscapeSqlValue(object value)
        {
            // Doubles every single quote for values placed into SQL text with string.Format. For
            // example, "A'B" becomes "A''B". A null value becomes an empty string, because
            // Convert.ToString returns "" for a null object and the ?? covers any null result.
            return (Convert.ToString(value) ?? "").Replace("'", "''");
        }
    }
}
