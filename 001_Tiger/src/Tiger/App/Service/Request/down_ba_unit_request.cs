/*
 * Exports the unit-quantity rows for one serial number as paged data files plus a navigation file,
 * then zips them and returns the result as JSON. A stored file from getLastFile is returned at
 * once. If checkFile fails, a placeholder result is returned instead. Otherwise old files are
 * deleted, each page is written through Utility.WriteData, and zipjson packs the directory of the
 * last page written.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;
using Globals.Result;

namespace Tiger.App.Service.Request
{
    public class down_ba_unit_request : down_request, IRequest
    {
        public string filters { get; set; } = "";

        public string Execute()
        {
            // The query reads from tb_name plus "_qty", so this must be set before the
            // string.Format below.
            tb_name = "ba_unit_cn";

            TigerResult<DownFile> datas = new TigerResult<DownFile>();
            datas.Result = true;

            // A non-null last file skips all querying and writing.
            DownFile last_file = this.getLastFile(this.serial_no);
            if (last_file != null)
            {
                datas.Data = last_file;
                return JsonConvert.SerializeObject(datas);
            }

            // page_count starts at 1 so the loop runs once; after each page it takes TotalPage,
            // e.g. a reported 3 keeps the loop going to i = 3.
            int page_size = 10000;
            int page_count = 1;

            // key_temp is passed by ref to WriteData on every page, so zipjson receives whatever
            // value it holds after the last page.
            string key_temp = this.serial_no + DateTime.Now.ToString("yyyyMMddHHmmssffff");

            // On this path Result stays true but allow_updates is false and path and filename are
            // empty.
            if (!checkFile(this.serial_no))
            {
                //不存在文件
                Tiger.App.Service.Models.DownFile dd = new Models.DownFile();
                dd.allow_updates = false;
                dd.key = this.serial_no;
                dd.path = "";
                dd.filename = "";
                dd.memo = "服务刚启动";
                datas.Data = dd;
                return JsonConvert.SerializeObject(datas);
            }

            // Existing files are deleted before any page is written.
            this.delFiles(key_temp, this.serial_no);

            //第一次下载
            DataTable nav_table = CreateNavigationTable();

            string select_sql = @"SELECT  s.serial_no, 
                s.corp_id, 
                fc.corp_cd, 
                s.location_id, 
                l.location_cd, 
                l.location_name, 
                b.unit_id, 
                u.unit_cd, 
                u.unit_name, 
                u.unit_ab, 
                s.qty, 
                s.vers,
                s.micro_time
                FROM
                    {0}_qty s
                        INNER JOIN
                    fa_corporate fc ON s.corp_id = fc.corp_id
                        LEFT JOIN
                    fa_location l ON fc.corp_id = l.corp_id
                        AND s.location_id = l.location_id
                        INNER JOIN
                    ba_unit_cn b ON s.corp_id = b.corp_id
                        AND s.ba_unit_cn_id = b.ba_unit_cn_id
                        INNER JOIN
                    ba_unit u ON b.unit_id = u.unit_id";

            string select = string.Format(select_sql, tb_name);
            string sql_field = "s.serial_no,s.corp_id,fc.corp_cd,s.location_id,l.location_cd,l.location_name";

            string file_path = "";

            for (int i = 1; i <= page_count; i++)
            {
                try
                {
                    // If filters is empty, Split('&') yields a one-element array holding an empty
                    // string.
                    TigerResult<DataTable> data_select = DataService.GetDataForSql<DataTable>(this.dbHelper, select, sql_field, "", "", "last_modified", this.filters.Split('&'), page_size, i);

                    if (!data_select.Result)
                        return JsonConvert.SerializeObject(data_select);

                    string select_json = JsonConvert.SerializeObject(data_select.Data);
                    // Every JSON null becomes an empty string; text values are left as they are.
                    select_json = down_ba_sup_request.BlankNulls(select_json);
                    string txt = Tiger.App.Service.Utility.Utility.WriteData(serial_no, writekey, this.serial_no, select_json, i, ref key_temp);

                    int row_count = data_select.Data.Rows.Count;
                    if (row_count > 0)
                    {
                        // The name is cut after the last backslash, so "a\b\c.json" gives
                        // "c.json".
                        nav_table.Rows.Add(txt.Substring(txt.LastIndexOf("\\") + 1), data_select.Data.Rows[0]["last_modified"], data_select.Data.Rows[row_count - 1]["last_modified"]);
                    }

                    // The value is overwritten on each page, so only the last page's directory
                    // reaches zipjson.
                    file_path = txt.Substring(0, txt.LastIndexOf("\\"));

                    page_count = data_select.Total.TotalPage;
                }
                catch (Exception ex)
                {
                    Tiger.App.Service.Tool.Logs.Error("read data error", ex.Message);

                    // Errors return plain text, not JSON.
                    return string.Format("数据导出失败:{0}", ex.Message);
                }
            }

            string nav_key = "navigation";
            // The navigation table is written with page index 0 and its own key.
            Tiger.App.Service.Utility.Utility.WriteData(serial_no, writekey, this.serial_no, JsonConvert.SerializeObject(nav_table), 0, ref nav_key);

            datas.Data = this.zipjson(file_path, key_temp, this.serial_no);
            if (!datas.Data.allow_updates)
                return string.Format("数据导出失败:{0}", datas.Data.memo);

            return JsonConvert.SerializeObject(datas);
        }
        /// <summary>
        /// 如果获得类型名称，可以通过反射创建相应的请求类
        /// </summary>
        /// <returns></returns>
        public string RequestName()
        {
            return this.GetType().FullName.ToString();
        }
    }
}
