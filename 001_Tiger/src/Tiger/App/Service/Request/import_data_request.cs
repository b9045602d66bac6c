/*
 * Imports one or more document sheets into the web_status_detail staging table, then calls a
 * stored procedure that turns each staged batch into a document and returns its number. Execute
 * reads the sheets from one of two places: a JSON array in a file under the serial's query folder
 * and the key subfolder, or a single JSON object in sheetdata. It passes the list to DataOper,
 * which calls Save for each sheet in order. Save fills defaults, normalizes each detail with
 * Correcting, and builds one SQL batch from add, update and delete, all tagged with a fresh GUID.
 * It runs the batch and then calls pr_app_mrp_import_data with that GUID. Every outcome is
 * returned to the caller as a serialized TigerResult.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using System.Data;
using Tiger.DataAccessEx;
using System.Data.SqlClient;
using System.Data.Common;
using System.Runtime.CompilerServices;


namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 导入批量盘点
    /// </summary>
    public class import_data_request : base_request, IRequest
    {
        /// <summary>
        /// 加密key
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 加密的文件名，不能转
        /// </summary>
        public string filename { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 单据信息json字符串
        /// </summary>
        public string sheetdata { get; set; }

        /// <summary>
        /// 请求执行
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Execute()
        {
            string fullname = "";
            string[] filenames;
            List<SheetInfo> sheets;
            string result = "";
            try
            {
                // An empty sheetdata means the sheets come from a file holding a JSON array.
                // Otherwise sheetdata is parsed as one sheet object, not an array.
                if (string.IsNullOrEmpty(sheetdata))
                {
                    string basePath = Utility.Utility.getCurrentPath(serial_no, "query\\");
                    // The key is used as a subfolder of basePath. IsInside rejects any key that
                    // resolves outside basePath, so a key such as "..\\x" yields an empty file
                    // list.
                    fullname = basePath + "\\" + key;
                    if (IsInside(basePath, fullname))
                    {
                        // filename is a search pattern for Directory.GetFiles, so wildcards can
                        // match several files. Each match is checked with IsInside again. A
                        // missing folder makes GetFiles throw, and the catch below reports that
                        // error.
                        filenames = Directory.GetFiles(fullname, filename).Where(f => IsInside(fullname, f)).ToArray();
                    }
                    else
                    {
                        filenames = new string[0];
                    }
                    if (filenames.Count() != 0)
                    {
                        // Only the first match, in whatever order GetFiles returns them, is
                        // imported.
                        var sheet_data = System.IO.File.ReadAllText(filenames[0]);
                        sheets = JsonConvert.DeserializeObject<List<SheetInfo>>(sheet_data);
                        var tr = DataOper(sheets);
                        if (tr.Result)
                        {
                            // The file is renamed only after a successful import, so a failed file
                            // stays in place and can be imported again. Every occurrence of key in
                            // the file name becomes "imported", so "abc_sheet.json" with key "abc"
                            // becomes "imported_sheet.json" in the same folder.
                            var file = new FileInfo(filenames[0]);
                            file.MoveTo(fullname + "\\" + file.Name.Replace(key, "imported"));
                        }
                        result = JsonConvert.SerializeObject(tr);
                    }
                    else
                    {
                        var tr = new TigerResult<string>(false, "未找到单据文件。");
                        tr.ErrKey = "import_data";
                        result = JsonConvert.SerializeObject(tr);
                    }
                }
                else
                {
                    sheets = new List<SheetInfo>();
                    sheets.Add(JsonConvert.DeserializeObject<SheetInfo>(sheetdata));
                    result = JsonConvert.SerializeObject(DataOper(sheets));
                }

            }
            catch (Exception ex)
            {
                // Exceptions from either branch end up here and are returned as a failed result
                // carrying the exception message. This includes exceptions that Save and
                // pr_app_mrp_import_data rethrow.
                Tool.Logs.Error("pr_app_collage_sheet", ex.ToString());
                var tr = new TigerResult<string>(false, ex.Message);
                tr.ErrKey = "pr_app_collage_sheet";
                result = JsonConvert.SerializeObject(tr);
            }
            return result;

        }

        /// <summary>
        /// Saves the sheets in order and joins the returned document numbers with "|", for example
        /// "A001|A002". An empty number stops the loop with a failure. Each Save runs its own
        /// batch, so nothing here undoes sheets already saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TigerResult<string> DataOper(List<SheetInfo> objs)
        {
            string res = string.Empty;
            foreach (var obj in objs)
            {
                var save_result = Save(obj);
                if (!string.IsNullOrEmpty(save_result))
                {
                    if (res != "") res += "|";
                    res += save_result;
                }
                else
                {
                   
                    return new TigerResult<string>(false, "单据保存错误，请重试。");
                }
            }
            return new TigerResult<string>(res);
        }
        /// <summary>
        /// Prepares and stages one sheet's details under a new GUID, runs the batch, and returns
        /// the document number from pr_app_mrp_import_data. An empty string means the procedure
        /// returned no table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Save(SheetInfo sheet)
        {
            string guid = "";
            StringBuilder sb;
            int lineNo;
            string paydate = "";
            string supcust = "";
            DateTime dt;
            Guid _uuid;
            SheetDetail[] details;

            // SetDbHelper is called before the first use of dbHelper, which ExecuteNonQuery,
            // GetPayDate and pr_app_mrp_import_data all need.
            SetDbHelper();
            dt = DateTime.Now;
            // oper_date is always overwritten with the current time, even when the sheet supplies
            // one.
            sheet.oper_date = dt.ToString("yyyy-MM-dd HH:mm:ss");

            if (string.IsNullOrEmpty(sheet.branch_no)) sheet.branch_no = this.branch_no;

            if (string.IsNullOrEmpty(sheet.oper_id)) sheet.oper_id = this.oper_id;

            // A missing valid_date defaults to seven days from now.
            if (string.IsNullOrEmpty(sheet.valid_date))
            {
                dt = DateTime.Now;
                dt = dt.AddDays(7);
                sheet.valid_date = dt.ToString("yyyy-MM-dd HH:mm:ss");
            }

            if (string.IsNullOrEmpty(sheet.work_date))
            {
                dt = DateTime.Now;
                sheet.work_date = dt.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Precedence for the partner code: sup_no beats cust_no, and cust_no beats an existing
            // supcust_no. For example, cust_no "C1" with sup_no "S1" gives "S1". A null code
            // becomes "".
            if (!string.IsNullOrEmpty(sheet.cust_no)) sheet.supcust_no = sheet.cust_no;
            if (!string.IsNullOrEmpty(sheet.sup_no)) sheet.supcust_no = sheet.sup_no;
            if (string.IsNullOrEmpty(sheet.supcust_no)) sheet.supcust_no = "";

            _uuid = Guid.NewGuid();
            guid = _uuid.ToString();
            sb = new StringBuilder();
            // Line numbers count down. With three details the first gets "3" and the last gets
            // "1".
            lineNo = sheet.Details.Count();
            details = sheet.Details;

            for (int n = 0; n < details.Length; n++)
            {
                SheetDetail di = details[n];
                // Correcting edits the detail in place, so the defaults it sets are what the SQL
                // builders read.
                Correcting(di);
                di.line_no = lineNo.ToString();

                // The due date defaults to the detail's valid_date, then to the sheet's.
                paydate = sheet.valid_date;
                if (!string.IsNullOrEmpty(di.valid_date)) paydate = di.valid_date;

                supcust = string.Empty;
                // For SO, SS and RI sheets, the sheet-level partner is used. The date comes from
                // GetPayDate and replaces any detail valid_date, formatted with the current
                // culture's DateTime.ToString. Other types use the detail's sup_no when present.
                if (sheet.sheet_type == SheetType.SO || sheet.sheet_type == SheetType.SS || sheet.sheet_type == SheetType.RI)
                {
                    supcust = sheet.supcust_no;
                    dt = GetPayDate(supcust);
                    paydate = dt.ToString();
                }
                else
                {
                    supcust = string.IsNullOrEmpty(di.sup_no) ? sheet.supcust_no : di.sup_no;
                }

                // For IO sheets the destination branch replaces whatever partner was chosen above.
                if (sheet.sheet_type == SheetType.IO) supcust = sheet.d_branch_no;

                // State "0" inserts a row, and Correcting has already turned an empty state into
                // "0". State "1" updates and "2" deletes, matching by this batch's GUID and
                // item_no. Any other state adds no statement. Update and delete use the
                // detail-or-sheet partner rule rather than the SO/SS/RI or IO rules.
                if (di.state == "" || di.state == "0")
                {
                    sb.Append(add(guid, sheet.work_date, sheet.branch_no, supcust, sheet.oper_date, paydate, sheet.remark, sheet.voucher_no, di));
                }

                if (di.state == "1")
                {
                    sb.Append(update(guid, sheet.work_date, sheet.branch_no, string.IsNullOrEmpty(di.sup_no) ? sheet.supcust_no : di.sup_no, sheet.oper_date, paydate, sheet.remark, di));
                }

                if (di.state == "2")
                {
                    sb.Append(delete(guid, sheet.work_date, sheet.branch_no, string.IsNullOrEmpty(di.sup_no) ? sheet.supcust_no : di.sup_no, sheet.oper_date, paydate, di));
                }

                lineNo--;
            }

            try
            {
                // All statements are sent as one command text. On failure the full SQL is logged
                // at debug level and an exception carrying the error key and message is thrown,
                // then logged again and rethrown by the catch.
                var result = DataService.ExecuteNonQuery(dbHelper, sb.ToString());
                if (!result.Result)
                {
                    Tool.Logs.Debug("pr_app_collage_sheet sql:", sb.ToString());
                    Tool.Logs.Error("pr_app_collage_sheet", result.ErrKey + "|" + result.ErrMessage);
                    throw new Exception(result.ErrKey + "|" + result.ErrMessage);
                }

                Tool.Logs.Debug("pr_app_collage_sheet:", sheet.sheet_no);


                return pr_app_mrp_import_data(guid, sheet.sheet_no, sheet.sheet_type, sheet.sale_man, sheet.approve_flag, this.oper_id);
            }
            catch (Exception ex)
            {
                Tool.Logs.Error("pr_app_collage_sheet", ex.ToString());
                throw ex;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetPayDate(string sup_no)
        {
            string sql;
            List<SqlParameter> ps;
            DateTime date;
            TigerResult<DateTime> tr;
            sql = "select dbo.f_app_sup_paydate(@sup_no, @dt) as payday";
            ps = new List<SqlParameter>();

            ps.Add(Utility.Utility.CreateDbParameter("type", "0"));
            ps.Add(Utility.Utility.CreateDbParameter("sup_no", sup_no));
            ps.Add(Utility.Utility.CreateDbParameter("dt", DateTime.Now));
            tr = DataService.ExecuteScalar<DateTime>(dbHelper, sql, ps.ToArray());
            if (tr.Result)
            {
                date = tr.Data;
            }
            else
            {
                date = DateTime.Now;
            }

            return date;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Correcting(SheetDetail obj)
        {
            // The copies happen before the zero defaults. For example, sale_price "5" with an
            // empty price gives price "5". If the order were reversed, price would already be "0"
            // and the copy would never happen.
            if (string.IsNullOrEmpty(obj.state))
            {
                obj.state = "0";
            }

            if (!string.IsNullOrEmpty(obj.sale_price) && string.IsNullOrEmpty(obj.price))
            {
                obj.price = obj.sale_price;
            }

            if (!string.IsNullOrEmpty(obj.sale_qty) && string.IsNullOrEmpty(obj.real_qty))
            {
                obj.real_qty = obj.sale_qty;
            }

            // Whatever is still empty becomes "0". With sale_qty and real_qty both empty, both end
            // up "0".
            if (string.IsNullOrEmpty(obj.sale_price))
            {
                obj.sale_price = "0";
            }

            if (string.IsNullOrEmpty(obj.sale_qty))
            {
                obj.sale_qty = "0";
            }

            if (string.IsNullOrEmpty(obj.price))
            {
                obj.price = "0";
            }

            if (string.IsNullOrEmpty(obj.real_qty))
            {
                obj.real_qty = "0";
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="sheet_no"></param>
        /// <param name="sheet_type"></param>
        /// <param name="sale_man"></param>
        /// <param name="approve_flag"></param>
        /// <param name="oper_id_"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string pr_app_mrp_import_data(string guid, string sheet_no, SheetType sheet_type, string sale_man, string approve_flag, string oper_id_)
        {
            List<DbParameter> list = null;
            TigerResult<DataSet> result;
            string no = "0";

            string sp_name = "pr_app_mrp_import_data";
            try
            {
                // sale_man falls back to the operator id and then to "1".
                if (string.IsNullOrEmpty(sale_man))
                {
                    sale_man = oper_id_;
                }

                if (string.IsNullOrEmpty(sale_man))
                {
                    sale_man = "1";
                }

                if (string.IsNullOrEmpty(sheet_no))
                {
                    sheet_no = "";
                }

                if (string.IsNullOrEmpty(approve_flag))
                {
                    approve_flag = "0";
                }

                // A supplied sheet_no is kept only when it contains the sheet type name. With type
                // SO, "SO0001" is kept and "PI0001" is passed as "".
                if (sheet_no != "" && !sheet_no.Contains(sheet_type.ToString()))
                {
                    sheet_no = "";
                }

                list = new List<DbParameter>();
                list.Add(Utility.Utility.CreateDbParameter("sheet_type", sheet_type.ToString()));
                list.Add(Utility.Utility.CreateDbParameter("optr_type", "SYS"));
                list.Add(Utility.Utility.CreateDbParameter("guid", guid));
                list.Add(Utility.Utility.CreateDbParameter("oper_id", oper_id_));
                list.Add(Utility.Utility.CreateDbParameter("sale_man", sale_man));
                list.Add(Utility.Utility.CreateDbParameter("sheet_no", sheet_no));
                // approve_flag is passed as a boolean that is true only for "1".
                list.Add(Utility.Utility.CreateDbParameter("approve_flag", (approve_flag == "1" ? 1 : 0) == 1));

                result = DataService.ExecuteProcedureDataSet(dbHelper, sp_name, list.ToArray());
                if (!result.Result)
                {
                    throw new Exception(result.ErrKey + "|" + result.ErrMessage);
                }

                // The document number is the first cell of the first table. A table with no rows
                // makes Rows[0] throw, and the exception is logged and rethrown.
                if (result.Data.Tables.Count > 0)
                {
                    no = result.Data.Tables[0].Rows[0][0].ToString();//返回新单号成功;
                }
                else
                {
                    no = "";//返回新单号失败
                }
            }
            catch (Exception ex)
            {
                Tool.Logs.Error("pr_app_collage_sheet", ex.ToString());
                throw ex;
            }

            return no;
        }

        /// <summary>
        /// 拼接
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="work_date"></param>
        /// <param name="branch_no_"></param>
        /// <param name="supcust_no"></param>
        /// <param name="oper_date"></param>
        /// <param name="valid_date"></param>
        /// <param name="remark"></param>
        /// <param name="voucher_no"></param>
        /// <param name="details"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string add(string guid, string work_date, string branch_no_, string supcust_no, string oper_date, string valid_date, string remark, string voucher_no, SheetDetail details)
        {
            // Builds one INSERT statement. Placeholder indexes follow the string.Format argument
            // list: {12} is the GUID and fills both guid and group_sheet_no. create_flag and
            // finish_flag are the literal "0", and other6 receives the trimmed other1.
            StringBuilder sb;

            // valid_date is not null when called from Save. The sheet value is always defaulted
            // there, and the detail or pay-date value is used only when it is non-empty.
            valid_date = valid_date.Trim();
            sb = new StringBuilder();
            sb.Append("insert into web_status_detail (");
            sb.Append("guid, work_date, item_no, sale_qty, sale_price, price,");
            sb.Append("real_qty, sup_no, other6, remark, create_flag, finish_flag, oper_date,");
            sb.Append("group_sheet_no, ");

            sb.Append("line_no, branch_no");

            // The optional valid_date and voucher_no columns are appended only when non-empty, and
            // the same tests guard their values below, which keeps the column list and value list
            // aligned.
            if (string.IsNullOrEmpty(valid_date) == false) sb.Append(", valid_date");
            if (string.IsNullOrEmpty(voucher_no) == false) sb.Append(", voucher_no");
            sb.Append(")values(");
            sb.Append("'{12}', '{14}', '{0}', '{4}', '{5}', '{3}',");
            sb.Append("'{2}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}',");
            sb.Append("'{12}', ");
            sb.Append("'{13}', '{1}'");
            if (string.IsNullOrEmpty(valid_date) == false) sb.Append(", '{15}'");
            if (string.IsNullOrEmpty(voucher_no) == false) sb.Append(", '{16}'");
            sb.Append(")");

            // Every text value goes through SqlValue before being placed inside single-quoted
            // literals.
            return string.Format(sb.ToString(), SqlValue(details.item_no), SqlValue(branch_no_), SqlValue(details.real_qty), SqlValue(details.price), SqlValue(details.sale_qty), SqlValue(details.sale_price), SqlValue(supcust_no),
                SqlValue(string.IsNullOrEmpty(details.other1) ? "" : details.other1.Trim()), SqlValue(remark), "0", "0", SqlValue(oper_date), SqlValue(guid), SqlValue(details.line_no), SqlValue(work_date), SqlValue(valid_date), SqlValue(voucher_no));
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="work_date"></param>
        /// <param name="branch_no_"></param>
        /// <param name="supcust_no"></param>
        /// <param name="oper_date"></param>
        /// <param name="valid_date"></param>
        /// <param name="remark"></param>
        /// <param name="di"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string update(string guid, string work_date, string branch_no_, string supcust_no, string oper_date, string valid_date,
            string remark, SheetDetail di)
        {
            // Rewrites the staged row matched by GUID and item_no. Unlike add, other1 is written
            // to other6 untrimmed, and valid_date is always set.
            return string.Format("update web_status_detail set branch_no='{1}',sup_no='{2}',oper_date='{3}',real_qty='{5}',price='{6}',sale_qty='{7}',sale_price='{8}',valid_date='{9}', other6='{10}',remark='{11}' where guid='{4}' and item_no='{0}'", SqlValue(di.item_no), SqlValue(branch_no_), SqlValue(supcust_no), SqlValue(oper_date), SqlValue(guid), SqlValue(di.real_qty), SqlValue(di.price), SqlValue(di.sale_qty), SqlValue(di.sale_price), SqlValue(valid_date), SqlValue(di.other1), SqlValue(remark));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string delete(string guid, string work_date, string branch_no_, string supcust_no, string oper_date, string valid_date, SheetDetail di)
        {
            // Removes the rows staged under this GUID for the item. Only the {0} and {4} arguments
            // appear in the text.
            return string.Format("delete from web_status_detail where guid='{4}' and item_no='{0}'", SqlValue(di.item_no), SqlValue(branch_no_), SqlValue(supcust_no), SqlValue(oper_date), SqlValue(guid));
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath, stripped of trailing separators, and given
        /// exactly one. This stops "C:\a\query" from matching "C:\a\query2\x", because
        /// "C:\a\query2\x\" does not start with "C:\a\query\". The comparison ignores case, and a
        /// path equal to the base counts as inside.
        /// </summary>
        private static bool IsInside(string basePath, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string root = Path.GetFullPath(basePath).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private static string SqlValue(string value)
        {
            // Doubles single quotes, so O'Neil becomes O''Neil. null stays null, which
            // string.Format renders as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        public string RequestName()
        {
            // The same text appears as ErrKey when no sheet file is found.
            return "import_data";
        }
    }
}
