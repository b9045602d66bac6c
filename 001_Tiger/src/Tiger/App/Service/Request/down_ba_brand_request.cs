/*
 * Builds a JSON download descriptor for one data key, either by reusing an existing file or by
 * exporting rows from tb_name into a zipped file. If getLastFile finds a file, that file is
 * returned. If checkFile fails, a non-updatable empty descriptor is returned. Otherwise one page
 * of rows is queried, a column is filled via PymUtility.GetPYString, and the rows are written and
 * zipped. tb_name, dbHelper, serial_no, writekey and the file helpers come from the base
 * down_request.
 */
using System;
using System.Data;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Resources;
using Tiger.App.Service.Tool;

namespace Tiger.App.Service.Request
{
    public class down_ba_brand_request : down_request, IRequest
    {
        public string Execute()
        {
            tb_name = GetString(315842);
            TigerResult<DownFile> result = new TigerResult<DownFile>();
            result.Result = true;

            // A file found here ends the method early, so no query or write runs.
            DownFile lastFile = getLastFile(GetString(529692));
            if (lastFile != null)
            {
                result.Data = lastFile;
                return JsonConvert.SerializeObject(result);
            }

            int pageIndex = 1;
            // Only page 1 is requested in this method, with this page size.
            int pageSize = 10000;
            string fileName = GetString(529692) + DateTime.Now.ToString(GetString(270608));

            if (!checkFile(GetString(529692)))
            {
                DownFile emptyFile = new DownFile();
                emptyFile.allow_updates = false;
                emptyFile.key = GetString(529692);
                emptyFile.path = "";
                emptyFile.filename = "";
                emptyFile.memo = GetString(529706);
                result.Data = emptyFile;
                return JsonConvert.SerializeObject(result);
            }

            delFiles(fileName, GetString(529692));
            CreateNavigationTable();

            string sql = GetString(283068) + tb_name + GetString(529762);
            string fields = GetString(529776);
            // The where string is split on '&' into separate condition parts for GetDataForSql.
            string where = GetString(529792);
            string orderBy = GetString(316082);
            string groupBy = "";
            string keyField = GetString(529970);
            string filePath = "";

            try
            {
                TigerResult<DataTable> data = Tiger.App.Service.Utility.DataService.GetDataForSql<DataTable>(dbHelper, sql, fields, groupBy, keyField, orderBy, where.Split(new char[] { '&' }), pageSize, pageIndex);
                // A failed query result is serialized and returned as it is, and no file is
                // written.
                if (!data.Result)
                {
                    return JsonConvert.SerializeObject(data);
                }

                foreach (DataRow row in data.Data.Rows)
                {
                    // Each row's target column is overwritten in place, so the JSON serialized
                    // below carries the converted values.
                    row[GetString(530018)] = Tiger.App.Service.Utility.PymUtility.GetPYString(row[GetString(530028)].ToString());
                }

                string json = JsonConvert.SerializeObject(data.Data);
                json = json.Replace(GetString(530052), GetString(530062));
                // fileName is passed by ref, so WriteData may change the name that zipjson later
                // receives.
                string written = Tiger.App.Service.Utility.Utility.WriteData(serial_no, writekey, GetString(529692), json, pageIndex, ref fileName);
                // If the separator is absent, LastIndexOf gives -1 and Substring throws, which the
                // catch below turns into an error string.
                filePath = written.Substring(0, written.LastIndexOf(GetString(270602)));
            }
            catch (Exception ex)
            {
                Logs.Error(GetString(530076), ex.Message);
                return GetString(530) + string.Format(GetString(309920), ex.Message) + GetString(664);
            }

            result.Data = zipjson(filePath, fileName, GetString(529692));
            // zipjson signals failure through allow_updates, and its memo goes into the returned
            // error text.
            if (!result.Data.allow_updates)
            {
                return GetString(530) + string.Format(GetString(530122), result.Data.memo) + GetString(664);
            }
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return GetString(530222);
        }

        private static string GetString(int id)
        {
            return StringTable.Get(id);
        }
    }
}
