/*
 * Builds a paged class-item export for an optional branch and returns the outcome as JSON. Execute
 * validates the branch number, then returns the file found by getLastFile if there is one, or a
 * "no document" record when checkFile fails. Otherwise each page of class names from a navigation
 * query becomes a quoted list for a branch-specific save query. Each page's result is written as
 * its own data file, and its first and last class names go into a navigation table. After the
 * loop, the navigation table is written and zipjson packages the folder.
 */
using System;
using System.Data;
using Tiger.App.Service.Models;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.Report.Design;
using Globals.Result;
using Tiger.App.Service.Utility;
using Tiger.App.Service.Tool;


namespace Tiger.App.Service.Request
{
    /// <summary>
    /// tb_name, serial_no, writekey and dbHelper are not declared here and are used unqualified
    /// from down_request.
    /// </summary>
    public class down_cls_item_request : down_request, IRequest
    {
        /// <summary>
        /// Optional. Null, empty or "AGV" selects the shared save query, while any other value
        /// becomes part of the query name.
        /// </summary>
        public string branch_no { get; set; }
        public string Execute()
        {
            TigerResult<DownFile> result = new TigerResult<DownFile>();
            tb_name = new DownFilePath().cls_item;
            result.Result = true;
            if (!string.IsNullOrEmpty(branch_no))
                branch_no = branch_no.Trim();
            if (!IsBranchNoFormat(branch_no))
                return "{\"Result\":false,\"Message\":\"门店编号格式不正确\"}";
            string fileFolder = Parameter.DownLoad_Folder + branch_no + @"\check\";
            DownFile dfis;
            // totalpage starts at 10 only so the loop runs once; the first page replaces it with
            // the query's reported TotalPage.
            int page = 1, pagesize = 10, totalpage = 10;
            string datapath = "";//数据文件名  
            string part_name = "";
            // The folder is listed by getLastFile before any page is written to it, so it is made first.
            Utility.Utility.getCurrentPath(serial_no, writekey + "\\" + fileFolder);
            dfis = getLastFile(fileFolder);
            if (dfis != null)
            {
                result.Data = dfis;
                return JsonConvert.SerializeObject(result);
            }
            // datapath is the folder plus a yyyyMMdd stamp, and WriteData receives it by ref.
            datapath = fileFolder + DateTime.Now.ToString("yyyyMMdd");
            if (!checkFile(fileFolder))
            {
                DownFile df = new DownFile();//创建返回的文档对象
                df.allow_updates = false;//状态
                df.key = fileFolder;//文档名
                df.path = "";//配置文件名
                df.filename = "";//文件名
                df.memo = "没有可下载的文档";//附属数据
                result.Data = df;
                return JsonConvert.SerializeObject(result);
            }
            delFiles(datapath, fileFolder);
            DataTable objs = CreateNavigationTable();
            string creates = "_cls_item_navigation";
            string columns = "column_type,column_name,code,code_name,config";
            // Split on '&' into two conditions for the navigation query.
            string conditions = "check_status<>-4&check_status<>3";
            string orderby = "class_name";
            string where = "";
            string groupby = "groupby";
            while (page <= totalpage)
            {
                try
                {
                    TigerResult<DataTable> coldr = DataService.GetDataForSql<DataTable>(dbHelper, creates, columns, where, groupby, orderby, conditions.Split(new char[] { '&' }), pagesize, page);
                    if (!coldr.Result)
                        return JsonConvert.SerializeObject(coldr);

                    string clsname = "";
                    foreach (DataRow drc in coldr.Data.Rows)
                    {
                        if (clsname != "")
                            clsname += ",";
                        // Each name is trimmed, has single quotes doubled and is wrapped in
                        // quotes, so names A and O'B give 'A','O''B'.
                        clsname += "'" + drc["class_name"].ToString().Trim().Replace("'", "''") + "'";
                    }

                    string savesql = "";
                    // For branch B01 the query is _B01_cls_item_save followed by the same list
                    // twice, each copy ending in a semicolon.
                    if (string.IsNullOrEmpty(branch_no) || branch_no == "AGV")
                        savesql = "_cls_item_save " + clsname + ";" + clsname + ";";
                    else
                    {
                        savesql = "_" + branch_no + "_";
                        savesql = savesql + "cls_item_save " + clsname + ";" + clsname + ";";
                    }
                    TigerResult<DataTable> cols = DataService.GetDataForSql<DataTable>(dbHelper, savesql);
                    if (!cols.Result)
                        return JsonConvert.SerializeObject(cols);

                    string newtext = JsonConvert.SerializeObject(cols.Data);
                    // The @BRANCH@ marker is removed from the serialized rows.
                    newtext = newtext.Replace("@BRANCH@", "");
                    string fulldatapath = Utility.Utility.WriteData(serial_no, writekey, fileFolder, newtext, page, ref datapath);
                    int count = coldr.Data.Rows.Count;
                    // An empty page adds no navigation row. Otherwise the row holds the data
                    // file's name after the last backslash and the page's first and last class
                    // names, which follow the class_name ordering.
                    if (count > 0)
                        objs.Rows.Add(new object[] { fulldatapath.Substring(fulldatapath.LastIndexOf(@"\") + 1), coldr.Data.Rows[0]["class_name"], coldr.Data.Rows[count - 1]["class_name"] });

                    // Only the last page's directory survives the loop and is passed to zipjson.
                    part_name = fulldatapath.Substring(0, fulldatapath.LastIndexOf(@"\"));//路径
                    totalpage = coldr.Total.TotalPage;//总页数
                }
                catch (Exception pae)
                {
                    // The message is logged and inserted unescaped into a hand-built JSON string.
                    Logs.Error("cls_item", pae.Message);
                    return "{\"Result\":false,\"Message\":\"" + string.Format("文档生成遇到错误:{0}", pae.Message) + "\"}";
                }
                page++;
            }
            string navname = "navigation";
            // Page number 0 is used for the navigation file, whose name is passed by ref.
            Utility.Utility.WriteData(serial_no, writekey, fileFolder, JsonConvert.SerializeObject(objs), 0, ref navname);
            result.Data = zipjson(part_name, datapath, fileFolder);//执行打包
            // zipjson reports failure through allow_updates being false, and its memo names the
            // document.
            if (!result.Data.allow_updates)
                return "{\"Result\":false,\"Message\":\"" + string.Format("文档:{0}生成遇到错误!", result.Data.memo) + "\"}";
            return JsonConvert.SerializeObject(result);
        }
        public string RequestName() { return "印制"; }

        /// <summary>
        /// Null or empty passes, because it selects the shared query. "B_01" passes, but "B-01"
        /// fails because only letters, digits and underscores are accepted.
        /// </summary>
        private static bool IsBranchNoFormat(string value)
        {
            if (string.IsNullOrEmpty(value))
                return true;
            foreach (char c in value)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return false;
            }
            return true;
        }
    }
}
