/*
 * Reads sale-flow records for a card and returns them as JSON, taking them from one of two tables
 * chosen by the configured product type. GetSaveCardAddMoneyFlowOf20150410 sends each call to
 * GetVipAccountSaleFlow or GetSaveCardSaleFlow. Each of those builds a filtered SQL query, maps
 * every row into a W82NewSaveCardSaleFlow, and serializes the list into the RetValue of a
 * W82NewRetMsg. It then serializes that envelope as well. On any exception a reader logs the error
 * and returns an envelope with State false, while an unmatched product type returns an empty
 * string.
 */
using System;
using Tiger.MiddleWare.Models;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {

        /// <summary>
        /// Reads w82_savecard_sale_flow rows whose tx_type_no is R3 or R5. Each row gets its card
        /// name from w82_card_class, matched on three characters of card_id starting at the second,
        /// so card_id "A123456" looks up class "123". Rows with no matching class keep a null card
        /// name because of the left join.
        /// </summary>
        private static string GetSaveCardSaleFlow(object cardID, object startDate, object endDate)
        {
            try
            {
                using (System.Data.IDbConnection conn = GlobalHelper._Global.GetDbConnection())
                {
                    // The connection must be open before ExecuteReader, and the using block closes
                    // it again on both the success and the exception path.
                    conn.Open();
                    var sql = "select a.card_id,a.branch_no,b.card_name,a.oper_date,a.flow_no,a.oper_id,a.pay_amt,a.new_card_amt,a.old_card_amt from w82_savecard_sale_flow a left join w82_card_class b on b.card_class = substr(a.card_id,2,3)  where (a.tx_type_no = 'R3' OR a.tx_type_no = 'R5')";
                    // Convert.ToString turns a null object into an empty string, so a null or
                    // empty cardID adds no card filter and every card is returned.
                    if (!string.IsNullOrEmpty(Convert.ToString(cardID)))
                    {
                        // Doubling single quotes keeps the value inside the SQL literal, so O'Neil
                        // is sent as 'O''Neil'.
                        sql += string.Format(" and a.card_id = '{0}'", Convert.ToString(cardID).Replace("'", "''"));
                    }
                    // With both dates present the range is inclusive at both ends. With only one
                    // date the range is open on the other side, and with neither date no date
                    // filter is added. The dates are passed as text for the database to compare
                    // with oper_date.
                    if (!string.IsNullOrEmpty(Convert.ToString(startDate)) && !string.IsNullOrEmpty(Convert.ToString(endDate)))
                    {
                        sql += string.Format(" and a.oper_date between '{0}' and '{1}'", Convert.ToString(startDate).Replace("'", "''"), Convert.ToString(endDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty(Convert.ToString(startDate)))
                    {
                        sql += string.Format(" and a.oper_date >= '{0}'", Convert.ToString(startDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty(Convert.ToString(endDate)))
                    {
                        sql += string.Format(" and a.oper_date <= '{0}'", Convert.ToString(endDate).Replace("'", "''"));
                    }
                    using (var dr = GlobalHelper._Global.ExecuteReader(conn, sql, null))
                    {
                        var list = new System.Collections.Generic.List<W82NewSaveCardSaleFlow>();
                        while (dr.Read())
                        {
                            var model = new W82NewSaveCardSaleFlow();
                            // card_id is read without a DBNull check, unlike every later column.
                            model.card_id = Convert.ToString(dr.GetValue(0));
                            if (!dr.IsDBNull(1))
                                model.branch_no = Convert.ToString(dr.GetValue(1));
                            if (!dr.IsDBNull(2))
                                model.card_name = Convert.ToString(dr.GetValue(2));
                            if (!dr.IsDBNull(3))
                                model.oper_date = dr.GetDateTime(3).ToString("yyyy-MM-dd HH:mm:ss");
                            if (!dr.IsDBNull(4))
                                model.flow_no = (string)dr.GetValue(4);
                            if (!dr.IsDBNull(5))
                                model.oper_id = (string)dr.GetValue(5);
                            if (!dr.IsDBNull(6))
                                model.pay_amt = dr.GetDecimal(6);
                            if (!dr.IsDBNull(7))
                                model.new_card_amt = Convert.ToDecimal(dr.GetValue(7));
                            if (!dr.IsDBNull(8))
                                model.old_card_amt = Convert.ToDecimal(dr.GetValue(8));
                            list.Add(model);
                        }
                        dr.Close();
                        W82NewRetMsg ret = new W82NewRetMsg();
                        ret.State = true;
                        // RetValue holds the list already serialized, so the caller receives a
                        // JSON string nested inside the JSON envelope. When no rows match, State
                        // is still true and RetValue holds an empty list.
                        ret.RetValue = JsonSerialize(list);
                        return JsonSerialize(ret);
                    }
                }

            }
            catch (Exception ex)
            {
                // The full exception goes only to the log; the caller gets a fixed message with no
                // detail.
                GlobalHelper._Global.WriteLog("SaveCardHelper.GetSaveCardSaleFlow", "异常原因：" + ex.ToString());
                W82NewRetMsg ret = new W82NewRetMsg();
                ret.State = false;
                ret.Message = "系统忙，请稍后再试";
                return JsonSerialize(ret);
            }
        }
        /// <summary>
        /// Reads R2 rows from w82_account_sale_flow with the same card and date filters as
        /// GetSaveCardSaleFlow, but without a class join. The columns map onto the shared model
        /// differently: card_no fills card_name, pay_acctno fills flow_no, and branch_no is never
        /// set.
        /// </summary>
        private static string GetVipAccountSaleFlow(object cardID, object startDate, object endDate)
        {
            try
            {
                using (System.Data.IDbConnection conn = GlobalHelper._Global.GetDbConnection())
                {
                    conn.Open();
                    var sql = "select a.card_id,a.card_no,a.oper_date,a.oper_id,a.pay_acctno,a.pay_amt,a.old_amt,a.new_amt from w82_account_sale_flow a where (a.tx_type_no = 'R2') ";
                    if (!string.IsNullOrEmpty(Convert.ToString(cardID)))
                    {
                        sql += string.Format(" and a.card_id = '{0}'", Convert.ToString(cardID).Replace("'", "''"));
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(startDate)) && !string.IsNullOrEmpty(Convert.ToString(endDate)))
                    {
                        sql += string.Format(" and a.oper_date between '{0}' and '{1}'", Convert.ToString(startDate).Replace("'", "''"), Convert.ToString(endDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty(Convert.ToString(startDate)))
                    {
                        sql += string.Format(" and a.oper_date >= '{0}'", Convert.ToString(startDate).Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty(Convert.ToString(endDate)))
                    {
                        sql += string.Format(" and a.oper_date <= '{0}'", Convert.ToString(endDate).Replace("'", "''"));
                    }
                    using (var dr = GlobalHelper._Global.ExecuteReader(conn, sql, null))
                    {
                        var list = new System.Collections.Generic.List<W82NewSaveCardSaleFlow>();
                        while (dr.Read())
                        {
                            var model = new W82NewSaveCardSaleFlow();
                            model.card_id = Convert.ToString(dr.GetValue(0));
                            if (!dr.IsDBNull(1))
                                model.card_name = Convert.ToString(dr.GetValue(1));
                            if (!dr.IsDBNull(2))
                                model.oper_date = dr.GetDateTime(2).ToString("yyyy-MM-dd HH:mm:ss");
                            if (!dr.IsDBNull(3))
                                model.oper_id = Convert.ToString(dr.GetValue(3));
                            if (!dr.IsDBNull(4))
                                model.flow_no = Convert.ToString(dr.GetValue(4));
                            if (!dr.IsDBNull(5))
                                model.pay_amt = dr.GetDecimal(5);
                            // old_amt sits before new_amt in this select, which is the reverse of
                            // the other query, so the column indexes swap here.
                            if (!dr.IsDBNull(6))
                                model.old_card_amt = dr.GetDecimal(6);
                            if (!dr.IsDBNull(7))
                                model.new_card_amt = dr.GetDecimal(7);
                            list.Add(model);
                        }
                        dr.Close();
                        W82NewRetMsg ret = new W82NewRetMsg();
                        ret.State = true;
                        ret.RetValue = JsonSerialize(list);
                        return JsonSerialize(ret);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriteLog("SaveCardHelper.GetVipAccountSaleFlow", "异常原因：" + ex.ToString());
                W82NewRetMsg ret = new W82NewRetMsg();
                ret.State = false;
                ret.Message = "系统忙，请稍后再试";
                return JsonSerialize(ret);
            }
        }
        public static string GetSaveCardAddMoneyFlowOf20150410(string cardID, string startDate, string endDate)
        {
            // The product type is read again on every call, so a change in the middleware
            // arguments affects the next request.
            var pt = GlobalHelper._Global._MiddleWareArgs.GetProductType();
            // The product type decides which table is read (the same two groups as GetSaveCardReplaceLog20150410). These read member accounts.
            if (pt == ProductType.fc_product100 || pt == ProductType.fc_product31 || pt == ProductType.fc_product52 || pt == ProductType.fc_tkpos_zf || pt == ProductType.fc_tkpos_xl || pt == ProductType.fc_product15)
            {
                return GetVipAccountSaleFlow(cardID, startDate, endDate);
            }
            else if (pt == ProductType.fc_product65 || pt == ProductType.fc_product66 || pt == ProductType.fc_fgdsj || pt == ProductType.fc_tkpos_xf_hyk || pt == ProductType.fc_tkpos_xf_cz || pt == ProductType.fc_tkpos_cllhzz || pt == ProductType.fc_product8 || pt == ProductType.fc_product9 || pt == ProductType.fc_product14)
            {
                return GetSaveCardSaleFlow(cardID, startDate, endDate);
            }
            else
            {
                // An unlisted product type gets a bare empty string rather than an envelope, so
                // callers see no State or Message in that case.
                return "";
            }
        }
    }
}
