/*
 * Receives batches of affiliate master data, stock movement records and stock quantities, and
 * writes them into SQL tables, with one static method per kind of record. Every upload method
 * follows the same path. It checks the affiliate number and password through AuthenCheck, rejects
 * a null or empty array, and asks CheckRegister whether the affiliate may go on. It then inserts
 * each array element as one row inside a single transaction and commits. Each outcome is turned
 * into a DCResult by GetResult. A database exception during the inserts is logged, the transaction
 * and its connection are released through ReleaseTransaction, and BadDb is returned to the caller
 * instead of the exception.
 */
using System;
using System.Linq;
using System.Text;
using Tiger.MiddleWare.Models;
using Tiger.Global;
using Tiger.Utility.DbAccess;
using Tiger.MiddleWare.Business;
using System.Data.SqlClient;
using System.Data;
using Tiger.Utility;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// Holds no state; all members are static, and each call works only on its request and the
    /// shared database helper reached through GlobalHelper._Global.
    /// </summary>
    public class JMDUploadDataHelper
    {
        /// <summary>
        /// 上传商品类别
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadClasses(ClassRequest request)
        {
            // Declared outside the try so the catch can hand it to ReleaseTransaction; it stays
            // null if the failure happens before GetTransaction returns, and ReleaseTransaction
            // then does nothing.
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            // Authentication runs before the data check, so a request with a wrong password and an
            // empty ItemClasses array gets AuthenFail, not NoData.
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            // Null and zero-length arrays are both treated as NoData, and no transaction is opened
            // for them.
            if (request.ItemClasses == null || request.ItemClasses.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            // AffiliateNo is passed as both of the first two arguments. A false result returns
            // AuthenFail, and any text the call wrote into errMsgNew is appended to the standard
            // description by the two-argument GetResult.
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                //添加数据
                string sql = @"INSERT INTO [ptm_affiliate_itemclass]
           ([AffiliateNo]
           ,[class_no]
           ,[class_name])
     VALUES
           (@AffiliateNo
           ,@class_no
           ,@class_name)";

                AffiliateClass[] temp = request.ItemClasses;

                // All rows share this one transaction, so the batch stands or falls as a whole: if
                // the third of five inserts throws, Commit is never reached and none of the five
                // rows are committed.
                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                // Elements are inserted in array order with no check for duplicates; a repeated
                // class_no is inserted again unless the table itself rejects it, and such a
                // rejection fails the whole batch.
                for (int i = 0; i < temp.Length; i++)
                {
                    AffiliateClass n = temp[i];
                    // A null class_no or class_name is stored as an empty string rather than SQL
                    // NULL; AffiliateNo always comes from the authenticated request, not from the
                    // element.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("class_no", n.class_no ?? ""),
                        new SqlParameter("class_name", n.class_name ?? "")
                        );
                }

                // Commit is the last database step, and Success is reported only after it returns.
                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                // Any exception from GetTransaction, an insert or Commit lands here; the error is
                // logged to the database and the caller sees BadDb, never the exception itself.
                ReleaseTransaction(trans);
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadTestHelper", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// 上传供应商
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadSuppliers(SupplierRequest request)
        {
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            if (request.Suppliers == null || request.Suppliers.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                //添加数据
                string sql = @"INSERT INTO [ptm_affiliate_supplier]
           ([AffiliateNo]
           ,[sup_no]
           ,[sup_name]
           )
     VALUES
           (@AffiliateNo
           ,@sup_no
           ,@sup_name)";

                AffiliateSupplier[] temp = request.Suppliers;

                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                for (int i = 0; i < temp.Length; i++)
                {
                    AffiliateSupplier n = temp[i];
                    // As with classes, a null sup_no or sup_name becomes an empty string, so these
                    // columns never receive NULL from this path.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("sup_no", n.sup_no ?? ""),
                        new SqlParameter("sup_name", n.sup_name ?? "")
                        );
                }

                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                ReleaseTransaction(trans);
                // The log tag names the method, and the exception text is prefixed with the class
                // name without a separator.
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadSuppliers", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// 上传商品
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadItems(ItemRequest request)
        {
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            // An empty Items array returns NoData before the registration check runs, so
            // CheckRegister is consulted only for non-empty uploads.
            if (request.Items == null || request.Items.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                //添加数据
                string sql = @"INSERT INTO [ptm_affiliate_itemmaster]
           ([AffiliateNo]
           ,[item_no]
           ,[barcode_no]
           ,[unit_no]
           ,[item_name]
           ,[class_no]
           ,[sup_no]
           ,[in_price]
           ,[sale_price]
           ,[vip_price]
           ,[status])
     VALUES
           (@AffiliateNo
           ,@item_no
           ,@barcode_no
           ,@unit_no
           ,@item_name
           ,@class_no
           ,@sup_no
           ,@in_price
           ,@sale_price
           ,@vip_price
           ,0
           )";

                // The status column is not a parameter; every inserted item gets status 0 from the
                // literal in the SQL text.
                AffiliateItem[] temp = request.Items;

                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                for (int i = 0; i < temp.Length; i++)
                {
                    AffiliateItem n = temp[i];
                    // Unlike classes and suppliers, the optional text fields here are sent as
                    // DBNull.Value when null, so they are stored as SQL NULL; item_no and the
                    // three prices are passed as they are.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("item_no", n.item_no),
                        new SqlParameter("barcode_no", n.barcode_no == null ? DBNull.Value : n.barcode_no),
                        new SqlParameter("unit_no", n.unit_no == null ? DBNull.Value : n.unit_no),
                        new SqlParameter("item_name", n.item_name == null ? DBNull.Value : n.item_name),
                        new SqlParameter("class_no", n.class_no == null ? DBNull.Value : n.class_no),
                        new SqlParameter("sup_no", n.sup_no == null ? DBNull.Value : n.sup_no),
                        new SqlParameter("in_price", n.in_price),
                        new SqlParameter("sale_price", n.sale_price),
                        new SqlParameter("vip_price", n.vip_price)
                        );
                }

                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                ReleaseTransaction(trans);
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadItems", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// 上传商品流水
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadJxcflows(JxcflowRequest request)
        {
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            if (request.JxcFlows == null || request.JxcFlows.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                // UploadUnapprovedJxcflows uses the same column list and parameter mapping against
                // unapproved_jxcflow, so a column change here must be made in both methods.
                string sql = @"INSERT INTO [jxcflow]
           ([AffiliateNo]
           ,[branch_no]
           ,[item_no]
           ,[trans_date]
           ,[trans_type]
           ,[supcust_no]
           ,[trans_qty]
           ,[trans_price]
           ,[trans_amt]
           ,[current_costpx]
           ,[current_inpx]
           ,[current_salepx]
           ,[current_stockqty]
           ,[original_com_no])
     VALUES
           (@AffiliateNo
           ,@branch_no
           ,@item_no
           ,@trans_date
           ,@trans_type
           ,@supcust_no
           ,@trans_qty
           ,@trans_price
           ,@trans_amt
           ,@current_costpx
           ,@current_inpx
           ,@current_salepx
           ,@current_stockqty
           ,@original_com_no
           )";

                JxcFlow[] temp = request.JxcFlows;

                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                for (int i = 0; i < temp.Length; i++)
                {
                    JxcFlow n = temp[i];
                    // Parameters are matched to the SQL placeholders by name, so adding them in a
                    // different order from the column list (trans_date near the end here) does not
                    // change what is stored. Only supcust_no is mapped to NULL when missing.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("branch_no", n.branch_no),
                        new SqlParameter("item_no", n.item_no),
                        new SqlParameter("trans_type", n.trans_type),
                        new SqlParameter("supcust_no", n.supcust_no == null ? DBNull.Value : n.supcust_no),
                        new SqlParameter("trans_qty", n.trans_qty),
                        new SqlParameter("trans_price", n.trans_price),
                        new SqlParameter("trans_amt", n.trans_amt),
                        new SqlParameter("trans_date", n.trans_date),
                        new SqlParameter("current_costpx", n.current_costpx),
                        new SqlParameter("current_inpx", n.current_inpx),
                        new SqlParameter("current_salepx", n.current_salepx),
                        new SqlParameter("current_stockqty", n.current_stockqty),
                        new SqlParameter("original_com_no", n.original_com_no)
                        );
                }

                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                ReleaseTransaction(trans);
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadJxcflows", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// 上传未审核流水
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadUnapprovedJxcflows(JxcflowUnapproveRequest request)
        {
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            if (request.UnapprovedJxcFlows == null || request.UnapprovedJxcFlows.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                // Only the target table differs from UploadJxcflows; the two methods run in
                // separate transactions, so a flow uploaded through one is never written to the
                // other table.
                string sql = @"INSERT INTO [unapproved_jxcflow]
           ([AffiliateNo]
           ,[branch_no]
           ,[item_no]
           ,[trans_date]
           ,[trans_type]
           ,[supcust_no]
           ,[trans_qty]
           ,[trans_price]
           ,[trans_amt]
           ,[current_costpx]
           ,[current_inpx]
           ,[current_salepx]
           ,[current_stockqty]
           ,[original_com_no])
     VALUES
           (@AffiliateNo
           ,@branch_no
           ,@item_no
           ,@trans_date
           ,@trans_type
           ,@supcust_no
           ,@trans_qty
           ,@trans_price
           ,@trans_amt
           ,@current_costpx
           ,@current_inpx
           ,@current_salepx
           ,@current_stockqty
           ,@original_com_no
           )";

                UnapprovedJxcFlow[] temp = request.UnapprovedJxcFlows;

                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                for (int i = 0; i < temp.Length; i++)
                {
                    UnapprovedJxcFlow n = temp[i];
                    // supcust_no is the only field turned into SQL NULL when missing; every other
                    // field is passed straight through.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("branch_no", n.branch_no),
                        new SqlParameter("item_no", n.item_no),
                        new SqlParameter("trans_type", n.trans_type),
                        new SqlParameter("supcust_no", n.supcust_no == null ? DBNull.Value : n.supcust_no),
                        new SqlParameter("trans_qty", n.trans_qty),
                        new SqlParameter("trans_price", n.trans_price),
                        new SqlParameter("trans_amt", n.trans_amt),
                        new SqlParameter("trans_date", n.trans_date),
                        new SqlParameter("current_costpx", n.current_costpx),
                        new SqlParameter("current_inpx", n.current_inpx),
                        new SqlParameter("current_salepx", n.current_salepx),
                        new SqlParameter("current_stockqty", n.current_stockqty),
                        new SqlParameter("original_com_no", n.original_com_no)
                        );
                }

                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                ReleaseTransaction(trans);
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadUnapprovedJxcflows", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// 上传库存
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static DCResult UploadStock(StockRequest request)
        {
            IDbTransaction trans = null;
            //认证
            DCResultCode authen = AuthenCheck(request.Auth);
            if (authen != DCResultCode.Success)
            {
                return GetResult(authen);
            }

            if (request.Stocks == null || request.Stocks.Length == 0)
            {
                return GetResult(DCResultCode.NoData);
            }

            //检查是否人为限制
            string errMsgNew = "";
            if (!CheckRegister.ApplyUsersMiddleWare(request.Auth.AffiliateNo, request.Auth.AffiliateNo, ref errMsgNew))
            {
                return GetResult(DCResultCode.AuthenFail, errMsgNew);
            }

            try
            {
                // Each stock entry is inserted as a new row; nothing in this method updates or
                // removes earlier rows for the same branch_no and item_no.
                string sql = @"INSERT INTO [pt_affiliate_stock]
           ([AffiliateNo]
           ,[branch_no]
           ,[item_no]
           ,[stock_qty])
     VALUES
           (@AffiliateNo
           ,@branch_no
           ,@item_no
           ,@stock_qty
           )";

                pt_affiliate_stock[] temp = request.Stocks;

                trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

                for (int i = 0; i < temp.Length; i++)
                {
                    pt_affiliate_stock n = temp[i];
                    // Four values per row, with AffiliateNo again taken from the authenticated
                    // request.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                        new SqlParameter("AffiliateNo", request.Auth.AffiliateNo),
                        new SqlParameter("branch_no", n.branch_no),
                        new SqlParameter("item_no", n.item_no),
                        new SqlParameter("stock_qty", n.stock_qty)
                        );
                }

                trans.Commit();

                return GetResult(DCResultCode.Success);
            }
            catch (Exception Err)
            {
                ReleaseTransaction(trans);
                GlobalHelper._Global.WriterErrorLogToDataBase("UploadStock", "JMDUploadDataHelper" + Err.ToString());
                return GetResult(DCResultCode.BadDb);
            }
        }

        /// <summary>
        /// Cleans up after a failed upload: it disposes the transaction without committing it, then
        /// disposes the connection the transaction ran on. A null transaction means nothing was
        /// opened, and the method returns at once.
        /// </summary>
        private static void ReleaseTransaction(IDbTransaction trans)
        {
            if (trans == null)
            {
                return;
            }
            // The connection is read before the transaction is disposed, so it is still reachable
            // afterwards even if a finished transaction no longer reports it.
            IDbConnection conn = trans.Connection;
            try
            {
                trans.Dispose();
            }
            finally
            {
                // Runs in finally so the connection is disposed even if disposing the transaction
                // throws; a transaction with no connection is skipped.
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        //认证
        private static DCResultCode AuthenCheck(object auth)
        {
            // Returns Param for a missing auth object or an empty AffiliateNo, AuthenFail when no
            // affiliate row matches both number and password, Success when one does, and BadDb
            // when anything throws.
            DCResultCode code;
            try
            {
                if (auth == null)
                {
                    return DCResultCode.Param;
                }
                else if (string.IsNullOrEmpty(((AuthInfo)auth).AffiliateNo))
                {
                    return DCResultCode.Param;
                }

                // Only whether a row exists matters; the UseDate value read here is not examined.
                // The password is matched by equality in SQL, with both values sent as parameters.
                string sql = "select UseDate from affiliate (nolock) where AffiliateNo=@AffiliateNo and AffiliatePassword=@AffiliatePassword";
                // A null scalar means no row matched, for example a correct AffiliateNo paired
                // with a wrong Password.
                if (GlobalHelper._Global.GetDBHelper().ExecuteScalar(sql,
                    new SqlParameter("AffiliateNo", ((AuthInfo)auth).AffiliateNo),
                    new SqlParameter("AffiliatePassword", ((AuthInfo)auth).Password)
                    ) == null)
                {
                    code = DCResultCode.AuthenFail;//不存在
                }
                else
                {
                    code = DCResultCode.Success;//存在
                }
            }
            catch (Exception Ex)
            {
                // An auth argument that is not an AuthInfo makes the cast throw
                // InvalidCastException, which also ends here and yields BadDb rather than Param.
                GlobalHelper._Global.WriterErrorLogToDataBase("EncryptString", "测试错误：" + (Ex.ToString()));
                code = DCResultCode.BadDb;
            }

            return code;
        }

        /// <summary>
        /// Builds the standard result for code and appends errMsg after a comma when it is a
        /// non-empty string: a description D with errMsg "E" gives Msg "D,E", while an empty errMsg
        /// leaves Msg as D.
        /// </summary>
        private static DCResult GetResult(DCResultCode code, object errMsg)
        {
            DCResult ret = GetResult(code);
            // errMsg is cast to string, so it has to be a string or null.
            if (!string.IsNullOrEmpty((string)errMsg))
            {
                ret.Msg = ret.Msg + "," + errMsg;
            }
            return ret;
        }
        
        /// <summary>
        /// RtnCode holds the enum member name, so NoData yields "NoData". Success gets an empty
        /// Msg, and every other code takes its text from DescriptionEnumConverter, looked up by its
        /// numeric value.
        /// </summary>
        private static DCResult GetResult(DCResultCode code)
        {
            DCResult ret = new DCResult();
            switch (code)
            {
                case DCResultCode.Success:
                    ret.RtnCode = code.ToString();
                    ret.Msg = "";
                    break;
                default:
                    ret.RtnCode = code.ToString();
                    ret.Msg = DescriptionEnumConverter.GetString(typeof(DCResultCode), (int)code);
                    break;
            }
            // Set after the switch so every branch gets the numeric form of the code alongside its
            // name.
            ret.RtnNO = (int)code;
            return ret;
        }
    }
}
