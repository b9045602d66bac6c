/*
 * Builds a download package for the ba_cls table and returns it as a JSON string. A backup file
 * found by getLastFile is returned at once; otherwise the method pages through non-deleted rows,
 * writes each page as JSON through Utility.WriteData, and records each page's file and its first
 * and last FRWCSJ values in a navigation table. That table is written as navigation.txt, and
 * zipjson then packages the folder of the last page written.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;
using Globals.Result;

namespace Tiger.App.Service.Request
{
    public class down_ba_cls_request : down_request, IRequest
    {
        public string Execute()
        {
            // tb_name is a field shared with down_request and must be set first, because it names
            // both the folder key and the table in the count query.
            tb_name = "ba_cls";
            TigerResult<DownFile> fileData = new TigerResult<DownFile>();
            fileData.Result = true;
            string path = tb_name;

            //是否存在临时备份文件
            DownFile lastFile = getLastFile(path);
            if (lastFile != null)
            {
                fileData.Data = lastFile;
                return JsonConvert.SerializeObject(fileData);
            }

            // ebaPageSum starts at 1 so the loop runs at least once; each pass replaces it with
            // result.Total.TotalPage, so a reported total of 3 runs pages 1, 2 and 3.
            int ebaPager = 1, ebaPageSize = 10000, ebaPageSum = 1;
            // WriteData receives this name by ref and may change it, and the final value is what
            // zipjson gets.
            string ebaFileName = path + DateTime.Now.ToString("yyyyMMddHHmmss");

            //检查文件夹
            if (!checkFile(path))
            {
                // Result stays true here, so callers must check allow_updates and memo instead.
                DownFile model = new DownFile() { allow_updates = false, key = path, path = "", filename = "", memo = "file is being generated" };
                fileData.Data = model;
                return JsonConvert.SerializeObject(fileData);
            }

            delFiles(ebaFileName, path);
            DataTable ebaTable = CreateNavigationTable();
            string total_sql = "SELECT COUNT(*) FROM " + tb_name + " ";
            string sql = "SELECT rowid, * FROM ba_cls";
            // The filter is split on '&' before use, so several conditions can be joined; here
            // there is one.
            string filter = "deleted=0";
            string page_option = "FRWCSJ";
            string sort = "";
            string order = "asc";
            string folder = "";

            while (ebaPager <= ebaPageSum)
            {
                try
                {
                    TigerResult<DataTable> result = DataService.GetDataForSql<DataTable>(dbHelper, total_sql, sql, sort, order, page_option, filter.Split('&'), ebaPageSize, ebaPager);
                    if (!result.Result)
                    {
                        // A failed page stops the export and returns the service's own result,
                        // leaving any pages already written in place.
                        return JsonConvert.SerializeObject(result);
                    }
                    string jsontemp = JsonConvert.SerializeObject(result.Data);
                    jsontemp = jsontemp.Replace("UpdateTime\":/StrDate(", "UpdateTime\":/DateNow(");

                    //写入文件
                    string jsonString = Utility.Utility.WriteData(serial_no, writekey, path, jsontemp, ebaPager, ref ebaFileName);
                    int rows = result.Data.Rows.Count;
                    if (rows > 0)
                    {
                        // Index row is the file name after the last backslash, then the FRWCSJ values
                        // of the page's first and last rows; an empty page adds no index row.
                        ebaTable.Rows.Add(new object[] { jsonString.Substring(jsonString.LastIndexOf("\\") + 1), result.Data.Rows[0]["FRWCSJ"], result.Data.Rows[rows - 1]["FRWCSJ"] });
                    }
                    // Only the last page's folder is kept, which assumes every page is written to
                    // the same folder.
                    folder = jsonString.Substring(0, jsonString.LastIndexOf("\\"));
                    ebaPageSum = result.Total.TotalPage;
                }
                catch (Exception ex)
                {
                    Logs.Error("jg_day_query_request", ex.Message);
                    return "{" + string.Format("\"code\":\"-1\",\"message\":\"{0}\"", ex.Message) + "}";
                }
                ebaPager++;
            }

            string navigationFileName = "navigation.txt";
            // Page number 0 is passed for the navigation file, apart from data pages numbered from
            // 1.
            Utility.Utility.WriteData(serial_no, writekey, path, JsonConvert.SerializeObject(ebaTable), 0, ref navigationFileName);
            fileData.Data = zipjson(folder, ebaFileName, path);
            if (!fileData.Data.allow_updates)
            {
                // A package that refuses updates is reported as code 0 with its memo, instead of
                // the serialized fileData.
                return "{" + string.Format("\"code\":\"0\",\"message\":\"{0}\"", fileData.Data.memo) + "}";
            }
            return JsonConvert.SerializeObject(fileData);
        }

        public string RequestName()
        {
            return "down_node_ba_cls_request.Json";
        }
    }
}
