/*
 * Builds export payloads from SQL Server for the middleware. GetCoBigBuySheetByOne reads
 * purchase-sheet masters and details, groups the details under each master by sheet_no, and
 * returns the list serialized, and optionally compressed, through an out byte array with a status
 * message. ExportDataIntoDBF writes dd_member rows as comma-joined lines to a file under DataPath,
 * zips it and stores the bytes in the shared FileByte. GetVIPInfoOfFile serves those bytes and may
 * start a background build first. The two coordinate through the shared IsCreateFile flag and
 * CreateFileDate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Tiger.MiddleWare.Models;
using System.Runtime.CompilerServices;
namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        /// <summary>
        /// Runs the master select and the detail select over one open connection. Then, for each
        /// master row with a non-empty sheet_no, it collects the detail rows whose sheet_no
        /// matches, giving one W82CoBigBuySheet per master. data is assigned on every return path
        /// and is null on failure, and ret.State tells the caller whether data is usable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg GetCoBigBuySheetByOne(out byte[] data, bool isCompress, string startDate, string endDate)
        {
            W82RetMsg ret = new W82RetMsg();
            List<W82CoBigBuySheet> items = new List<W82CoBigBuySheet>();
            W82CoBigBuySheetMaster sheetMaster = new W82CoBigBuySheetMaster();
            List<W82CoBigBuySheetDetail> sheetDetails = new List<W82CoBigBuySheetDetail>();
            DataRow[] drDetails;

            try
            {
                List<SqlParameter> paraList = new List<SqlParameter>();
                // paraList is passed by ref to both GetAttributeSql calls, so anything the helper
                // adds lands in one list, but neither query passes it to ExecuteDataSet.
                string sql = CreateSqlHelper.GetAttributeSql(sheetMaster, SqlType.Select, ref paraList);
                if (string.IsNullOrEmpty(sql))
                {
                    // An empty generated master query ends here with State false and no data.
                    data = null;
                    ret.State = false;
                    ret.Msg = "sheet表的查询Sql为空";
                    return ret;
                }

                string whereSql = "";
                // Filter text is built only when both startDate and endDate are non-empty;
                // otherwise whereSql stays empty.
                if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                {
                    whereSql = string.Format("select * from (", startDate.Replace("'", "''"), endDate.Replace("'", "''"));
                }
                sql += whereSql;

                string sql1 = CreateSqlHelper.GetAttributeSql(new W82CoBigBuySheetDetail(), SqlType.Select, ref paraList);
                // The detail template is filled with whereSql first, ")temp" second and an empty
                // string third, so its placeholders must follow that order.
                sql1 = string.Format(sql1, whereSql, ")temp", "");
                using (IDbConnection connection = SSMSProvider.GetInstance().CreateConnection(GlobalHelper._Global))
                {
                    SSMSProvider.GetInstance().OpenConnection(connection);
                    // Both DataSets are fully loaded before any row is processed, and the detail
                    // table is then filtered in memory per master with DataTable.Select.
                    DataSet ds = SSMSProvider.GetInstance().ExecuteDataSet(GlobalHelper._Global, connection, sql, null);
                    DataSet ds1 = SSMSProvider.GetInstance().ExecuteDataSet(GlobalHelper._Global, connection, sql1, null);

                    if ((ds != null && ds.Tables.Count != 0) || ds.Tables[0].Rows.Count > 0)
                    {
                        if ((ds1 != null && ds1.Tables.Count != 0) || ds1.Tables[0].Rows.Count > 0)
                        {
                            W82CoBigBuySheet _sheet;
                            foreach (DataRow _dSheet in ds.Tables[0].Rows)
                            {
                                _sheet = new W82CoBigBuySheet();
                                // CloneValue copies column values onto a fresh master object; a
                                // row whose sheet_no comes back empty is skipped and produces no
                                // sheet.
                                sheetMaster = ItemClone.CloneValue(new W82CoBigBuySheetMaster(), _dSheet) as W82CoBigBuySheetMaster;

                                if (string.IsNullOrEmpty(sheetMaster.sheet_no))
                                {
                                    continue;
                                }

                                ret.Msg = "";
                                sheetDetails = new List<W82CoBigBuySheetDetail>();
                                // sheet_no is placed inside single quotes in the filter
                                // expression, e.g. master S001 selects detail rows where
                                // sheet_no='S001'.
                                drDetails = ds1.Tables[0].Select(string.Format("sheet_no='{0}'", sheetMaster.sheet_no));


                                W82CoBigBuySheetDetail sheetDetail;
                                for (int i = 0; i < drDetails.Length; i++)
                                {
                                    DataRow _drDetail = drDetails[i];

                                    sheetDetail = ItemClone.CloneValue(new W82CoBigBuySheetDetail(), _drDetail) as W82CoBigBuySheetDetail;
                                    // Details with an empty sheet_no are dropped; a master with no
                                    // matching details is still added, with an empty SheetDetails
                                    // array.
                                    if (string.IsNullOrEmpty(sheetDetail.sheet_no))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        sheetDetails.Add(sheetDetail);
                                    }
                                }

                                _sheet.SheetMaster = sheetMaster;//表头

                                _sheet.SheetDetails = sheetDetails.ToArray();//明细

                                items.Add(_sheet);


                            }
                        }



                    }

                    // When no rows qualify, items is empty but is still serialized and reported as
                    // success.
                    if (isCompress)
                        data = ByteArraySearilize(items).Compress(System.IO.Compression.CompressionMode.Compress);
                    else
                        data = ByteArraySearilize(items);
                    ret.State = true;
                    return ret;
                }

            }
            catch (Exception ex)
            {
               // Any exception, from the SQL or from serialization, is logged in full and reported
               // with a generic message and null data.
               GlobalHelper._Global.DBLog("Error", "GetCoBigBuySheetByOne：" + ex.ToString());
                data = null;
                ret.Msg = "GetCoBigBuySheetByOne：出错！";
                ret.State = false;
                return ret;
            }
        }


        /// <summary>
        /// Returns false with a message in msg when item_no is null or empty; msg is left unchanged
        /// on success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CheckSheetDetail(W82CoBigBuySheetDetail w82CoBigBuySheetDetail, ref string msg)
        {
            if (string.IsNullOrEmpty(w82CoBigBuySheetDetail.item_no))
            {
                msg = "物料号为空";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects a master when oper_date formats as 10000101 or 21000101, both reported as an
        /// empty date, or when branch_no or oper_id is empty. The checks run in that order and the
        /// first failure sets msg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CheckSheetMaster(W82CoBigBuySheetMaster sheetMaster, ref string msg)
        {
            DateTime _date = sheetMaster.oper_date;
            if (_date.ToString("yyyyMMdd") == "10000101")
            {
                msg = "操作日期为空";
                return false;
            }

            if (_date.ToString("yyyyMMdd") == "21000101")
            {
                msg = "操作日期为空";
                return false;
            }

            if (string.IsNullOrEmpty(sheetMaster.branch_no))
            {
                msg = "门店号为空";
                return false;
            }

            if (string.IsNullOrEmpty(sheetMaster.oper_id))
            {
                msg = "操作员为空";
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetVIPInfoOfFile(string operDate)
        {
            bu b;
            b = new bu();
            b.operDate = operDate;

            try
            {
                // span is computed once on entry, so CreateFileDate changes made by other callers
                // after this point do not affect the decision here.
                TimeSpan span = DateTime.Now - CreateFileDate;
                while (true)
                {
                    // While a build is flagged as running, the caller sleeps in 100 ms steps and
                    // checks again.
                    if (IsCreateFile)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    else
                    {
                        // A new build starts only when the previous one began at least a full day
                        // ago; otherwise the bytes from the last build are returned. IsCreateFile
                        // and CreateFileDate are set before the thread starts, so later callers
                        // wait instead of starting another build.
                        if (span.TotalDays >= 1)
                        {
                            IsCreateFile = true;
                            CreateFileDate = DateTime.Now;

                            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(b.Create));
                            th.Start();
                        }

                        // Blocks until IsCreateFile is cleared, which ExportDataIntoDBF does in
                        // its finally block, then returns FileByte, which is null if the last zip
                        // failed.
                        while (IsCreateFile)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        return FileByte;
                    }
                }
            }
            catch (Exception ex)
            {
               GlobalHelper._Global.DBLog("Error", "GetVIPInfoOfFile：" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds the member file and publishes its zipped bytes in FileByte. IsCreateFile is
        /// cleared in finally, so callers waiting in GetVIPInfoOfFile are released even when the
        /// build fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExportDataIntoDBF(string operDate)
        {
            byte[] arraydbf = null;
            int i = 0;
            object obj = null;
            string fieldvalue = "";

            try
            {
                if (!System.IO.Directory.Exists(DataPath))
                    System.IO.Directory.CreateDirectory(DataPath);

                //创建结构化数据
               string sql1 = "select member_no,member_name,card_no from dd_member";
                // With operDate given, only members whose oper_date is on or after it are
                // exported; single quotes in the value are doubled before it goes into the SQL
                // text.
                if (!string.IsNullOrEmpty(operDate))
                {
                    sql1 = sql1 + string.Format(" where oper_date>='{0}'", operDate.Replace("'", "''"));
                }

                DataSet reobj = SSMSProvider.GetInstance().ExecuteDataSet(GlobalHelper._Global, sql1, null);

                System.IO.MemoryStream dbfstream = new System.IO.MemoryStream();
                int fieldcount = reobj.Tables[0].Columns.Count;

                foreach (DataRow dr in reobj.Tables[0].Rows)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    int a = 0;
                    object[] arr = dr.ItemArray;
                    for (i = 0; i < arr.Length; i++)
                    {
                        obj = arr[i];
                        // Null fields become empty text, and commas inside values are removed so
                        // separators stay unambiguous, e.g. "Li, Wei" is written as "Li Wei".
                        if (obj == DBNull.Value || obj == null)
                        {
                            sb.Append("");
                        }
                        else
                        {
                            fieldvalue = obj.ToString().Trim();
                            if (fieldvalue.IndexOf(",") >= 0)
                            {
                                fieldvalue = fieldvalue.Replace(",", "").Trim();
                            }
                            sb.Append(fieldvalue);
                        }
                        a++;
                        // a counts the fields written so far, so no comma follows the last field;
                        // with three columns a row becomes "m1,name,card".
                        if (a < fieldcount)
                        {
                            //则需要在字段值上面加上逗号
                            sb.Append(",");
                        }
                    }
                    sb.AppendLine();
                    // Each line goes through DataService.ByteArraySearilize, and the resulting
                    // bytes are appended to the memory stream before the file is written.
                    arraydbf = (byte[])DataService.ByteArraySearilize(sb.ToString());
                    dbfstream.Write(arraydbf, 0, arraydbf.Length);
                }
                // FileMode.Create replaces any earlier file of the same name.
                System.IO.FileStream dbffs = new System.IO.FileStream(System.IO.Path.Combine(DataPath, fileName), System.IO.FileMode.Create);
                dbffs.Write(dbfstream.ToArray(), 0, (int)dbfstream.Length);
                dbffs.Close();


                // A zero result from ZipDictoryFiles is treated as failure and sets FileByte to
                // null, so GetVIPInfoOfFile returns null until a later build succeeds.
                if (Tiger.Utility.ZipHelper.ZipDictoryFiles(DataPath + "\\" + fileName, DataZIPPath) != 0)
                {
                    FileByte = (byte[])Tiger.Utility.FileHelper.LoadFileBytes(DataZIPPath);
                }
                else
                {
                    FileByte = null;
                }
            }
            catch (Exception ex)
            {
               GlobalHelper._Global.DBLog("Error", "ExportDataIntoDBF：" + ex.ToString());
            }
            finally
            {
                IsCreateFile = false;
            }
        }

        /// <summary>
        /// Builds a Visual FoxPro ODBC connection string for DBF files in the given folder,
        /// concatenating path through its ToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetConnection(object path)
        {
            return  @"Driver={Microsoft Visual FoxPro Driver};SourceType=DBF;SourceDB=" + path + ";Exclusive=No;Collate=Machine;NULL=NO;DELETED=YES;BACKGROUNDFETCH=NO";
        }

        /// <summary>
        /// Writes every dd_member column of each row as one comma-separated line into the existing
        /// file fileName under DataPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void GetVipCardInfo()
        {
            try
            {
                using (IDbConnection connection = SSMSProvider.GetInstance().CreateConnection(GlobalHelper._Global))
                {
                    SSMSProvider.GetInstance().OpenConnection(connection);
                    // Every field, including the last, is followed by a comma, and a null field
                    // leaves just the comma, e.g. three columns give "m1,name,card,".
                    IDataReader reader = SSMSProvider.GetInstance().ExecuteReader(GlobalHelper._Global, connection, "select * from dd_member", null);
                    // FileMode.Open fails if the file is absent, and that exception is logged.
                    // Writing starts at offset zero without truncating, so shorter output leaves
                    // the old file's tail in place.
                    FileStream dbfFile = new FileStream(Path.Combine(DataPath, fileName), FileMode.Open);
                    StreamWriter objStreamWriter = new StreamWriter(dbfFile);
                    string values = "";

                    while (reader.Read())
                    {
                        values = "";

                        for (int i = 0; i < reader.FieldCount; i++)
                        {

                            if (reader.IsDBNull(i))
                            {
                                values += ",";
                            }
                            else
                                values += reader.GetValue(i).ToString().Trim() + ",";
                        }
                        objStreamWriter.WriteLine(values);
                    }
                    objStreamWriter.Flush();
                    objStreamWriter.Close();
                    dbfFile.Close();
                    dbfFile.Dispose();
                }
            }
            catch (Exception e)
            {
               // Errors are logged and swallowed, so the caller gets no sign of failure.
               GlobalHelper._Global.DBLog("Error", "GetVipCardInfo：" + e.ToString());
            }
        }
    }
}
