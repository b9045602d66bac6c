/*
 * Exports a table to files page by page and returns the outcome as JSON. A file from getLastFile
 * is returned at once, and an empty DownFile is returned when checkFile fails. Otherwise today's
 * files are deleted, and the table is read in pages of 10,000 rows. Each page is serialized and
 * written through Utility.WriteData, then the written path is passed to zipjson.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 平台下载历史商家分页请求
    /// </summary>
    public class down_ba_cust_request : down_request, IRequest
    {

        public string Execute()
        {
            tb_name = "";
            var result = new TigerResult<DownFile>();
            result.Result = true;
            // A non-null earlier file ends the call before any query runs.
            DownFile file = getLastFile("");
            if (file != null)
            {
                result.Data = file;
                return JsonConvert.SerializeObject(result);
            }
            int page = 1;
            int pageSize = 10000;
            // Starting at 1 makes the loop run at least once; each page then replaces it with the
            // page count the query reports.
            int TotalPage = 1;
            string fileName = "" + DateTime.Now.ToString("yyyyMMdd");
            if (!checkFile(""))
            {
                DownFile empty = new DownFile();
                empty.allow_updates = false;
                empty.key = "";
                empty.path = "";
                empty.filename = "";
                empty.memo = "";
                result.Data = empty;
                return JsonConvert.SerializeObject(result);
            }
            delFiles(fileName, "");
            // The offset skips pagesize*(page-1) rows, so page 3 skips 20,000 rows, and ordering
            // by id keeps the pages consistent.
            string sql = "select * from " + tb_name + " order by id  limit @pagesize offset @pagesize*(@page-1) ";
            string path = "";
            while (page <= TotalPage)
            {
                try
                {
                    #region MyRegion
                    var wherelist = "".Split(new char[] { '&' });
                    var dt = Utility.DataService.GetDataForSql<DataTable>(dbHelper, sql, @"", "", "", "", wherelist, pageSize, page);
                    // A failed query ends the export and returns that query result, so pages
                    // already written are not zipped.
                    if (dt.Result != true)
                    {
                        return JsonConvert.SerializeObject(dt);
                    }
                    string memo = JsonConvert.SerializeObject(dt.Data);
                    memo = memo.Replace("\\\\", "/");
                    #region 编辑数据
                    // fileName is passed by ref, so any name WriteData sets is reused for later
                    // pages and for zipjson.
                    string filelist = Utility.Utility.WriteData(serial_no, writekey, "", memo, page, ref fileName);
                    #endregion
                    path = filelist.Substring(0, filelist.LastIndexOf(""));
                    TotalPage = dt.Total.TotalPage;
                    #endregion
                }
                catch (Exception ex)
                {
                    #region 记录到日志
                    Logs.Error("数据同步失败", ex.Message);
                    var msg = string.Format("{0}", ex.Message);
                    return "" + msg + "";
                    #endregion
                }
                page++;
            }

            result.Data = zipjson(path, fileName, "");
            // When zipping disallows updates, the caller gets the memo text instead of the JSON
            // result.
            if (!result.Data.allow_updates)
            {
                return "" + string.Format("{0}", result.Data.memo) + "";
            }
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return "";
        }
    }
}
