using System;
using System.Collections.Generic;
using System.Data;
using Tiger.MiddleWare.Service;

namespace Tiger.Utility
{
    public static partial class SettingHelper
    {
        /// <summary>
        /// 执行查询语句，按行返回各列的文本（第一行为列名）。
        /// </summary>
        public static List<List<string>> SelectDataManage(string sql)
        {
            List<List<string>> rows = new List<List<string>>();
            DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql);
            DataTable table = ds.Tables[0];
            List<string> names = new List<string>();
            foreach (DataColumn column in table.Columns)
            {
                names.Add(column.ColumnName);
            }
            rows.Add(names);
            foreach (DataRow row in table.Rows)
            {
                List<string> values = new List<string>();
                foreach (DataColumn column in table.Columns)
                {
                    values.Add(row.IsNull(column) ? null : Convert.ToString(row[column]));
                }
                rows.Add(values);
            }
            return rows;
        }
    }
}
