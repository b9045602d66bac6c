/*
 * Handles the "import_pdj_data" request. It takes a JSON list of sheets either from `content` or
 * from matching files under a key folder of the serial number's "initial" path. Each sheet detail
 * becomes an insert, update or delete statement on t_pd_jgd_flow, and the statements run as one
 * batch. `Execute` serializes the resulting `TigerResult<int>` to JSON. `SetDbHelper` runs first
 * because every batch goes through `dbHelper`, and a file is renamed only when its batch reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Newtonsoft.Json;
using Tiger.App.Service.Models;
using System.IO;
using Globals.Result;
using Tiger.App.Service.Tool;


namespace Tiger.App.Service.Request
{
    public class Import_pdj_data_request : base_request, IRequest
    {
        public string Execute()
        {
            return (JsonConvert.SerializeObject(DataOper()));
        }

        /// <summary>
        /// 文件夹标识
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 文件名格式
        /// </summary>
        public string filename { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 盘点单上传
        /// </summary>
        /// <returns></returns>
        private TigerResult<int> DataOper()
        {
            // Must run before any `DoSqlExecute` call, since the batch uses `dbHelper`.
            SetDbHelper();

            // Returned unchanged when the folder has no file matching `filename`.
            TigerResult<int> result = new TigerResult<int>(1);

            // An empty `content` switches to reading files; otherwise `content` itself is the
            // sheet JSON.
            if (string.IsNullOrEmpty(content))
            {
                string basePath = Utility.Utility.getCurrentPath(serial_no, "initial");
                string currentPath = basePath + "\\" + key;
                // Rejects a key that resolves outside `basePath`, such as "..\\other".
                if (!IsInFolder(basePath, currentPath))
                {
                    throw new ArgumentException("key");
                }
                // `filename` is a search pattern and may match several files; `result` ends up
                // holding only the last file's outcome.
                string[] files = System.IO.Directory.GetFiles(currentPath, filename);
                foreach (string s in files)
                {
                    if (!IsInFolder(basePath, s))
                    {
                        throw new ArgumentException("filename");
                    }
                    string l = System.IO.File.ReadAllText(s);
                    result = DoSqlExecute(l);
                    // A file whose batch fails keeps its name. A success renames it by replacing
                    // every occurrence of `key` in the name with "[", so key "k1" turns
                    // "k1_a.json" into "[_a.json".
                    if (result.Result)
                    {
                        FileInfo info = new FileInfo(s);
                        info.MoveTo(currentPath + "\\" + info.Name.Replace(key, "["));
                    }
                }
            }
            else
            {
                result = DoSqlExecute(content);
            }

            return result;
        }

        private TigerResult<int> DoSqlExecute(string sub)
        {
            List<SheetInfo> sh_list = JsonConvert.DeserializeObject<List<SheetInfo>>(sub);

            #region Sql拼接
            string flowno;
            DateTime time = DateTime.Now;
            // Keeps the last 10 digits of the tick count: 638000000001234567 (18 digits) gives
            // "0001234567". All sheets without a `sheet_no` share this value as their flow number.
            flowno = time.Ticks.ToString();
            int length = flowno.Length;
            if (length > 10)
            {
                flowno = flowno.Substring(length - 10, 10);
            }

            StringBuilder sb = new StringBuilder();
            foreach (SheetInfo sh in sh_list)
            {
                string doc_no = string.IsNullOrEmpty(sh.sheet_no) ? flowno : sh.sheet_no;
                sh.oper_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                // The sheet's branch falls back to the request's `branch_no` and goes into every
                // statement built for that sheet.
                if (string.IsNullOrEmpty(sh.branch_no))
                {
                    sh.branch_no = branch_no;
                }
                if (string.IsNullOrEmpty(sh.oper_id))
                {
                    sh.oper_id = oper_id;
                }
                if (string.IsNullOrEmpty(sh.valid_date))
                {
                    sh.valid_date = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }
                if (string.IsNullOrEmpty(sh.work_date))
                {
                    sh.work_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                }

                if (!string.IsNullOrEmpty(sh.cust_no))
                {
                    sh.supcust_no = sh.cust_no;
                }
                if (!string.IsNullOrEmpty(sh.sup_no))
                {
                    sh.supcust_no = sh.sup_no;
                }

                int i = 1;
                foreach (SheetDetail sd in sh.Details)
                {
                    sd.line_no = i.ToString();

                    // A missing state or "I" inserts, "U" updates and "D" deletes; any other state
                    // adds no statement.
                    if (string.IsNullOrEmpty(sd.state) || sd.state == "I")
                    {
                        sb.Append(add(doc_no, sd.item_no, sh.branch_no, sh.terminal, sd.real_qty, sd.sale_price, sd.other1));
                    }
                    if (sd.state == "U")
                    {
                        sb.Append(update(doc_no, sd.item_no, sh.branch_no, sh.terminal, sd.real_qty, sd.sale_price, sd.other1));
                    }
                    if (sd.state == "D")
                    {
                        sb.Append(delete(doc_no, sd.item_no, sh.branch_no, sh.terminal));
                    }
                }
            }
            #endregion

            try
            {
                // All statements go in one call; with no details the text is empty.
                return DataService.ExecuteNonQuery(dbHelper, sb.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string RequestName()
        {
            return ("import_pdj_data");
        }

        /// <summary>
        /// Appends a separator to both sides so that "C:\d\initial2" does not count as inside
        /// "C:\d\initial". The folder itself also passes, and the comparison ignores case.
        /// </summary>
        private static bool IsInFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder + "\\");
            string full = Path.GetFullPath(path.TrimEnd('\\', '/') + "\\");
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        #region SQl
        /// <summary>
        /// Placeholders are out of argument order: {5} is `machine_no`, {6} the flow number and {7}
        /// the current local time stored in `other2`. The state column always gets the same
        /// literal.
        /// </summary>
        private string add(string flow_no, string item_no, string branch_no, string machine_no, string qty1, string price1, string remark1)
        {
            string strSQL = @"
insert into t_pd_jgd_flow
([item_no],[branch_no],[machine_no],[flow_no],[qty1],[price1],[remark1],[state],[other2])
values 
('{0}','{1}','{5}','{6}','{2}','{3}','{4}','预存','{7}')
";

            return (string.Format(strSQL, SqlText(item_no), SqlText(branch_no), SqlText(qty1), SqlText(price1), SqlText(remark1), SqlText(machine_no), SqlText(flow_no), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
        }

        /// <summary>
        /// Rows are matched on all four of flow, item, branch and machine; `updated_at` takes the
        /// server clock.
        /// </summary>
        private string update(string flow_no, string item_no, string branch_no, string machine_no, string qty1, string price1, string remark1)
        {
            string strSQL = @"
update t_pd_jgd_flow set 
[qty1]='{4}',[price1]='{5}',[remark1]='{6}',updated_at = GETDATE()
where flow_no='{0}' and item_no='{1}' and branch_no='{2}' and machine_no ='{3}'";

            return (string.Format(strSQL, SqlText(flow_no), SqlText(item_no), SqlText(branch_no), SqlText(machine_no), SqlText(qty1), SqlText(price1), SqlText(remark1)));
        }

        private string delete(string flow_no, string item_no, string branch_no, string machine_no)
        {
            string strSQL = @"
delete t_pd_jgd_flow where 
flow_no='{0}' and item_no='{1}' and branch_no='{2}' and machine_no ='{3}'";

            return (string.Format(strSQL, SqlText(flow_no), SqlText(item_no), SqlText(branch_no), SqlText(machine_no)));
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted literal, e.g. O'K becomes O''K.
        /// A null stays null, and `string.Format` renders it as empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
