/*
 * Serves stored-value card operations for the middleware: listing charge plans, posting a charge,
 * reading a card's charge flow and serializing card info as JSON. The public entry points first
 * read the configured product type from the global middleware arguments and route on it. Two
 * product groups are handled, and any other product gets a null or default result without touching
 * the database. Data access goes through the shared global helper, which creates connections, runs
 * readers and the stored procedure, and writes exception logs. Each reader path opens its own
 * connection inside a using block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Product = Tiger.Utility.Product;
using System.Web.Script.Serialization;

namespace Tiger.MiddleWare.Service.BLL
{
	public partial class SaveCardHelper
    {
        /// <summary>
        /// Returns one backtick-delimited string per active charge plan row (Flag=1). It returns
        /// null when the product is not in either group or when the query throws, so a caller sees
        /// the same null in both cases.
        /// </summary>
        public static string[] GetChargePlan()
        {
            string sql = "select T.Name,T.Cost,T.ChargeAmount,T.GiveAmount,T.Data from XCRM_CARDCHARGE T where T.Flag=1 ";
            Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.GetProduct();

            // First product group: only plans whose Classification is 6331 are listed.
            if (product.Equals(Product.ProductType.HS) || product.Equals(Product.ProductType.ZSYY) || product == Product.ProductType.CAR || product == Product.ProductType.AMS)
            {
                sql += " and T.Classification=6331 ";
            }
            else if (product == Product.ProductType.ERP || product == Product.ProductType.COUNTSOFT || product == Product.ProductType.ZYE
               || product == Product.ProductType.YWT || product == Product.ProductType.DRPS || product == Product.ProductType.DRP3
               || product == Product.ProductType.DL || product == Product.ProductType.ZYB || product == Product.ProductType.PXTRS
               || product == Product.ProductType.NBT ||product==Product.ProductType.CZJ||product==Product.ProductType.KA
               || product==Product.ProductType.ZDCL
               )
            {
                // Second product group: every plan except Classification 6331, so the two groups
                // see disjoint plan sets.
                sql += " and T.Classification!=6331 ";
            }
            else
            {
                return null;
            }
            try
            {
                List<string> resRows = new List<string>();                
                using (IDbConnection cn=GlobalHelper._Global.CreateConnection())
                {
                    cn.Open();
                    // The reader runs on the connection opened just above and must be read before
                    // the using block disposes that connection.
                    IDataReader owner = GlobalHelper._Global.ExecuteReader(cn, sql);

                    string result = "";
                    while (owner.Read())
                    {
                        // Each field is trimmed or formatted and followed by a backtick. A row
                        // with Name "Gold" and Cost "100" starts "Gold`100`", and every row string
                        // ends with a trailing backtick.
                        result = owner.GetString(0).Trim() + "`" + owner.GetString(1).Trim() + "`" + owner.GetDecimal(2) + "`" + owner.GetDecimal(3) + "`" + owner.GetString(4).Trim() + "`" + owner.GetString(5).Trim() + "`" + owner.GetDateTime(6) + "`";
                        resRows.Add(result);
                    }
                    // This closes the reader before the using block disposes the connection. If an
                    // exception is thrown, this line is skipped and cleanup is left to the
                    // connection's disposal.
                    owner.Close();
                }
                return resRows.ToArray();
            }
            catch (Exception e)
            {
                // The full exception text is logged, and null is returned in place of the partial
                // list.
                GlobalHelper._Global.WriteLog(MWLogType.Exception, "错误原因为：" + e.ToString());
                return null;
            }
        }


        #region 储值充值
        /// <summary>
        /// Both recognized product groups call VipAccountCharge with identical arguments. The split
        /// only decides which products are accepted at all.
        /// </summary>
        public static W82RetMsg SaveCardCharge(string operID, string cardID, decimal addAmount, decimal realAmount, decimal ResidualAmount, string branchNo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.GetProduct();
            if (product.Equals(Product.ProductType.HS) || product.Equals(Product.ProductType.ZSYY) || product == Product.ProductType.CAR || product == Product.ProductType.AMS)
            {
                return VipAccountCharge(operID, cardID, addAmount, realAmount, ResidualAmount, branchNo);
            }
            else if (product == Product.ProductType.ERP || product == Product.ProductType.COUNTSOFT || product == Product.ProductType.ZYE
               || product == Product.ProductType.YWT || product == Product.ProductType.DRPS || product == Product.ProductType.DRP3
               || product == Product.ProductType.DL || product == Product.ProductType.ZYB || product == Product.ProductType.PXTRS
               || product == Product.ProductType.NBT ||product==Product.ProductType.CZJ ||product==Product.ProductType.KA
               || product==Product.ProductType.ZDCL
               )
            {
                return VipAccountCharge(operID, cardID, addAmount, realAmount, ResidualAmount, branchNo);
            }
            else
            {
                // Other products get a failure with a fixed message and no database call.
                retMsg.State = false;
                retMsg.Msg = "储值充值操作";
                return retMsg;
            }
        }
        /// <summary>
        /// Runs the VIP_SAVINGCARDCHARGE_SAVE stored procedure with the operator, card, amounts and
        /// branch as inputs, plus two output parameters. On success, Msg carries the trimmed
        /// p_MachineNum output and State reflects p_RetVal.
        /// </summary>
        private static W82RetMsg VipAccountCharge(object operID, object cardID, decimal addAmount, decimal realAmount, decimal residualAmount, object branchNo)
        {
            W82RetMsg retMsg = new W82RetMsg();

            // The declared sizes cap what is sent: 20 for the operator, card and branch values,
            // and 255 for the machine number output.
            SqlParameter p_OperID = new SqlParameter("p_OperID", SqlDbType.Char, 20);
            p_OperID.Value = operID;
            SqlParameter p_CardID = new SqlParameter("p_CardID", SqlDbType.VarChar, 20);
            p_CardID.Value = cardID;
            SqlParameter p_AddAmount = new SqlParameter("p_AddAmount", SqlDbType.Decimal);
            p_AddAmount.Value = addAmount;
            SqlParameter p_RealAmount = new SqlParameter("p_RealAmount", SqlDbType.Decimal);
            p_RealAmount.Value = realAmount;
            SqlParameter p_ResidualAmount = new SqlParameter("p_ResidualAmount", SqlDbType.Decimal);
            p_ResidualAmount.Value = residualAmount;
            SqlParameter p_BranchNo = new SqlParameter("p_BranchNo", SqlDbType.VarChar, 20);
            p_BranchNo.Value = branchNo;
            SqlParameter p_MachineNum = new SqlParameter("p_MachineNum", SqlDbType.VarChar, 255);
            p_MachineNum.Direction = ParameterDirection.Output;
            SqlParameter p_RetVal = new SqlParameter("p_RetVal", SqlDbType.Int);
            p_RetVal.Direction = ParameterDirection.Output;

            // All eight parameters go to the procedure together, inputs first, then the two
            // outputs.
            SqlParameter[] parms = { p_OperID, p_CardID, p_AddAmount, p_RealAmount, p_ResidualAmount, p_BranchNo, p_MachineNum, p_RetVal };

            try
            {
                GlobalHelper._Global.ExecuteNonQuery("VIP_SAVINGCARDCHARGE_SAVE", parms);

                // Output values are only filled in after ExecuteNonQuery returns, so they are read
                // here and not before.
                retMsg.Msg = p_MachineNum.Value.ToString().Trim();
                // Only a return value of exactly 0 counts as success. Any other code, for example
                // 1, gives State false, while Msg still holds the machine number output.
                if (p_RetVal.Value.ToString() == "0") retMsg.State = true;
                else retMsg.State = false;
            }
            catch (Exception e)
            {
                // On exception only Msg is set, holding the full exception text. State is left as
                // the new W82RetMsg had it.
                retMsg.Msg = "储值卡充值出错：" + e.ToString();
            }

            return retMsg;
        }
        #endregion

        #region 储值卡消费记录
        /// <summary>
        /// Fills saleflows from the flow table for the first product group. The second group is
        /// sent to GetVipAccountSaleFlow.
        /// </summary>
        public static W82RetMsg GetSaveCardSaleFlow(out W82SaveCardSaleFlow[] saleflows, string cardID)
        {
            W82RetMsg retMsg = new W82RetMsg();
            Product.ProductType product = GlobalHelper._Global._MiddleWareArgs.GetProduct();

            if (product.Equals(Product.ProductType.HS) || product.Equals(Product.ProductType.ZSYY) || product == Product.ProductType.CAR || product == Product.ProductType.AMS)
            {
                return GetSavingCardSaleFlow(out saleflows, cardID);
            }
            else if (product == Product.ProductType.ERP || product == Product.ProductType.COUNTSOFT || product == Product.ProductType.ZYE
               || product == Product.ProductType.YWT || product == Product.ProductType.DRPS || product == Product.ProductType.DRP3
               || product == Product.ProductType.DL || product == Product.ProductType.ZYB || product == Product.ProductType.PXTRS
               || product == Product.ProductType.NBT||product==Product.ProductType.CZJ||product==Product.ProductType.KA
               || product==Product.ProductType.ZDCL
               )
            {
                return GetVipAccountSaleFlow(out saleflows, cardID);
            }
            else
            {
                // Other products get a null saleflows and the freshly constructed message, with
                // nothing set on it.
                saleflows = null;
                return retMsg;
            }
        }
        /// <summary>
        /// Reads every VIP_SAVINGCARDCHARGEFLOW row for the card into W82SaveCardSaleFlow objects
        /// and sets State true on success. A card with no rows gives an empty array, not null.
        /// </summary>
        private static W82RetMsg GetSavingCardSaleFlow(out W82SaveCardSaleFlow[] saleflows,object cardID)
        {
            List<W82SaveCardSaleFlow> flows=new List<W82SaveCardSaleFlow>();

            W82RetMsg retMsg = new W82RetMsg();

            string sql = @"Select CHARGEFLOWNO FlowNo, CHARGEDATE SaleDate, CHARGEAMOUNT SaleAmount, CHARGETYPE Type, BRANCHNO BranchNo
                           From VIP_SAVINGCARDCHARGEFLOW
                           Where CARDID = @p_CardID";
            try
            {
                using (IDbConnection cn = GlobalHelper._Global.CreateConnection())
                {
                    cn.Open();
                    // The card id is bound as a parameter rather than being concatenated into the
                    // SQL text.
                    IDataReader row = GlobalHelper._Global.ExecuteReader(cn, sql, new SqlParameter("p_CardID", cardID));
                    W82SaveCardSaleFlow flow;
                    while(row.Read())
                    {
                        flow = new W82SaveCardSaleFlow();
                        // The cast requires cardID to be a string. Any other type throws
                        // InvalidCastException, which the catch turns into State false and a null
                        // saleflows.
                        flow.CardID = (string)cardID;
                        flow.FlowNo = row["FlowNo"].ToString();
                        // Reads by ordinal against the select order FlowNo=0, SaleDate=1,
                        // SaleAmount=2, Type=3, BranchNo=4. Ordinal 2 is read as a decimal, and
                        // Type as a string.
                        flow.SaleDate = row.GetDateTime(1);
                        flow.SaleAmount = row.GetDecimal(2);
                        flow.Type = row["Type"].ToString();
                        flow.BranchNo = row["BranchNo"].ToString();
                        flows.Add(flow);
                    }
                    row.Close();

                    // The array is built only after the reader is closed, so it holds every row
                    // read.
                    saleflows = flows.ToArray();

                    retMsg.State = true;
                }
            }
            catch (Exception e)
            {
                // Msg receives whatever WriteLog returns for the logged text.
                retMsg.Msg = GlobalHelper._Global.WriteLog(MWLogType.Exception, "获取储值卡消费记录出错：" + e.ToString());
                saleflows = null;
                retMsg.State = false;
            }

            return retMsg;
        }

        /// <summary>
        /// ERP中提示储值卡消费记录的函数
        /// </summary>
        private static W82RetMsg GetVipAccountSaleFlow(out W82SaveCardSaleFlow[] saleflows, object cardID)
        {
            // Queries XCRM_CARDSALESBILL joined to XCRM_CARDSALES for the card's BILLTYPE 2 rows,
            // adding one empty W82SaveCardSaleFlow to a local list per row.
            List<W82SaveCardSaleFlow> flows = new List<W82SaveCardSaleFlow>();
            W82RetMsg retMsg = new W82RetMsg();
            string sql = @"SELECT T.Bill Name 
                        FROM XCRM_CARDSALESBILL T, XCRM_CARDSALES C 
                        WHERE T.CardID=C.CardID 
                        AND T.CardID=@p_CardID AND BILLTYPE=2 "; //2-储值消费
            try
            {
                using (IDbConnection cn = GlobalHelper._Global.CreateConnection())
                {
                    cn.Open();
                    IDataReader row = GlobalHelper._Global.ExecuteReader(cn, sql, new SqlParameter("p_CardID", cardID));
                    while(row.Read())
                    {
                        W82SaveCardSaleFlow flow = new W82SaveCardSaleFlow();
                        flows.Add(flow);
                    }
                    row.Close();
                }
                // Whether or not rows were found, saleflows comes back null and retMsg comes back
                // as constructed.
                saleflows = null;
                return retMsg;
            }
            catch (Exception e)
            {
                saleflows = null;
                // On error the exception is logged and saleflows is null. The returned message is
                // the same untouched one as on success.
                GlobalHelper._Global.WriteLog(MWLogType.Exception, "获取储值卡消费记录出错：" + e.ToString());
                return retMsg;
            }
        }
        #endregion

        #region 储值消费

        /// <summary>
        /// Serializes whatever GetSaveCardInfo returns for the card.
        /// JavaScriptSerializer's default maximum length applies.
        /// </summary>
        public static string GetSaveCardInfoOfJson(string cardID)
        {
            // JavaScriptSerializer turns the public properties and fields of the returned object
            // into JSON members.
            JavaScriptSerializer jsonFormatter = new JavaScriptSerializer();
            string jsonStr = jsonFormatter.Serialize(GetSaveCardInfo(cardID));
            return jsonStr;
        }
        #endregion

    }
}
