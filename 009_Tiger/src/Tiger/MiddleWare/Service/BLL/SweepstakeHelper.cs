/*
 * Draws a random prize ticket by running the GetRandPrize stored procedure. The method passes the
 * branch, flow number, amount, VIP type and pay amount, reads the scalar result as the prize
 * number, and hands back the procedure's @OutMsg text through the ref errorMsg.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL
{
    internal class SweepstakeHelper
    {
        /// <summary>
        /// 获取一个随机奖票
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="amount"></param>
        /// <param name="vipType"></param>
        /// <param name="payAmount"></param>
        /// <returns></returns>
        public static long GetRandPrize(ref string errorMsg, object branchNo, object flowNo, decimal amount, object vipType, decimal payAmount)
        {
            // There are three kinds of result. A scalar of "1024" returns 1024, a non-integer
            // scalar such as "abc" returns 0, and an exception is logged to the database and
            // returns -1.
            long prizeNo = 0;

            try
            {
                // The connection is disposed when the block ends, after the output parameter has
                // been read.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    // @OutMsg is a 50-character NChar output parameter, and it holds a value only
                    // after ExecuteScalar returns.
                    SqlParameter outParam = new SqlParameter();
                    outParam.ParameterName = "@OutMsg";
                    outParam.Size = 50;
                    outParam.SqlDbType = SqlDbType.NChar;
                    outParam.Direction = ParameterDirection.Output;

                    object rs = GlobalHelper._Global.GetDBHelper().ExecuteScalar(conn, "EXEC GetRandPrize @InBranchNo, @InFlowNo, @InAmount, @InVipType, @InPayAmount, @OutMsg OUTPUT",
                        new SqlParameter("@InBranchNo", branchNo), new SqlParameter("@InFlowNo", flowNo),
                        new SqlParameter("@InAmount", amount), new SqlParameter("@InVipType", vipType), new SqlParameter("@InPayAmount", payAmount),
                        outParam);
                  

                    // NChar values are padded with spaces to their full length, so Trim recovers a
                    // shorter message. errorMsg is assigned before the result is parsed, so it is
                    // set even when the prize result is not a number.
                    errorMsg = outParam.Value.ToString().Trim();
                    prizeNo = 1;
                    if (long.TryParse(rs.ToString(), out prizeNo))
                    {
                        return prizeNo;
                    }

                    return 0;
                }
            }
            catch (Exception e)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("GetRandPrize", "方法出现异常：" + e.ToString());
            }
            return -1;
        }
    }
}
