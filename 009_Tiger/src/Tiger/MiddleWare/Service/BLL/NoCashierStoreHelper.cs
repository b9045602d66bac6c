/*
 * Keeps an in-memory list of registered store and machine pairs, each with a session guid, and
 * mirrors every login and logout into the database. The static constructor fills the list once
 * from the database. Later calls prove who the caller is by finding their guid in that list, and
 * both the EPC binding and the item and pay query refuse unknown guids before running any item
 * SQL. The item and pay query totals the prices of the scanned EPCs and, for a payment, also
 * fetches flow numbers. WritePaySaleFlow later writes such payment info in a single transaction.
 * All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 无人值守辅助类
    /// </summary>
    public class NoCashierStoreHelper
    {

        /// <summary>
        /// In-memory copy of the registered pairs. LoginUser, LogoutUser and CheckUser read this
        /// list rather than the database, so every change to the table is matched by a change here.
        /// </summary>
        static List<UserInfo> Users;
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static NoCashierStoreHelper()
        {
            // The list is created before the try, so Users is never null even when the load query
            // throws; callers then see an empty list.
            Users = new List<UserInfo>();
            // RegeditNumber is set first inside the try, so it stays 9999 even if the query fails.
            // On failure the rows already added stay cached and the error is only logged, so the
            // type still initialises.
            try
            {
                //默认值
                RegeditNumber = 9999;

                // Each row of the first result table becomes one cached entry, with every column
                // value trimmed.
                var dt = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(Resource1._94034, null).Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    Users.Add(new UserInfo()
                    {
                        BranchNo = dr["BranchNo"].ToString().Trim(),
                        Guid = dr["Guid"].ToString().Trim(),
                        PosID = dr["PosID"].ToString().Trim()
                    });
                }
            }
            catch (Exception ex)
            {
                // Only logs the error; no exception leaves the static constructor from this block.
                GlobalHelper._Global.WriterErrorLogToDataBase(Resource1._94243, Resource1._94214 + ex.Message);
            }
        }

        /// <summary>
        /// 注册数量
        /// </summary>
        public static int RegeditNumber { get; set; }

        /// <summary>
        /// 登录用户
        /// </summary>
        /// <param name="branchNo">门店号</param>
        /// <param name="posID">机器号</param>
        /// <returns></returns>
        public static NoCashierStoreLoginOutResultInfo LoginUser(string branchNo, string posID)
        {
            // A known pair gets a fresh guid written over the old one. A new pair is inserted only
            // while the registration limit allows it.
            try
            {
                // A new guid is made on every login, so a second login for the same pair replaces
                // the guid, and the earlier guid then fails CheckUser.
                var guid = Guid.NewGuid().ToString();
                // This is a deferred query, so Count() and First() below each walk Users again.
                var user = Users.Where(u => u.BranchNo == branchNo && u.PosID == posID);
                if (user.Count() > 0)
                {
                    //修改
                    user.First().Guid = guid;
                    // The cached entry has already been updated in place before this database
                    // update runs.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(Resource1._94246,
                        new SqlParameter("BranchNo", branchNo),
                        new SqlParameter("PosID", posID),
                        new SqlParameter("Guid", guid));
                }
                else
                {
                    //超过注册数量则返回错误
                    if (RegeditNumber == Users.Count)
                    {
                        // The limit is reached only when the count equals RegeditNumber exactly.
                        // With the default of 9999, a new pair that arrives when 9998 are cached
                        // is accepted, and the next new pair gets this error. Pairs already cached
                        // take the other branch and can always log in again.
                        return new NoCashierStoreLoginOutResultInfo() { State = false, Message = Resource1._94266 };
                    }
                    //新增
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(Resource1._94286,
                        new SqlParameter("BranchNo", branchNo),
                        new SqlParameter("PosID", posID),
                        new SqlParameter("Guid", guid));
                    // The entry is cached only after the insert returns, so a failed insert leaves
                    // the list unchanged and the catch reports the failure.
                    Users.Add(new UserInfo()
                    {
                        BranchNo = branchNo,
                        PosID = posID,
                        Guid = guid
                    });
                }
                // The caller keeps this guid and passes it to the guid-checked methods below.
                return new NoCashierStoreLoginOutResultInfo() { State = true, Message = Resource1._94312, Guid = guid };
            }
            catch (Exception ex)
            {
                // Exceptions come back as a failed result rather than being thrown.
                return new NoCashierStoreLoginOutResultInfo() { State = false, Message = Resource1._94214 + ex.Message };
            }
        }

        /// <summary>
        /// 登出用户
        /// </summary>
        /// <param name="branchNo">门店号</param>
        /// <param name="posID">机器号</param>
        /// <returns></returns>
        public static NoCashierStoreLoginOutResultInfo LogoutUser(string branchNo, string posID)
        {
            // Removes a pair from the cache, and updates the database first when the pair was
            // cached.
            try
            {
                // This guid is only placed in the returned result; nothing stores it.
                var guid = Guid.NewGuid().ToString();
                //存在则修改，不存在不处理
                if (Users.Exists(u => u.BranchNo == branchNo && u.PosID == posID))
                {
                    // Only cached pairs touch the database. An unknown pair skips the database
                    // step but still gets a success result.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(Resource1._94350,
                     new SqlParameter("BranchNo", branchNo),
                     new SqlParameter("PosID", posID));
                }
                // RemoveAll drops every matching entry, so every guid issued for this pair stops
                // passing CheckUser.
                Users.RemoveAll(u => u.BranchNo == branchNo && u.PosID == posID);
                return new NoCashierStoreLoginOutResultInfo() { State = true, Message = Resource1._94378, Guid = guid };
            }
            catch (Exception ex)
            {
                return new NoCashierStoreLoginOutResultInfo() { State = false, Message = Resource1._94214 + ex.Message };
            }
        }

        /// <summary>
        /// 校验用户
        /// </summary>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static bool CheckUser(string guid)
        {
            // Any exception during the lookup is treated the same as an unknown guid.
            bool isSuccess;
            try
            {
                // An exact, case-sensitive string match against the cached guids.
                if (Users.Exists(u => u.Guid == guid))
                {
                    isSuccess = true;
                }
                else
                    isSuccess = false;
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        ///  校验用户
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="branchNo"></param>
        /// <param name="posID"></param>
        /// <returns></returns>
        public static bool CheckUser(string guid, ref string branchNo, ref string posID)
        {
            // On success this overload also hands back the pair the guid belongs to.
            bool isSuccess;
            try
            {
                if (Users.Exists(u => u.Guid == guid))
                {
                    // When several entries share the guid, the first in list order wins.
                    var user = Users.Where(u => u.Guid == guid).First();

                    // branchNo and posID are overwritten only on success. On failure they keep the
                    // values the caller passed in.
                    branchNo = user.BranchNo;
                    posID = user.PosID;

                    isSuccess = true;
                }
                else
                {
                    isSuccess = false;
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// 修改EPC绑定的子货号
        /// </summary>
        /// <param name="guid">guid</param>
        /// <param name="epc">epc编码</param>
        /// <param name="itemNo">子货号</param>
        /// <param name="itemType">商品类型 1服装2鞋3童装</param>
        /// <param name="parameters">扩展参数</param>
        /// <returns></returns>
        public static NoCashierStoreBindItemNoResultInfo NoCashierStoreEpcBindItemSubNo(string guid, string epc, string itemNo, int itemType, string[] parameters)
        {
            // Holds the failure result built by the catch block below.
            NoCashierStoreBindItemNoResultInfo resultInfo = new NoCashierStoreBindItemNoResultInfo();
            try
            {
                // An unknown guid gets the same message that LoginUser uses when the registration
                // limit is full.
                if (!CheckUser(guid))
                {
                    resultInfo = new NoCashierStoreBindItemNoResultInfo() { State = false, Message = Resource1._94266 };
                    return resultInfo;
                }
                //绑定EPC编号
                var sqlCmd = Resource1._95064;


                // The item type is passed to the database under the name DefaultedKind.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sqlCmd,
               new SqlParameter("EpcNo", epc),
               new SqlParameter("ItemNo", itemNo),
               new SqlParameter("DefaultedKind", itemType));
                return new NoCashierStoreBindItemNoResultInfo() { State = true, Message = Resource1._95076 };
            }
            catch (Exception ex)
            {
                // The error is both logged and returned to the caller with the same text.
                GlobalHelper._Global.WriterErrorLogToDataBase(Resource1._14188, Resource1._95088 + ex.Message);
                resultInfo = new NoCashierStoreBindItemNoResultInfo() { State = false, Message = Resource1._95088 + ex.Message };
            }
            return resultInfo;
        }

        /// <summary>
        /// 校验用户信息
        /// </summary>
        /// <param name="guid">用户guid</param>
        /// <param name="epcs">epc多个，逗号隔开</param>
        /// <param name="parameters">扩展参数</param>
        /// <param name="payType">支付方式：0取货信息1支付宝支付2微信支付3现金4银联5优惠券6储值支付</param>
        /// <param name="payInfo">返回的支付信息</param>
        /// <param name="branchNo">输入输出参数，取出来给后面的逻辑用-----门店编号</param>
        /// <param name="posID">输入输出参数，取出来给后面的逻辑用-----整体也编号</param>
        /// <returns></returns>
        public static NoCashierStoreResultInfo NoCashierStoreGetItemOrPay(string guid, //用户guid
            string epcs,//epc，多个逗号隔开
            string[] parameters,//扩展参数
            int payType,
            ref NoCashierStorePayFlowInfo payInfo,
            ref string branchNo,
            ref string posID)
        {
            try
            {
                // payInfo is replaced at the start, so the caller's earlier contents are lost even
                // when the guid check fails.
                payInfo = new NoCashierStorePayFlowInfo();

                // CheckUser fills branchNo and posID from the cached entry. These values drive the
                // price lookup and the flow-number queries below.
                if (!CheckUser(guid, ref branchNo, ref posID))
                {
                    return new NoCashierStoreResultInfo() { State = false, Message = Resource1._94266 };
                }
                // Split keeps empty pieces, so "A,,B" gives three parameters, and Epc1 holds an
                // empty string. A null epcs throws here, and the catch reports it.
                var epcList = epcs.Split(',');
                var epcParams = new List<SqlParameter>();
                for (int k = 0; k < epcList.Length; k++)
                {
                    epcParams.Add(new SqlParameter("Epc" + k, epcList[k]));
                }
                // For "A,B" the text "@Epc0,@Epc1" goes into the resource SQL at {0}. The EPC
                // values themselves travel only as parameters.
                var sql = string.Format(Resource1._95108, string.Join(",", epcParams.Select(ep => "@" + ep.ParameterName)));

                var dt = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql, epcParams.ToArray()).Tables[0];

                StringBuilder sb = new StringBuilder();
                foreach (DataRow dr in dt.Rows)
                {
                    // One reader is opened per item row, keyed on the cached branchNo and the
                    // row's item column. It is closed in the finally block.
                    IDataReader sqlRdr = GlobalHelper._Global.GetDBHelper().ExecuteReader(Resource1._95350, new
                     SqlParameter(Resource1._32968, branchNo),
                     new SqlParameter(Resource1._24196, dr[Resource1._95262].ToString().Trim()),
                     new SqlParameter(Resource1._95376, 1));

                    decimal p;
                    decimal oldp;
                    // p and oldp start from the row's own price column. Each reader row overwrites
                    // them, so the last row wins. With no reader rows, both keep the base price.
                    try
                    {
                    p = decimal.Parse(dr[Resource1._654418].ToString());
                    oldp = decimal.Parse(dr[Resource1._654418].ToString());
                    while (sqlRdr.Read())
                    {
                        p = decimal.Parse(sqlRdr[Resource1._95398].ToString());

                        oldp = decimal.Parse(sqlRdr[Resource1._95424].ToString());

                    }
                    }
                    finally
                    {
                        sqlRdr.Close();
                        sqlRdr.Dispose();
                    }
                    // Amount grows by p for each item row, so two rows priced 10 and 15 add 25.
                    payInfo.Amount = payInfo.Amount + p;

                    // Writes one line per item, with its fields joined by the resource separator
                    // and ending with oldp and then p.
                    sb.Append(dr[Resource1._32958].ToString().Trim() + Resource1._95450 + dr[Resource1._95262].ToString().Trim() + Resource1._95450 + dr[Resource1._95280].ToString().Trim() + Resource1._95450 + dr[Resource1._654120].ToString().Trim() + Resource1._95450 + oldp + Resource1._95450 + p + Environment.NewLine);

                    // The comma goes between entries only, never before the first one.
                    if (!string.IsNullOrEmpty(payInfo.ItemInfo))
                    {
                        payInfo.ItemInfo = payInfo.ItemInfo + ",";
                    }
                    payInfo.ItemInfo = payInfo.ItemInfo + Resource1._678662 + dr[Resource1._95280].ToString().Trim() + Resource1._678692 + dr[Resource1._654120].ToString().Trim() + Resource1._678728 + oldp + Resource1._678780;
                }

                // A payType of 0 or below returns only the item details. Above 0, the flow number,
                // pay flow number, cashier and subject are also filled in.
                if (payType > 0)
                {

                    // Format is given no arguments here, so the resource text is used as the
                    // query.
                    sql = string.Format(Resource1._95472);
                    object no = GlobalHelper._Global.GetDBHelper().ExecuteScalar(sql, new
                        SqlParameter("PosID", posID), new
                        SqlParameter("BranchNo", branchNo));

                    payInfo.FlowNo = no.ToString();
                    // The pay flow number is the flow number followed by the current local time,
                    // formatted with the resource pattern.
                    payInfo.PayFlowNo = payInfo.FlowNo + DateTime.Now.ToString(Resource1._95630);
                    payInfo.CashierNo = Resource1._24194;

                    sql = Resource1._95642;
                    no = GlobalHelper._Global.GetDBHelper().ExecuteScalar(
                      sql, new
                      SqlParameter("BranchNo", branchNo));
                    payInfo.Subject = no.ToString();
                }

                // The item lines go back in Items, while the totals and numbers reach the caller
                // through the ref payInfo.
                return new NoCashierStoreResultInfo() { State = true, Message = Resource1._25742, Items = sb.ToString() };
            }
            catch (Exception ex)
            {
                // The error is logged and returned with the same text.
                GlobalHelper._Global.WriterErrorLogToDataBase(Resource1._14188, Resource1._95788 + ex.Message);
                return new NoCashierStoreResultInfo() { State = false, Message = Resource1._95788 + ex.Message };
            }
        }

        /// <summary>
        /// 无人值守门店登入处理
        /// </summary>
        /// <param name="branchNo">门店编号</param>
        /// <param name="posID">机器号</param>
        ///  <param name="isLogin">是否为登入</param>
        /// <param name="parameters">扩展参数</param>
        /// <returns></returns>
        public static NoCashierStoreLoginOutResultInfo NoCashierStoreLoginOut(string branchNo, string posID, bool isLogin, string[] parameters)
        {
            try
            {
                // Login and logout differ only in which helper is called. Both helpers already
                // turn their own exceptions into results.
                if (isLogin)
                    return LoginUser(branchNo, posID);
                else
                    return LogoutUser(branchNo, posID);
            }
            catch (Exception ex)
            {
                return new NoCashierStoreLoginOutResultInfo() { State = false, Message = Resource1._95806 + ex.Message };
            }
        }

        /// <summary>
        /// 检查支付状态
        /// </summary>
        /// <param name="guid">guid</param>
        /// <param name="tradeNo">付款二维码</param>
        /// <param name="parameters">扩展参数</param>
        /// <returns></returns>
        public static NoCashierStorePayResultInfo ChectPayState(string guid, string tradeNo, string[] parameters)
        {
            NoCashierStorePayResultInfo result;
            try
            {
                // Looks up the stored state for the trade number and compares it with a fixed
                // resource value.
                object o = GlobalHelper._Global.GetDBHelper().ExecuteScalar(Resource1._95838, new SqlParameter(Resource1._95982, tradeNo));

                if (o != null && o.ToString() == Resource1._10244)
                {
                    // Code 1 with State true marks the matching state.
                    result = new NoCashierStorePayResultInfo() { State = true, Message = Resource1._96004, Code = 1, CodeMessage = Resource1._96004 };
                }
                else
                {
                    // State stays true here as well. Only Code 2 tells the caller the state did
                    // not match. State is false only when an exception occurs.
                    result = new NoCashierStorePayResultInfo() { State = true, Message = Resource1._96018, Code = 2, CodeMessage = Resource1._96072 };
                }
            }
            catch (Exception ex)
            {
                result = new NoCashierStorePayResultInfo() { State = false, Message = Resource1._96100 + ex.Message };
            }
            return result;
        }

        /// <summary>
        /// 写付款流水
        /// </summary>
        /// <param name="payInfo"></param>
        public static void WritePaySaleFlow(NoCashierStorePayFlowInfo payInfo)
        {
            try
            {
                // The transaction is declared outside the loop but is fetched only on the last
                // item line.
                IDbTransaction tran = null;
                StringBuilder sb = new StringBuilder();
                // i is a 1-based line number that is passed into the fragment format as {0}.
                int i = 1;

                // ItemInfo is split on '\n', and each line on tabs. Fields 0, 3 and 4 fill the
                // fragment. A line with fewer than five tab fields throws, and the outer catch
                // logs it, so nothing is written.
                var list = payInfo.ItemInfo.Split('\n');
                for (int j = 0; j < list.Length; j++)
                {
                    var a = list[j];


                    var s = a.Split('\t');
                    sb.Append(string.Format(Resource1._96132,
                                 i, s[0], s[3], s[4]));

                    i++;
                    // Only after the last line is the statement completed and run. All item lines
                    // therefore go in one command inside one transaction.
                    if (j >= list.Length - 1)
                    {
                        sb.Append(Resource1._96604);
                        sb.Append(Resource1._681158);

                        // The connection is captured from the transaction so it can be disposed
                        // once the transaction is finished.
                        tran = GlobalHelper._Global.GetDBHelper().GetTransaction();
                        IDbConnection conn = tran.Connection;

                        try
                        {
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(tran,
                            sb.ToString(),
                            new
                            SqlParameter(Resource1._88162, payInfo.FlowNo),
                            new
                            SqlParameter(Resource1._32968, payInfo.BranchNo),
                            new
                            SqlParameter(Resource1._96506, payInfo.PayWay),
                            new
                            SqlParameter(Resource1._96526, payInfo.Amount),
                            new
                            SqlParameter(Resource1._96546, Resource1._24194),
                            new

                            SqlParameter(Resource1._13092, payInfo.PayDate),
                            new
                            SqlParameter(Resource1._96566, payInfo.PayDate.ToString(Resource1._11598)),

                            new
                            SqlParameter(Resource1._96592, payInfo.Buyer),
                            new
                            SqlParameter(Resource1._95982, payInfo.TradeNo),
                            new
                            SqlParameter(Resource1._96608, payInfo.PayFlowNo)
                            );

                        // The command is committed only after it returns without error.
                        tran.Commit();
                        }
                        catch
                        {
                            // Rolls back and rethrows. The outer catch logs the error, and the
                            // caller receives no result.
                            tran.Rollback();
                            throw;
                        }
                        finally
                        {
                            tran.Dispose();
                            // The connection is disposed after the transaction in every case,
                            // whether the commit succeeded or not.
                            conn.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here end only as a log entry, since the method returns void.
                GlobalHelper._Global.WriterErrorLogToDataBase(Resource1._94243, Resource1._96632 + ex.Message);
            }
        }
    }
}
