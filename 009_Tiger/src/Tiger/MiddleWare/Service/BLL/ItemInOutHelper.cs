/*
 * Reads a supplier's stock in/out flow for a date range by running the named command
 * "SInquireByInoutFlow". Each result row is mapped by column position into a W82SupItemInOutFlow.
 * The class also declares static fields whose state is shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Tiger.Global;
using Tiger.Utility;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        /// <summary>
        /// 查询供应商出入库流水帐
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static W82SupItemInOutFlow[] GetSupItemInOutFlows(string supNo, DateTime startDate, DateTime endDate)
        {
            List<W82SupItemInOutFlow> result = null;
            W82SupItemInOutFlow model = default(W82SupItemInOutFlow);

            result = new List<W82SupItemInOutFlow>();

            // A blank supplier number returns null, not an empty array. Null therefore means bad
            // input or an error, and an empty array means no rows matched.
            if (string.IsNullOrWhiteSpace(supNo))
                return null;

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetConn())
                {
                    conn.Open();
                    // Both dates are sent as text to millisecond precision, not as DateTime
                    // values, so the command receives strings.
                    SqlParameter[] Paras ={
                     new SqlParameter("@StartDate", startDate.ToString("yyyy-MM-dd HH:mm:ss.fff")),
                     new SqlParameter("@endDate", endDate.ToString("yyyy-MM-dd HH:mm:ss.fff")),
                     new SqlParameter("@SupNo", supNo),

                 };
                    using (IDataReader dr = GlobalHelper._Global.GetReader(conn, "SInquireByInoutFlow", Paras))
                    {

                        while (dr.Read())
                        {
                            model = new W82SupItemInOutFlow();
                            // Column 0 is read through ToString, so a database NULL becomes an
                            // empty string instead of being skipped.
                            model.ItemNo = dr.GetValue(0).ToString();
                            // Columns are read by fixed position, so a change in the command's
                            // column order breaks this mapping.
                            if (!dr.IsDBNull(9))
                                model.CompanyName = (string) dr.GetValue(9);
                            if (!dr.IsDBNull(7))
                                model.UnitNo = (string) dr.GetValue(7);
                            if (!dr.IsDBNull(11))
                                model.CustomName = (string) dr.GetValue(11);
                            if (!dr.IsDBNull(1))
                                model.ItemName = (string) dr.GetValue(1);
                            if (!dr.IsDBNull(2))
                                model.ItemSize = (string) dr.GetValue(2);
                            if (!dr.IsDBNull(3))
                                model.BatchNo = (string) dr.GetValue(3);
                            // Columns 4, 6 and 8 are read with no null check. A NULL there throws,
                            // and the catch below then discards the whole result.
                            model.RealQty = dr.GetDecimal(4);
                            if (!dr.IsDBNull(5))
                                model.TransNo = (string) dr.GetValue(5);
                            model.RealPrice = dr.GetDecimal(6);
                            model.Amount = dr.GetDecimal(8);
                            if (!dr.IsDBNull(10))
                                model.VoucherNo = (string) dr.GetValue(10);
                            if (!dr.IsDBNull(12))
                                model.CustomAddress = (string) dr.GetValue(12);
                            result.Add(model);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the full exception text and returns null, even if
                // some rows were already read.
                GlobalHelper._Global.WriteErrLog("GetSupItemInOutFlows", string.Format(@"错误信息：{0}", ex.ToString()));
                return null;
            }
            return result.ToArray();
        }

        /// <summary>
        /// This is a public static list, so it is shared by all callers and threads.
        /// </summary>
        public static List<W82ItemInfo> ListItems;

        static string pathFile;

        static string fileName;

        static string DataPath;

        static string DataZIPPath;

        static byte[] FileByte;

        static bool IsCreateFile;

        static DateTime CreateFileDate;

    }
}
