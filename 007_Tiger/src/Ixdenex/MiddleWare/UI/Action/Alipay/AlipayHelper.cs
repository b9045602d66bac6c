/*
 * Saves the Alipay channel settings held in _AlipayInfo by joining prebuilt SQL fragments into one
 * batch string, some of them formatted with the record's WX_ID and its values. An existing record
 * (WX_ID above zero) gets per-field update statements. A WX_ID of zero or less takes the
 * insert-new-services statement instead. The batch is then sent in one ExecWith call on a
 * transaction from OpenWith. Any exception becomes a Chinese error text returned through the ref
 * message with a false result.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Web;

using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;

using Tiger.Utility;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.UI.Action.Alipay
{
    internal partial class AlipayHelper
    {
        /// <summary>
        /// Returns true only when the batch executes without throwing; message is written only on
        /// failure, so on success it keeps whatever the caller passed in.
        /// </summary>
        public bool SaveAlipaySetting(ref string message)
        {
            bool result = false;
            try
            {
                StringBuilder strSql = new StringBuilder();
                var productId = GlobalHelper._Global._MiddleWareArgs.Get_Product_Type();
                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_AlipayTable);
                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_Setting1);
                // Booleans are written as 1 or 0 into the format placeholders, while string values
                // go through EscapeSqlValue because they are spliced straight into the SQL text.
                strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_OpenInterface_AD, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsOpenInterface ? 1 : 0));
                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_RefundRule);
                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_Setting2);
                strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_AlipayNid, _AlipayInfo.WX_ID, EscapeSqlValue(_AlipayInfo.WX_AppID)));
                strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_AlipayPublicKey, _AlipayInfo.WX_ID, EscapeSqlValue(_AlipayInfo.WX_PublicKey)));
                strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_AppPrivateKey, _AlipayInfo.WX_ID, EscapeSqlValue(_AlipayInfo.WX_PrivateKey)));
                strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_AlipayIsDelete, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsLock ? 1 : 0));

                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_DefaultServer);
                // A WX_ID of zero or less is treated as a new record, so none of the per-field
                // update statements below are added for it.
                if (_AlipayInfo.WX_ID > 0)               //修改商户号处理逻辑
                {
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_IsWX, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsWX ? 1 : 0));
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_NickName, _AlipayInfo.WX_ID, EscapeSqlValue(_AlipayInfo.WX_ServeName)));
                    // SixPenny and Tiger editions use a fixed member-join statement that does
                    // not take the entered value.
                    if (productId == ProductType.SixPenny || productId == ProductType.Tiger)
                    {
                        strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_Update_MemberCanJoin2);
                    }
                    else
                    {
                        // The stored value is one less than the entered one, for example a
                        // WX_MemberCanJoin of 2 is written as 1.
                        strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_MemberCanJoin, _AlipayInfo.WX_ID, _AlipayInfo.WX_MemberCanJoin - 1));
                    }
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_ServeCode, _AlipayInfo.WX_ID, EscapeSqlValue(_AlipayInfo.WX_ServeCode)));
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_IsWeiXinAgentpay, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsWeiXinAgentpay ? 1 : 0));
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_IsOLAppWithdraw, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsOLAppWithdraw ? 1 : 0));
                }
                else                                    //添加新商户方法处理
                {
                    strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_Insert_NewServices);
                }
                strSql.Append(Tiger.MiddleWare.UI.Action.Alipay.Global.const_sql_AlipaySetting._SQL_OnlineDining);
                // This check does not depend on WX_ID, so for the product types it accepts, these
                // two statements are added for new and existing records alike.
                if (Tiger.Utility.PreSaleHelper.IsMasterAgentPay(GlobalHelper._Global._MiddleWareArgs.Get_Product_Type()))
                {
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_IsWeiXinAgentpay, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsWeiXinAgentpay ? 1 : 0));
                    strSql.Append(string.Format(Global.const_sql_AlipaySetting._SQL_IsOLAppWithdraw, _AlipayInfo.WX_ID, _AlipayInfo.WX_IsOLAppWithdraw ? 1 : 0));  //定制商家, 是否 保卡提现
                }
                // Every statement built above shares this one transaction and is executed with a
                // single call.
                System.Data.IDbTransaction IDbTran = GlobalHelper._Global.OpenWith();                                        //开启数据库事务操作

                try
                {
                    GlobalHelper._Global.ExecWith(IDbTran, strSql.ToString(), null);                          //使用事务操作

                    result = true;
                }
                catch (Exception Ex)
                {
                    // Reached when executing the batch throws; the full exception text, including
                    // the database error, is passed back to the caller.
                    message = "参数设置数据出错，请联系开发人员查看。\n数据库返回错误提示：" + Ex.ToString();
                    result = false;
                }
            }
            catch (Exception ex)
            {
                // Reached for exceptions thrown before execution, such as while reading the
                // product type, formatting the fragments or opening the transaction.
                message = "交易通道设置操作异常，请联系开发人员查看。\n异常信息如下：" + ex.ToString();
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Doubles each single quote so a quote inside a string stays part of its SQL literal, for
        /// example it's becomes it''s; non-string values, including null, are returned unchanged.
        /// </summary>
        private static object EscapeSqlValue(object value)
        {
            string text = value as string;
            return text == null ? value : text.Replace("'", "''");
        }
    }
}
