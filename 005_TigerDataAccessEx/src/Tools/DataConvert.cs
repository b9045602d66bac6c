/*
 * Turns the rows of a DbDataReader into GZip-compressed UTF-8 JSON bytes, matching columns to
 * properties by property name or ColumnAttribute name without regard to case. Reader2Object is the
 * entry point. DataTable and generic targets are first copied into a DataTable by ReaderToTable
 * and then encoded by Table2List. Other types have the first row set onto a new instance by
 * reflection and are encoded by Object2Byte. CorrectList renames table columns before
 * serialization so the JSON keys follow the property casing. Callers must not reuse the reader
 * afterwards, because the normal return paths close it.
 */
using Globals;
using Globals.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Tiger.DataAccessEx.Tools
{
    /// <summary>
    /// 数据类型转换
    /// </summary>
    public class DataConvert
    {
        /// <summary>
        /// DbDataReader 转 byte[]
        /// 已经在转换中加了 reader.Close();
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Reader2Object(DbDataReader reader, Type _type)
        {
            object obj = null;
            // Any generic type, such as List<T>, is treated as a collection of rows, and
            // CorrectList later maps it through its first type argument.
            if (_type == typeof(DataTable) || _type.IsGenericType)
            {
                return Table2List(ReaderToTable(reader, AppConfig.DEFAULTTABLENAME), _type);
            }
            // A single-object target reads only the first row and ignores any further rows; an
            // empty result gives null.
            if (!reader.Read())
            {
                reader.Close();
                return null;
            }
            PropertyInfo[] props = _type.GetProperties();
            obj = Activator.CreateInstance(_type);
            foreach (var display in props)
            {
                // A ColumnAttribute's ColumnName replaces the property name as the column to look
                // up.
                ColumnAttribute attr = GetColumnAttribute(display);
                string colName = display.Name;
                if (attr != null) colName = attr.ColumnName;
                if (!display.CanWrite) continue;
                // ReaderHasCol rewrites colName to the reader's own casing, so the indexer lookups
                // below use the real column name.
                if (!ReaderHasCol(reader, ref colName)) continue;
                // A DBNull column is skipped, so the property keeps the value the constructor gave
                // it.
                if (reader[colName] == DBNull.Value) continue;
                try
                {
                    // Int32 and Int64 properties go through Convert, so a column of another
                    // numeric type, for example decimal 5, still becomes 5. Any other value is
                    // assigned as it is, and SetValue throws if its type does not fit the
                    // property.
                    if (display.PropertyType == typeof(System.Int32))
                    {
                        display.SetValue(obj, Convert.ToInt32(reader[colName]), null);
                    }
                    else if (display.PropertyType == typeof(System.Int64))
                    {
                        display.SetValue(obj, Convert.ToInt64(reader[colName]), null);
                    }
                    else
                    {
                        display.SetValue(obj, reader[colName], null);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            reader.Close();
            return Object2Byte(obj);
        }
        /// <summary>
        /// DataTable 转 byte[]
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Table2List(DataTable dt, Type _type)
        {
            string res;
            // A DataTable target skips the row-count check and the JSON path, so an empty table is
            // still encoded.
            if (_type == typeof(DataTable)) return TigerConver.TableToByte(dt);
            // With no rows, a typed target gives null.
            if (dt.Rows.Count <= 0) return null;
            CorrectList(dt, _type);
            // A generic target keeps the JSON array. Otherwise the outer brackets are cut off, so
            // [{"A":1}] becomes {"A":1}, a single object when the table has one row.
            if (_type.IsGenericType) res = JsonConvert.SerializeObject(dt); else
            {
                res = JsonConvert.SerializeObject(dt);
                res = res.Substring(1, res.Length - 2);
            }
            return ZipHelper.GZipCompression(Encoding.UTF8.GetBytes(res), System.IO.Compression.CompressionMode.Compress);
        }
        /// <summary>
        /// 对象转字节
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Object2Byte(object o)
        {
            // The object is written as JSON and gzipped the same way Table2List does it, so one
            // decoder can read both results.
            string json = JsonConvert.SerializeObject(o);
            return ZipHelper.GZipCompression(Encoding.UTF8.GetBytes(json), System.IO.Compression.CompressionMode.Compress);
        }
        /// <summary>
        /// JSON转为对象
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Json2Object(string json, Type _type)
        {
            return JsonConvert.DeserializeObject(json, _type);
        }
        /// <summary>
        /// 判断列名是否在数据中存在
        /// 如果存在则返回true,且返回正确的大小写模板colName
        /// 如果不存在则返回false
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool ReaderHasCol(object reader, ref string colName)
        {
            int index;
            // Columns are scanned in field order, so among names that differ only in case, the
            // first one wins.
            for (int i = 0; i < ((DbDataReader)reader).FieldCount; i++)
            {
                index = i;
                if (((DbDataReader)reader).GetName(index).Equals(colName, StringComparison.CurrentCultureIgnoreCase))
                {
                    colName = ((DbDataReader)reader).GetName(index);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断DataTable表中某列是否存在
        /// 不区分大小写
        /// 如果存在返回true，且colName修改成正确的大小写
        /// 不存在则返回 false
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool TableHasCol(object dt, ref string colName)
        {
            bool res = false;
            // The search ignores case in the current culture, like ReaderHasCol, and stops at the
            // first match.
            foreach (DataColumn dc in ((DataTable)dt).Columns)
            {
                if (dc.ColumnName.Equals(colName, StringComparison.CurrentCultureIgnoreCase))
                {
                    colName = dc.ColumnName;
                    res = true;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// 矫正DataTable table 列与列名相同
        /// 如果 DataTable 中的列名大小写与实体属性中的列名英文标识大小写不同
        /// Json序列化之和会把最终体现在实体属性英文标识的大小写
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="_type"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CorrectList(DataTable dt, Type _type)
        {
            // Each entry maps a property name to the column name as it is spelled in the table.
            Dictionary<string, string> importedCol = new Dictionary<string, string>();
            if (_type.IsGenericType)
            {
                // For List<Foo>, the properties of Foo are checked.
                _type = _type.GetGenericArguments()[0];
            }
            var pis = _type.GetProperties();
            foreach (var pi in pis)
            {
                ColumnAttribute attr = GetColumnAttribute(pi);
                if (attr == null)
                {
                    continue;
                }
                string properName = attr.ColumnName;
                if (!pi.CanWrite) continue;
                // Only an attribute name equal to the property name apart from case causes a
                // rename. For example, property UserId with Column("USERID") and a table column
                // named userid renames that column to UserId. Attribute names that differ are left
                // as they are.
                if (properName.ToLower() != pi.Name.ToLower()) continue;
                if (!TableHasCol(dt, ref properName)) continue;
                importedCol.Add(pi.Name, properName);
            }
            // The renaming runs after the property loop has finished, so no column is renamed
            // while the properties are still being matched.
            if (importedCol.Count == 0) return;
            foreach (var item in importedCol)
            {
                dt.Columns[item.Value].ColumnName = item.Key;
            }
        }
        /// <summary>
        /// 获取属性上的列特性
        /// 不存在则返回 null
        /// </summary>
        /// <param name="pi"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ColumnAttribute GetColumnAttribute(object pi)
        {
            // Passing false reads only the attributes declared on the member itself, not inherited
            // ones.
            object[] attrs = ((MemberInfo)pi).GetCustomAttributes(false);
            foreach (object attr in attrs)
            {
                // The first ColumnAttribute found is returned, so any others are ignored.
                if (attr is ColumnAttribute) return (ColumnAttribute)attr;
            }
            return null;
        }
        /// <summary>
        /// 获取DbDataReader 查询出的数据
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DataTable ReaderToTable(object reader, object TableName)
        {
            DataTable tb = new DataTable();
            // The finally block closes the reader whether or not reading succeeds.
            try
            {
                DataColumn col;
                for (int i = 0; i <= ((DbDataReader)reader).FieldCount - 1; i++)
                {
                    col = new DataColumn();
                    col.ColumnName = ((DbDataReader)reader).GetName(i);
                    col.DataType = ((DbDataReader)reader).GetFieldType(i);
                    // When the result repeats a column name, as a join can, only the first column
                    // is kept. DataColumnCollection.Contains ignores case here.
                    if (!tb.Columns.Contains(col.ColumnName)) tb.Columns.Add(col);
                }
                while (((DbDataReader)reader).Read())
                {
                    DataRow row = tb.NewRow();
                    // Values are fetched by column name, so a repeated name reads the reader's
                    // first column with that name.
                    for (int i = 0; i <= tb.Columns.Count - 1; i++) row[i] = ((DbDataReader)reader)[tb.Columns[i].ColumnName];
                    tb.Rows.Add(row);
                }

                // An empty name falls back to the default table name.
                if ((string)TableName == "") tb.TableName = AppConfig.DEFAULTTABLENAME; else tb.TableName = (string)TableName;
                // AcceptChanges marks every loaded row as Unchanged, so the table starts without
                // pending changes.
                tb.AcceptChanges();
            }
            catch
            {
                throw;
            }
            finally
            {
                ((DbDataReader)reader).Close();
            }
            return tb;
        }
    }
}
