/*
 * Exports one branch's data as paged JSON files and returns a packaged file description as JSON. A
 * file already returned by getLastFile is sent back unchanged. Otherwise the query source is
 * chosen by branch, and pages of 10000 rows are fetched until the reported page count is reached.
 * Each page is written through WriteData, and an index table of page file names with first and
 * last key values is written last. The inherited dbHelper, serial_no, writekey and tb_name carry
 * the state the steps share.
 */
using System;
using System.Data;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
    using Tiger.App.Service.InterFace;


    public class down_ba_item_request : down_request, IRequest
    {


        public string branch_no { get; set; }

        /// <summary>
        /// Returns either serialized TigerResult JSON or, on an exception or a failed zipjson, a
        /// plain string assembled from looked-up pieces, so callers get both shapes as a string.
        /// </summary>
        public string Execute()
        {
            tb_name = GetString(321062);
            string filePath = branch_no + GetString(530562);

            var model = new Globals.Result.TigerResult<Tiger.App.Service.Models.DownFile>();
            model.Result = true;

            Tiger.App.Service.Models.DownFile file = getLastFile(filePath);
            if (file != null)
            {
                model.Data = file;
                return JsonConvert.SerializeObject(model);
            }

            var pageNum = 1;
            var pageSize = 10000;
            int DatatotalPage = 1;

            // logPath is passed by ref into WriteData, which may change it, and the final value is
            // what zipjson receives.
            string logPath = filePath + DateTime.Now.ToString(GetString(270608));

            if (!checkFile(filePath))
            {
                file = new Tiger.App.Service.Models.DownFile()
                {
                    allow_updates = false,
                    key = filePath,
                    path = "",
                    filename = "",
                    memo = GetString(529706)
                };
                model.Data = file;
                return JsonConvert.SerializeObject(model);
            }

            // Runs before any page is written, so output left under this path is cleared before
            // the new pages arrive.
            delFiles(logPath, filePath);

            DataTable dataitems = CreateNavigationTable();

            string orderBy = GetString(564828);
            string parameters = GetString(564874);
            string sqlSource = GetString(283068) + tb_name + GetString(529762);

            if (!string.IsNullOrEmpty(branch_no) && branch_no != GetString(317636))
            {
                parameters = GetString(565182);
                // Doubling single quotes keeps a quote in branch_no from ending the SQL string
                // literal it is placed in.
                sqlSource = GetString(565942) + branch_no.Replace("'", "''") + GetString(532504);
            }

            string condition = GetString(566110);
            string columns = "";
            string filter = GetString(566132);
            string fileBase = "";

            // DatatotalPage starts at 1 so the first page always runs; each pass replaces it with
            // the service's page count, so a reported count of 3 runs pageNum 1, 2 and 3.
            while (pageNum <= DatatotalPage)
            {
                try
                {
                    var result = Tiger.App.Service.Utility.DataService.GetDataForSql<DataTable>(dbHelper, sqlSource, orderBy, columns, filter, condition, parameters.Split(new char[] { '&' }), pageSize, pageNum);
                    if (!result.Result)
                    {
                        return JsonConvert.SerializeObject(result);
                    }

                    string json = JsonConvert.SerializeObject(result.Data);
                    json = json.Replace(GetString(530052), GetString(530062));

                    string idres = Tiger.App.Service.Utility.Utility.WriteData(serial_no, writekey, filePath, json, pageNum, ref logPath);

                    int rowCount = result.Data.Rows.Count;
                    // Empty pages add no index row, because they have no first or last row to read
                    // key values from.
                    if (rowCount > 0)
                    {
                        dataitems.Rows.Add(new object[]
                        {
                            idres.Substring(idres.LastIndexOf(GetString(270602)) + 1),
                            result.Data.Rows[0][GetString(327146)],
                            result.Data.Rows[rowCount - 1][GetString(327146)]
                        });
                    }

                    // Only the last page's fileBase survives the loop, and zipjson receives that
                    // value.
                    fileBase = idres.Substring(0, idres.LastIndexOf(GetString(270602)));
                    DatatotalPage = result.Total.TotalPage;
                }
                catch (Exception ex)
                {
                    Tiger.App.Service.Tool.Logs.Error(GetString(566184), ex.Message);
                    string str = GetString(530) + string.Format(GetString(309920), ex.Message) + GetString(664);
                    return str;
                }
                pageNum++;
            }

            string writeLog = GetString(532754);
            // Writes the index with page number 0, which data pages never use because they start
            // at 1.
            Tiger.App.Service.Utility.Utility.WriteData(serial_no, writekey, filePath, JsonConvert.SerializeObject(dataitems), 0, ref writeLog);

            model.Data = zipjson(fileBase, logPath, filePath);
            if (!model.Data.allow_updates)
            {
                return GetString(530) + string.Format(GetString(530122), model.Data.memo) + GetString(664);
            }

            return JsonConvert.SerializeObject(model);
        }

        public string RequestName()
        {
            return GetString(566228);
        }

        /// <summary>
        /// Returns the text stored under a numeric id, as read through the helper class.
        /// </summary>
        internal static string GetString(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }
    }
}
