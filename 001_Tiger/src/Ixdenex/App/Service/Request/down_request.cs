/*
 * Decides whether a client needs an update package for a given key and builds the descriptor that
 * answers it. getLastFile drives the flow: it finds the newest local "key_<number>.json" through
 * getLoactMaxFileName, asks AfreshBulid whether a rebuild is needed, trims the client's version
 * with faulttolerant_version, and compares it with that file name. zipjson, delFiles and checkFile
 * work on the per-key folder under the directory that getCurrentPath builds from serial_no and
 * writekey.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.ServiceModel.Web;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class down_request : Request.base_request
    {

        /// <summary>
        /// 程序当前版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 加密密钥
        /// </summary>
        protected string writekey = "WRITE_KEY_PLACEHOLDER".str();
        /// <summary>
        /// 导航数据表名称
        /// </summary>
        protected string tb_name = "navi_tb";
        /// <summary>
        /// 获取本地最新Json文件的文件名
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected string getLoactMaxFileName(string key, ref long maxfn)
        {
            // The same serial_no and writekey pair gives the base folder that the other helpers
            // also use, so packages found here are the ones zipjson writes.
            string path = Tiger.App.Service.Utility.Utility.getCurrentPath(serial_no, writekey);
            string filename = "";

            var filenames = Directory.GetFiles(path, key + "_*.json");
            maxfn = 0;

            long l;
            string temp;
            for (int i = 0; i < filenames.Length; i++)
            {
                // Removing the key, the folder, the extension and the backslashes leaves only
                // "_<number>". For example, "menu_123.json" becomes "_123", which parses as 123.
                temp = filenames[i].Replace(key, "");
                temp = temp.Replace(path, "");
                temp = temp.Replace(".json", "");
                temp = temp.Replace("\\", "");

                // Names whose remainder is not a whole number are skipped, for example those with
                // extra text after the digits.
                if (!long.TryParse(temp.TrimStart('_'), out l))
                {
                    continue;
                }
                else
                {
                    if (l > maxfn)
                    {
                        maxfn = l;
                        // temp still starts with the underscore, so the result is the bare name
                        // "key_<number>.json" with no folder.
                        filename = key + temp + ".json";
                    }
                }
            }

            // With no parsable file, maxfn stays 0 and an empty name is returned. getLastFile
            // relies on this through AfreshBulid.
            if (maxfn == 0)
            {
                return "";
            }

            return filename;
        }
        /// <summary>
        /// 备用版本
        /// </summary>
        private void faulttolerant_version()
        {
            // Cuts the version after its last "." and then after its last backslash, and drops
            // everything from its last "-". For example, "a.menu_123-x" becomes "menu_123-x" and
            // then "menu_123".
            if (!string.IsNullOrEmpty(version))
            {
                if (version.Contains("."))
                {
                    version = version.Substring(version.LastIndexOf(".") + 1);
                }
            }

            if (!string.IsNullOrEmpty(version))
            {
                if (version.Contains("\\"))
                {
                    version = version.Substring(version.LastIndexOf("\\") + 1);
                }
            }

            if (version.Contains("-"))
            {
                version = version.Substring(0, version.LastIndexOf("-"));
            }
        }
        /// <summary>
        /// 是否需要重新Build这个更新文件
        /// </summary>
        /// <param name="maxfn"></param>
        /// <returns></returns>
        private bool AfreshBulid(long maxfn)
        {
            // A maxfn of 0 means no package exists locally, so a build is always requested.
            if (maxfn != 0)
            {

                DateTime dt;
                string sql;
                string strmax = maxfn.ToString();
                // Reads the first twelve digits of maxfn as yyyyMMddHHmm, so the number must have
                // at least twelve digits for the Substring calls to succeed.
                dt = DateTime.Parse(strmax.Substring(0, 4) + "-" +
                    strmax.Substring(4, 2) + "-" +
                    strmax.Substring(6, 2) + " " +
                    strmax.Substring(8, 2) + ":" +
                    strmax.Substring(10, 2));

                // Looks for a navigation row created after the package's timestamp. "Y" in
                // allow_updates forces a rebuild. "N", no row, or any other value keeps the
                // existing package.
                sql = "select allow_updates from " + tb_name + " where createtime>@createtime";
                Globals.Result.TigerResult<object> rtn_db = DataService.ExecuteScalar(this.dbHelper, sql, new SqlParameter[] { new SqlParameter("@createtime", dt.ToString("yyyy-MM-dd HH:mm")) });

                if (rtn_db.Data != null)
                {
                    if (rtn_db.Data.ToString() == "N")
                    {
                        return false;
                    }
                    else if (rtn_db.Data.ToString() == "Y")
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }
        /// <summary>
        /// 创建返回的导航表格
        /// </summary>
        /// <returns></returns>
        protected DataTable CreateNavigationTable()
        {
            DataTable dtNavi = new DataTable();
            dtNavi.Columns.Add("name", typeof(string));
            dtNavi.Columns.Add("path", typeof(string));
            dtNavi.Columns.Add("assembly", typeof(string));

            return dtNavi;
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="theme">主皮肤</param>
        /// <param name="key">把相同key路径下的zip文件删掉</param>
        /// <returns></returns>
        protected bool delFiles(string theme, string key)
        {
            // Missing folders count as success, since there is nothing to remove.
            string path = Tiger.App.Service.Utility.Utility.getCurrentPath(serial_no, writekey) + "\\" + key;

            if (!Directory.Exists(path))
            {
                return true;
            }

            string[] files = Directory.GetFileSystemEntries(path);
            foreach (string file in files)
            {
                // Any entry whose full path contains the theme text is kept. Every other entry in
                // the key folder is deleted.
                if (file.Contains(theme))
                {
                    continue;
                }
                File.Delete(file);
            }

            return true;
        }
        /// <summary>
        /// 检查文件超时
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected bool checkFile(string key)
        {
            string path = Tiger.App.Service.Utility.Utility.getCurrentPath(serial_no, writekey) + "\\" + key;

            if (!Directory.Exists(path))
            {
                return true;
            }

            // Returns false as soon as any entry was created less than five minutes ago. It
            // returns true when all entries are older or the folder does not exist.
            string[] files = Directory.GetFileSystemEntries(path);
            for (int i = 0; i < files.Length; i++)
            {
                DateTime dt = File.GetCreationTime(files[i]);
                if (dt.AddMinutes(5) > DateTime.Now)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// 压缩下载文件
        /// </summary>
        /// <param name="zippath">要压缩的文件夹</param>
        /// <param name="zipname">压缩后的文件名</param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected Models.DownFile zipjson(string zippath, string zipname, string key)
        {
            Models.DownFile rtn = new Models.DownFile();
            rtn.key = key;

            // The archive is written beside the compressed folder, not inside it. For "root\menu",
            // the output is "root\<zipname>.json".
            string path = zippath.Substring(0, zippath.LastIndexOf(@"\")) + @"\" + zipname + ".json";
            if (Globals.ZipHelper.ZipDirectory(zippath, path))
            {
                rtn.allow_updates = true;
                // The path reported to the client is writekey\serial_no, not the local directory
                // that getCurrentPath returns.
                rtn.path = writekey + "\\" + serial_no;
                rtn.filename = zipname + ".json";
                rtn.password = "";
            }
            else
            {
                rtn.allow_updates = false;
                rtn.memo = "";
            }

            return rtn;
        }
        /// <summary>
        /// 获取最新并且允许下载的文件
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected Models.DownFile getLastFile(string key_)
        {

            long maxfn = 0;
            string dir;

            dir = getLoactMaxFileName(key_, ref maxfn);

            // A null result tells the caller that the package must be built again, for example
            // through zipjson.
            if (AfreshBulid(maxfn))
            {
                return null;
            }

            // This must run before the comparison below, because it rewrites the version property
            // in place.
            faulttolerant_version();

            Models.DownFile dt_version = new Models.DownFile();
            dt_version.allow_updates = true;
            dt_version.key = key_;
            dt_version.path = writekey + "\\" + this.serial_no;
            // filename keeps the full name found on disk, before the "-" trimming below changes
            // dir.
            dt_version.filename = dir;

            if (dir.Contains("-"))
            {
                dir = dir.Substring(0, dir.LastIndexOf("-"));
            }

            // The key is removed from both sides before they are compared. If the remainders
            // match, the client already has the newest package, so updates are refused.
            if (version.Replace(key_, "") == dir.Replace(key_, ""))
            {
                dt_version.allow_updates = false;
                dt_version.memo = "";
            }

            return dt_version;
        }
    }
}
