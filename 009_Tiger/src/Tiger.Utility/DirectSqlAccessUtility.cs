using System;
using System.Data;
using System.IO;
using System.Text;
using Tiger.MiddleWare.Service;

namespace Tiger.Utility
{
    /// <summary>
    /// 按 SQL 语句把查询结果写成 DBF（dBase III）文件，各列为字符型；mode 为打开文件的 FileMode。
    /// </summary>
    public static class DirectSqlAccessUtility
    {
        public static bool GenerateDbfBySql(string sql, string fileName, int mode)
        {
            DataTable table = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(sql).Tables[0];
            Encoding enc = Encoding.Default;
            int n = table.Columns.Count;
            byte[][][] cells = new byte[table.Rows.Count][][];
            int[] widths = new int[n];
            for (int r = 0; r < table.Rows.Count; r++)
            {
                cells[r] = new byte[n][];
                for (int c = 0; c < n; c++)
                {
                    cells[r][c] = enc.GetBytes(table.Rows[r].IsNull(c) ? "" : Convert.ToString(table.Rows[r][c]));
                    widths[c] = Math.Min(254, Math.Max(widths[c], cells[r][c].Length));
                }
            }
            using (BinaryWriter w = new BinaryWriter(new FileStream(fileName, (FileMode)mode)))
            {
                int recordLength = 1;
                for (int c = 0; c < n; c++) recordLength += widths[c] = Math.Max(1, widths[c]);
                DateTime now = DateTime.Now;
                w.Write((byte)3); w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                w.Write(table.Rows.Count); w.Write((short)(32 + 32 * n + 1)); w.Write((short)recordLength); w.Write(new byte[20]);
                for (int c = 0; c < n; c++)
                {
                    byte[] name = new byte[11];
                    byte[] src = Encoding.ASCII.GetBytes(table.Columns[c].ColumnName);
                    Array.Copy(src, name, Math.Min(10, src.Length));
                    w.Write(name); w.Write((byte)'C'); w.Write(new byte[4]); w.Write((byte)widths[c]); w.Write((byte)0); w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                for (int r = 0; r < cells.Length; r++)
                {
                    w.Write((byte)' ');
                    for (int c = 0; c < n; c++)
                    {
                        byte[] field = new byte[widths[c]];
                        for (int i = 0; i < field.Length; i++) field[i] = (byte)' ';
                        Array.Copy(cells[r][c], field, Math.Min(field.Length, cells[r][c].Length));
                        w.Write(field);
                    }
                }
                w.Write((byte)0x1A);
            }
            return true;
        }
    }
}
