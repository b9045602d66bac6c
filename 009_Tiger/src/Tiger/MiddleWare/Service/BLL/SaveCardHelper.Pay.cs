/*
 * Updates columns of a stored-value card row and records a card payment through a database
 * procedure, each inside its own transaction on the shared global connection. Both public methods
 * first read the product type from the middleware arguments. EditSaveCardInfo uses that type to
 * pick which card table to update. SaveCardPay only checks that the type is in its supported list
 * and then hands off to the private SavingCardPay. Every outcome comes back in a W82RetMsg, whose
 * State flags success and whose Msg carries a validation text, the procedure's message or the
 * exception text.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using Tiger.Utility;
using Product = Tiger.Utility.Product;
using Tiger.MiddleWare.Models;
using System.Runtime.CompilerServices;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class SaveCardHelper
    {
        /// <summary>
        /// 编辑储蓄卡信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditSaveCardInfo(string columnsNames, string columnsValues, string cardID)
        {
            W82RetMsg retMsg = new W82RetMsg();
            // Blank column names, values or card ID stop here with State false, before any SQL is
            // built or the database is touched.
            if (string.IsNullOrWhiteSpace(columnsNames))
            {
                retMsg.State = false;
                retMsg.Msg = "参数为空";
                return retMsg;
            }
            if (string.IsNullOrWhiteSpace(columnsValues))
            {
                retMsg.State = false;
                retMsg.Msg = "参数为空";
                return retMsg;
            }
            if (string.IsNullOrWhiteSpace(cardID))
            {
                retMsg.State = false;
                retMsg.Msg = "卡号为空";
                return retMsg;
            }
            // Names and values are parallel tab-separated lists paired by position, so the nth
            // name receives the nth value.
            string[] columnsArray = columnsNames.Split('\t');
            if (columnsArray == null || columnsArray.Count() <= 0)
            {
                retMsg.State = false;
                retMsg.Msg = "列名为空";
                return retMsg;
            }
            string[] valueArray = columnsValues.Split('\t');
            if (valueArray == null || valueArray.Count() <= 0)
            {
                retMsg.State = false;
                retMsg.Msg = "列值为空";
                return retMsg;
            }
            // For example "Name\tPhone" with the single value "A" gives 2 names against 1 value
            // and is rejected with no update.
            if (columnsArray.Count() != valueArray.Count())
            {
                retMsg.State = false;
                retMsg.Msg = "参数个数不一致";
                return retMsg;
            }
            string sqlCmd = "";
            List<SqlParameter> parms = new List<SqlParameter>();

            // The table name depends on the product family: some products use T_SavingCard, others
            // T_SaveCard, and any product not listed gets an unsupported-operation message.
            Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.GetProductType();
            switch (productType)
            {
                case Product.ProductType.亚微B1:
                case Product.ProductType.亚微CA:
                case Product.ProductType.昆微B2:
                case Product.ProductType.亚微CC:
                case Product.ProductType.昆微B1:
                case Product.ProductType.昆微CA:
                case Product.ProductType.亚微融信CA:
                case Product.ProductType.亚微融信B2:
                case Product.ProductType.亚微融信B1:
                    sqlCmd += "UPDATE T_SavingCard SET ";
                    break;
                case Product.ProductType.川微B1:
                case Product.ProductType.川微CC:
                case Product.ProductType.亚微融信CC:
                case Product.ProductType.川微CA:
                case Product.ProductType.川微B2:
                case Product.ProductType.亚微融信_三方通道RS:
                    sqlCmd += "UPDATE T_SaveCard SET ";
                    break;
                default:
                    retMsg.State = false;
                    retMsg.Msg = "当前产品不支持该操作";
                    return retMsg;
            }
            // A blank column name is skipped along with its value. For "Name\t\tPhone" with values
            // "A\tB\tC", only Name=A and Phone=C are set and B is dropped.
            for (int i = 0; i < columnsArray.Count(); i++)
            {
                if (!string.IsNullOrWhiteSpace(columnsArray[i]))
                {
                    // The anchored \w+ pattern admits only letters, digits and underscores, and it
                    // is checked before the name is concatenated into the SQL text. The first name
                    // that fails aborts the whole edit.
                    if (!Regex.IsMatch(columnsArray[i], @"^\w+\z"))
                    {
                        retMsg.State = false;
                        retMsg.Msg = "列名无效";
                        return retMsg;
                    }
                    // Each column name doubles as its parameter name, so a repeated column
                    // produces two parameters with the same name.
                    sqlCmd += columnsArray[i] + "=@" + columnsArray[i] + ",";
                    parms.Add(new SqlParameter("@" + columnsArray[i], valueArray[i]));
                }
            }

            parms.Add(new SqlParameter("@CardID", cardID));
            // Trims the trailing comma and adds the key filter. For "Name\tPhone" this yields
            // "UPDATE T_SaveCard SET Name=@Name,Phone=@Phone WHERE CardID = @CardID".
            sqlCmd = sqlCmd.Substring(0, sqlCmd.Length - 1) + " WHERE CardID = @CardID";

            #region 事务 执行 修改储蓄卡信息
            IDbTransaction sqlTransaction = null;
            try
            {
                // The transaction is created on the global connection, and the update runs inside
                // it and is committed before the method returns.
                sqlTransaction = GlobalHelper.DALHelper.CreatTransaction(GlobalHelper._Global.SqlConnection);
                GlobalHelper.DALHelper.ExecuteNonQueryEx(GlobalHelper._Global.SqlConnection, sqlTransaction, sqlCmd, parms.ToArray());
                sqlTransaction.Commit();
                return retMsg;

            }
            catch (Exception ex)
            {
                // The full exception text goes into Msg. Rollback is attempted only if the
                // transaction was created, since CreatTransaction itself may have thrown.
                retMsg.Msg = "执行失败\n" + ex.ToString();
                if (sqlTransaction != null)
                {
                    sqlTransaction.Rollback();
                }
                retMsg.State = false;
                return retMsg;
            }
            #endregion

        }
        /// <summary>
        /// Public entry for a card payment. It gates on product type, then forwards all arguments
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg SaveCardPay(string accountId, string cardId, string payDate, string voucherNo, string branchNo, decimal payAmt, decimal residualAmount, string pwd)
        {
            W82RetMsg retMsg = new W82RetMsg();
            Product.ProductType productType = GlobalHelper._Global._MiddleWareArgs.GetProductType();
            switch (productType)
            {
                case Product.ProductType.亚微B1:
                case Product.ProductType.亚微CA:
                case Product.ProductType.昆微B2:
                case Product.ProductType.亚微CC:
                case Product.ProductType.昆微B1:
                case Product.ProductType.昆微CA:
                case Product.ProductType.川微B1:
                case Product.ProductType.川微CC:
                case Product.ProductType.亚微融信CA:
                case Product.ProductType.亚微融信CC:
                case Product.ProductType.川微CA:
                case Product.ProductType.川微B2:
                case Product.ProductType.亚微融信B2:
                case Product.ProductType.亚微融信B1:
                case Product.ProductType.亚微融信_三方通道RS:
                    // Every supported product, whichever card table it uses, goes through the same
                    // PROC_SaveCardPay call.
                    return SavingCardPay(accountId, cardId, payDate, voucherNo, branchNo, payAmt, residualAmount, pwd);
                default:
                    retMsg.State = false;
                    retMsg.Msg = "当前产品不支持该操作";
                    return retMsg;
            }
           
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg SavingCardPay(object accountId, object cardId,
            object payDate, object voucherNo, object branchNo, decimal payAmt,
            decimal residualAmount, object pwd)
        {
            IDbTransaction sqlTransaction = null;
            W82RetMsg retMsg = new W82RetMsg();
            try
            {
                // The Char length is sized from the card ID and password strings themselves.
                // VoucherNo and BranchNo use fixed lengths of 14 and 6.
                SqlParameter paraCardID = new SqlParameter("@CardID", System.Data.SqlDbType.Char, cardId.ToString().Length);
                SqlParameter paraVoucherNo = new SqlParameter("@VoucherNo", System.Data.SqlDbType.Char, 14);
                SqlParameter paraPayAmt = new SqlParameter("@PayAmt", System.Data.SqlDbType.Decimal);
                SqlParameter paraPayDate = new SqlParameter("@PayDate", System.Data.SqlDbType.DateTime);
                SqlParameter paraResidualAmount = new SqlParameter("@ResidualAmount", System.Data.SqlDbType.Decimal);
                SqlParameter paraReturnValue = new SqlParameter("@ReturnValue", System.Data.SqlDbType.Int);
                SqlParameter paraMsg = new SqlParameter("@Msg", System.Data.SqlDbType.VarChar, 512);
                SqlParameter paraBranchNo = new SqlParameter("@BranchNo", System.Data.SqlDbType.Char, 6);
                paraCardID.Value = cardId.ToString();
                paraVoucherNo.Value = voucherNo.ToString();
                paraPayAmt.Value = payAmt;
                // payDate arrives as an object, usually a string, and is converted to DateTime
                // only when the command executes.
                paraPayDate.Value = payDate;
                // @ResidualAmount, @ReturnValue and @Msg are filled in by the procedure. Only
                // @ReturnValue and @Msg are read back afterwards.
                paraResidualAmount.Direction = ParameterDirection.Output;
                paraReturnValue.Direction = ParameterDirection.Output;
                paraMsg.Direction = ParameterDirection.Output;
                paraBranchNo.Value = branchNo.ToString();

                SqlParameter paraPwd = new SqlParameter("@PassWordOCX", System.Data.SqlDbType.Char, pwd.ToString().Length);//报盘密码
                paraPwd.Value = pwd.ToString();
                SqlParameter[] parms = {  paraCardID ,paraPayAmt,paraPwd,paraVoucherNo,
                    paraPayDate,paraResidualAmount,paraReturnValue,paraMsg,paraBranchNo};

                sqlTransaction = GlobalHelper.DALHelper.CreatTransaction(GlobalHelper._Global.SqlConnection);
                GlobalHelper.DALHelper.ExecuteNonQueryEx(GlobalHelper._Global.SqlConnection, sqlTransaction, "PROC_SaveCardPay", parms);
                // Msg is taken from the procedure on both the commit and the rollback path. A
                // DBNull output becomes an empty string.
                retMsg.Msg = paraMsg.Value.ToString();

                // Any nonzero return value counts as success and is committed. Exactly "0" rolls
                // the payment back and sets State to false.
                if (paraReturnValue.Value.ToString() != "0")
                {
                    retMsg.State = true;
                    sqlTransaction.Commit();
                }
                else
                {
                    sqlTransaction.Rollback();
                    retMsg.State = false;
                }
                return retMsg;
            }
            catch (Exception ex)
            {
                // On exception, Msg gets the exception text and the transaction is rolled back if
                // it exists. State is not assigned on this path.
                retMsg.Msg = "调储蓄卡现金支付失败,原因:" + ex.ToString();
                if (sqlTransaction != null)
                {
                    sqlTransaction.Rollback();
                }
                return retMsg;
            }
        }
    }
}
