/*
 * Exposes stored-value card operations that return a W82NewRetMsg serialized to a string: two
 * top-up entry points and two card-listing queries. Both top-up methods run the same gate sequence
 * before writing through the SaveCardBusiness alias's overloads. The first gate is an optional
 * branch price-restriction check. The second is a management-rule lookup whose result becomes
 * RetValue. The listing methods pick a loader by the product type derived from the global
 * middleware arguments; for three product types GetSavingCardInfo reads cards joined to accounts
 * with a date-overlap query, appending to the caller's list through its ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MobileReport.ClientModels;
using Tiger.Global;
using Tiger.Utility;
using Tiger.Utility.Product;
using Tiger.MiddleWare.Service;
using System.Runtime.CompilerServices;
using LitJson;
using SaveCardBusiness = Tiger.MiddleWare.Service.BLL.SaveCardHelper;


namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>
        /// 储值卡储值
        /// </summary>
        /// <param name="cardId">卡ID</param>
        /// <param name="payAmt">本次付款金额</param>
        /// <param name="voucherNo">单号</param>
        /// <param name="branchNo">门店号</param>
        /// <param name="accountId">账户名</param>
        /// <param name="pwd">密码</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SaveCardPayAndResult(string accountId, string cardId,
        string payDate, string voucherNo, string branchNo, decimal payAmt,decimal residualAmount, string pwd, bool isResult)
        {
            W82NewRetMsg msg = new W82NewRetMsg();
            // The spare-time price check runs only for branches with a price restriction; a
            // failing check returns at once with its State and message, before any rule lookup or
            // database write.
            if(ProductRestrictHelper.HasPriceRestrict(branchNo))
            {
                W82RetMsg priceResult = BaseApplyHelper.IsVipPriceBySpareTime(cardId, branchNo,payDate , payAmt.ToString(), "储值");
                if(!priceResult.State)
                {
                    msg.State=priceResult.State;
                    msg.Message=priceResult.Msg;
                    return GlobalUtil.SerializeObject(msg);
                }
            }


            // A null or empty rule result blocks the top-up; a non-empty one is kept and later
            // serialized into RetValue on every path that reaches the end of the method.
            string  retValue =BaseRuleHelper.GetCompOperID("储值卡储值",cardId);
            if (string.IsNullOrEmpty(retValue))
            {
                msg.State = false;
                msg.Message = "由于管理规则限制,该会员无法办理储值";
                return GlobalUtil.SerializeObject(msg);
            }

            //写进数据库
            W82RetMsg retMsg = SaveCardBusiness.SaveCardPay(accountId, cardId,payDate, voucherNo, branchNo, payAmt,residualAmount, pwd);
            // On success State is copied as true. On failure with isResult set, only the write's
            // message is returned. With isResult false the method does not return early, so State
            // keeps its initial value and RetValue is still filled.
            if (retMsg.State)
            {
                msg.State = retMsg.State;
            }
            else
            {
                if (isResult)
                {
                    msg.Message = retMsg.Msg;
                    return GlobalUtil.SerializeObject(msg);
                }
            }

            // retValue is serialized here and the whole message again on return, so RetValue is a
            // JSON string nested inside the outer serialized message.
            msg.RetValue = GlobalUtil.SerializeObject(retValue);
            return GlobalUtil.SerializeObject(msg);

        }
        /// <summary>
        /// 储值卡充值
        /// </summary>
        /// <param name="realAmount">应收金额</param>
        /// <param name="addAmount">增值金额</param>
        /// <param name="ResidualAmount">剩余金额</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SaveCardCharge(string operID, string cardID, decimal addAmount, decimal realAmount, 
        decimal ResidualAmount,string branchNo, bool isResult)
        {
            // Same gate-then-write sequence as SaveCardPayAndResult, but the price check uses the
            // global system date formatted to minutes and realAmount, instead of a caller-supplied
            // date and payment amount.
            W82NewRetMsg msg = new W82NewRetMsg();

            if(ProductRestrictHelper.HasPriceRestrict(branchNo))
            {
                W82RetMsg priceResult = BaseApplyHelper.IsVipPriceBySpareTime(cardID,branchNo,GlobalHelper._Global.SystemDate.ToString("yyyy-MM-dd HH:mm"), realAmount.ToString(), "储值");
                if(!priceResult.State)
                {
                    msg.State=priceResult.State;
                    msg.Message=priceResult.Msg;
                    return GlobalUtil.SerializeObject(msg);
                }
            }

            string  retValue =BaseRuleHelper.GetCompOperID("储值卡储值",cardID);
            if (string.IsNullOrEmpty(retValue))
            {
                msg.State = false;
                msg.Message = "由于管理规则限制,该会员无法办理储值";
                return GlobalUtil.SerializeObject(msg);
            }

            //写进数据库
            W82RetMsg retMsg = SaveCardBusiness.SaveCardCharge(operID, cardID, addAmount, realAmount, ResidualAmount,branchNo);
            // Failure handling mirrors the pay method: only isResult true returns early with the
            // write's message; otherwise the rule result is still attached below.
            if (retMsg.State)
            {
                msg.State = retMsg.State;
            }
            else
            {
                if (isResult)
                {
                    msg.Message = retMsg.Msg;
                    return GlobalUtil.SerializeObject(msg);
                }
            }



            msg.RetValue = GlobalUtil.SerializeObject(retValue);
            return GlobalUtil.SerializeObject(msg);

        }
        /// <summary>
        /// 发卡模块查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSaveCardInfoBySend(string startDate, string endDate)
        {
            W82NewRetMsg msg = new W82NewRetMsg();
            List<W82SaveCardInfo> cards = new List<W82SaveCardInfo>();
            // The product type selects which loader fills cards, and both loaders are called with
            // the flag set to true here; any unlisted type returns immediately with a message and
            // no RetValue.
            switch (GetProductType(GlobalHelper._Global._MiddleWareArgs))
            {
                case ProductType.Pos_Hml:
                case ProductType.Posnew_Hml:
                case ProductType.Posnew_Zjj:
                    if (GetSavingCardInfo(ref cards, startDate, endDate, true))
                        msg.State = true;
                    else
                        msg.State = false;
                    break;
                case ProductType.Pos_Hl:
                case ProductType.Pos_Obdavik:
                case ProductType.Pos_Hml_Fenkuan:
                    if (GetVipAccountInfo(ref cards, startDate, endDate, true))
                        msg.State = true;
                    else
                        msg.State = false;
                    break;
                default:
                    msg.State = false;
                    msg.Message = "暂未实现";
                    return GlobalUtil.SerializeObject(msg);
            }
            // Both listed branches reach this line, so RetValue is set even when the loader
            // reported failure, carrying whatever rows were added before it stopped.
            msg.RetValue = GlobalUtil.SerializeObject(cards);
            return GlobalUtil.SerializeObject(msg);
        }

        /// <summary>
        /// 账户、卡查询,编辑
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSaveCardInfoByEdit(string startDate, string endDate)
        {
            W82NewRetMsg msg = new W82NewRetMsg();
            List<W82SaveCardInfo> cards = new List<W82SaveCardInfo>();
            // Unlike the send-card query, the first branch attaches the list only on success,
            // while the second branch attaches it regardless of the loader's result; the default
            // case leaves RetValue unset but still falls through to the final serialization.
            switch (GetProductType(GlobalHelper._Global._MiddleWareArgs))
            {
                case ProductType.Pos_Hml:
                case ProductType.Posnew_Hml:
                case ProductType.Posnew_Zjj:
                    if (GetSavingCardInfo(ref cards, startDate, endDate, false))
                    {
                        msg.State = true;
                        msg.RetValue = GlobalUtil.SerializeObject(cards);
                    }
                    else
                        msg.State = false;
                    break;
                case ProductType.Pos_Hl:
                case ProductType.Pos_Obdavik:
                case ProductType.Pos_Hml_Fenkuan:
                    if (GetVipAccountInfo(ref cards, startDate, endDate, false))
                        msg.State = true;
                    else
                        msg.State = false;
                    msg.RetValue = GlobalUtil.SerializeObject(cards);
                    break;
                default:
                    msg.State = false;
                    msg.Message = "暂未实现";
                    break;
            }
            return GlobalUtil.SerializeObject(msg);
        }
   
        #region private method
        /// <summary>
        /// Appends one W82SaveCardInfo per matching card row to cards and returns true when the
        /// query completes; any exception is logged and yields false, leaving rows already added in
        /// the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSavingCardInfo(ref List<W82SaveCardInfo> cards, object startDate, object endDate, bool isSendCard)
        {
            IDataReader reader = null;
            W82SaveCardInfo card;
            decimal amount;

            try
            {
                using (var cn = GlobalHelper._Global.GetDbHelper().CreateOpenConnection())
                {
                    // Convert.ToString turns a null object into an empty string, so both
                    // parameters receive strings rather than DBNull on this path.
                    string start = Convert.ToString(startDate);
                    string end = Convert.ToString(endDate);
                    // A card is selected when its validity overlaps the start to end window. It
                    // matches if it starts inside the window, or started earlier and has no end
                    // date or ends on or after start, or ends inside the window. For example, a
                    // card started before start with a null EndDate matches the second clause; one
                    // that ended before start matches none.
                    string sql =
@"select  c.CardNo, a.Name, a.MobileNo, c.StartDate, c.EndDate, c.ResidualAmount from dbo.Sav_Card c
inner join dbo.Sav_Account a on c.AccountID=a.AccountID 
where ((c.StartDate between @start and @end) or
(c.StartDate<@start and (c.EndDate is null or c.EndDate>=@start)) or
(c.EndDate between @start and @end))";

                    IDbCommand cmd = cn.CreateCommand();
                    cmd.CommandText = sql;
                    AddStringParameter(cmd, "@start", start);
                    AddStringParameter(cmd, "@end", end);
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        card = new W82SaveCardInfo();
                        // Column 0 is read without a NULL check, so a NULL card number would
                        // become an empty string; the other text and date columns are set only
                        // when not NULL, leaving the model's defaults otherwise.
                        card.CardNo = reader[0].ToString();
                        if (!reader.IsDBNull(1))
                            card.CardName = reader[1].ToString();
                        if (!reader.IsDBNull(2))
                            card.Mobile = reader[2].ToString();
                        if (!reader.IsDBNull(3))
                            card.StartDate = Convert.ToDateTime(reader[3]);
                        if (!reader.IsDBNull(4))
                            card.EndDate = Convert.ToDateTime(reader[4]);
                        // A NULL ResidualAmount converts to an empty string, which TryParse
                        // rejects, so such a row is still added but flagged with State false and
                        // the error message.
                        amount = 0;
                        if (decimal.TryParse(reader[5].ToString(), out amount))
                        {
                            card.ResidualAmount = amount;
                            card.State = true;
                        }
                        else
                        {
                            card.Message = "数据错误";
                            card.State = false;
                        }
                        cards.Add(card);
                    }
                    // The reader is closed inside the using block, before the connection it reads
                    // from is disposed.
                    reader.Close();
                    return true;
                }
            }
            catch (Exception er)
            {
                GlobalHelper._Global.Writelog("SaveCardHelper>>GetSavingCardInfo", "查询储值卡异常" + er.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds a named string parameter and sends DBNull for a null value, so the date values
        /// travel as parameters instead of being concatenated into the SQL text.
        /// </summary>
        private static void AddStringParameter(IDbCommand cmd, string name, string value)
        {
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.DbType = DbType.String;
            p.Value = (object)value ?? DBNull.Value;
            cmd.Parameters.Add(p);
        }
        #endregion
    }
}
