using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Tiger.MiddleWare.Service;

namespace Tiger.NewHandler.Handler
{
    /// <summary>
    /// 根据 SQL 语句生成 CSV 报表数据（UTF-8）。同一 key 的结果缓存 cacheMinutes 分钟；key 为空或分钟数不大于 0 时不缓存。
    /// </summary>
    public static class CsvHandler
    {
        private class CsvCache
        {
            public byte[] Content;
            public DateTime Expire;
        }

        private static readonly Dictionary<string, CsvCache> caches = new Dictionary<string, CsvCache>();

        public static byte[] GenerateCsv(string sql, string key, int cacheMinutes)
        {
            bool useCache = !string.IsNullOrEmpty(key) && cacheMinutes > 0;
            if (useCache)
            {
                lock (caches)
                {
                    CsvCache cache;
                    if (caches.TryGetValue(key, out cache) && cache.Expire > DateTime.Now)
                    {
                        return cache.Content;
                    }
                }
            }
            DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql);
            byte[] content = ToCsv(ds.Tables[0]);
            if (useCache)
            {
                lock (caches)
                {
                    caches[key] = new CsvCache() { Content = content, Expire = DateTime.Now.AddMinutes(cacheMinutes) };
                }
            }
            return content;
        }

        public static byte[] ToCsv(DataTable table)
        {
            StringBuilder sb = new StringBuilder();
            List<string> cells = new List<string>();
            foreach (DataColumn column in table.Columns)
            {
                cells.Add(Quote(column.ColumnName));
            }
            sb.Append(string.Join(",", cells)).Append("\r\n");
            foreach (DataRow row in table.Rows)
            {
                cells.Clear();
                foreach (DataColumn column in table.Columns)
                {
                    cells.Add(row.IsNull(column) ? "" : Quote(Convert.ToString(row[column])));
                }
                sb.Append(string.Join(",", cells)).Append("\r\n");
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        private static string Quote(string value)
        {
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
