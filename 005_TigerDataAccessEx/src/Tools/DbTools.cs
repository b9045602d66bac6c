/*
 * Helpers for the data-access layer, in three groups. Some build provider-specific parameters and
 * random digit strings. Some copy an open reader into a DataTable or flatten parameters into
 * strings. The rest use reflection over TableAttribute and ColumnAttribute to find table names,
 * column lists, primary keys and relation-based FROM sources for an entity type. GetAllColName,
 * GetFromSql and GetUpdateTableName all fall back on GetTableName, so an entity without a
 * TableAttribute yields null table names throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Reflection;
using Tiger.DataAccessEx.Common;

using Globals;
using Globals.Attributes;

using Newtonsoft.Json;
namespace Tiger.DataAccessEx.Tools
{
    /// <summary>
    /// Db常用工具
    /// </summary>
    public static class DbTools
    {
        /// <summary>
        /// One shared generator is used by every GetRandomNum call instead of a new seed per call.
        /// </summary>
        private static global::System.Random rnd = new global::System.Random();

        /// <summary>
        /// 獲取Db參數
        /// </summary>
        /// <param name="_dType">Db類型</param>
        /// <param name="name">參數名</param>
        /// <param name="dbtype">參數類型</param>
        /// <param name="val">參數值</param>
        /// <returns>DbParameter</returns>
        public static DbParameter CreateDbParameter(DatabaseType _dType, string name, string dbtype, object val)
        {
            // Stays null for any DatabaseType other than SQLITE and SQLSERVER, so callers get null
            // back.
            DbParameter result = null;
            switch (_dType)
            {
                case DatabaseType.SQLITE:
                    result = new SQLiteParameter(name, val);
                    break;
                case DatabaseType.SQLSERVER:
                    // Any dbtype other than exactly "Auto" produces an input, nullable Image-typed
                    // parameter whose source column is the parameter name; with "Auto" the
                    // provider infers the type from val.
                    if (dbtype != "Auto") result = new SqlParameter(name, SqlDbType.Image, 0, ParameterDirection.Input, true, 0, 0, name, DataRowVersion.Current, val);
                    else result = new SqlParameter(name, val);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取指定位数的数字
        /// </summary>
        /// <param name="len">长度</param>
        /// <returns>数字</returns>
        public static string GetRandomNum(int len)
        {
            // Zero or negative lengths are rejected rather than returning an empty string.
            if (len <= 0) throw new Exception("Input Error");
            StringBuilder sb = new StringBuilder();
            // The first digit is drawn from 1 to 9, so the result never starts with zero; len 3
            // gives a value from 100 to 999 as text.
            sb.Append(rnd.Next(1, 10));
            for (int i = 0; i < len - 1; i++)
            {
                sb.Append(rnd.Next(0, 10));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reader to DataTable
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="TableName">TableName</param> 
        internal static DataTable ReaderToTable(this object reader, object TableName)
        {
            DataTable dt = new DataTable();
            try
            {
                DataColumn dc;
                DataRow dr;
                // The reader argument is typed object but must be a DbDataReader, otherwise the
                // cast throws and is logged below.
                for (int i = 0; i <= ((DbDataReader)reader).FieldCount - 1; i++)
                {
                    dc = new DataColumn();
                    dc.ColumnName = ((DbDataReader)reader).GetName(i);
                    dc.DataType = ((DbDataReader)reader).GetFieldType(i);
                    // When the result set repeats a column name, only the first occurrence becomes
                    // a column.
                    if (!dt.Columns.Contains(dc.ColumnName)) dt.Columns.Add(dc);
                }
                while ((((DbDataReader)reader)).Read())
                {
                    dr = dt.NewRow();
                    // Values are read by name, so a repeated name always takes the value of the
                    // first column with that name.
                    for (int i = 0; i <= dt.Columns.Count - 1; i++) dr[i] = ((DbDataReader)reader)[dt.Columns[i].ColumnName];
                    dt.Rows.Add(dr);
                }
                // An empty name becomes "temp".
                if ((string)TableName == "") dt.TableName = "temp";
                else dt.TableName = (string)TableName;
                // Marks all loaded rows as Unchanged so they are not later treated as newly added.
                dt.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Errors are logged and then passed on to the caller.
                LogUtils.Error(MethodInfo.GetCurrentMethod().DeclaringType, "", ex);
                throw;
            }
            finally
            {
                ((DbDataReader)reader).Close();
            }
            return dt;
        }

        /// <summary>
        ///SqlParams To List<string>
        /// </summary>
        /// <param name="sqlParams">SqlParams</param>
        internal static List<string> SqlParamsToListstr(this object sqlParams)
        {
            List<string> list = new List<string>();
            // A null argument yields an empty list; otherwise it must be an IDbDataParameter
            // array.
            if (sqlParams != null)
            {
                foreach (var item in (IDbDataParameter[])sqlParams)
                {
                    string str = "";
                    // A null value is written as the text "null", so entries look like name,
                    // splitter, value.
                    if (item.Value == null) str = "null";
                    else str = item.Value.ToString();
                    list.Add(item.ParameterName + Constant.PARAM_SPLITTER + str);
                }
            }
            return list;
        }
        /// <summary>
        /// 獲取关系表
        /// </summary>
        /// <param name="_type">类型</param>
        /// <param name="exitsRelation">存在关联数据</param>
        /// <returns>关系对象</returns>
        internal static string GetFromSql(Type _type, ref bool exitsRelation)
        {
            // Only a public instance method named GetEntityRelation is found here, and it is
            // invoked with no arguments.
            MethodInfo GetRelationMethod = _type.GetMethod("GetEntityRelation");
            if (GetRelationMethod == null)
            {
                exitsRelation = false;
                // Without a relation method the plain table name is the FROM source.
                return GetTableName(_type);
            }
            exitsRelation = true;
            // Needs a public parameterless constructor on the entity type; the relation's ToString
            // output is used as the FROM text.
            object init = Activator.CreateInstance(_type);
            return ((EntityRelation)GetRelationMethod.Invoke(init, null)).ToString();
        }

        /// <summary>
        /// 獲取主鍵
        /// </summary>
        /// <param name="type">類型</param>
        /// <returns>主鍵名</returns>
        public static string GetPrimaryColName(Type type)
        {
            // Properties are checked in reflection order and the first ColumnAttribute with
            // IsPrimary wins; null means no primary column is marked.
            PropertyInfo[] pArray = type.GetProperties();
            for (int i = 0; i < pArray.Length; i++)
            {
                object[] attrs = pArray[i].GetCustomAttributes(false);
                for (int j = 0; j < attrs.Length; j++)
                {
                    object attr = attrs[j];
                    if (attr is ColumnAttribute)
                    {
                        if (((ColumnAttribute)attr).IsPrimary)
                        {
                            return ((ColumnAttribute)attr).ColumnName;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Get AllColName
        /// </summary>
        public static string[] GetAllColName(Type _type, DatabaseType _dtype)
        {
            List<string> list = new List<string>();

            PropertyInfo[] pArray = _type.GetProperties();
            string TableName = "";
            PropertyInfo[] ppArray = pArray;
            int i;
            object[] attrs;
            int j;
            object attr;
            string ColumnName, tempcol;
            for (i = 0, attrs = null, j = 0, attr = null, ColumnName = null, tempcol = null; i < ppArray.Length; i++)
            {
                attrs = ppArray[i].GetCustomAttributes(false);
                for (j = 0; j < attrs.Length; j++)
                {
                    attr = attrs[j];
                    if (attr is ColumnAttribute)
                    {
                        // Columns flagged OnlyLocal are included only for SQLite.
                        if (((ColumnAttribute)attr).OnlyLocal && _dtype != DatabaseType.SQLITE)
                        {
                            continue;
                        }
                        ColumnName = ((ColumnAttribute)attr).ColumnName;
                        tempcol = ((ColumnAttribute)attr).TableName;
                        if (!string.IsNullOrEmpty(tempcol))
                        {
                            // "self" is replaced by the entity's own table name, looked up once
                            // and cached in TableName; a column Id with table "self" on a type
                            // mapped to Users becomes "Users.Id".
                            if (tempcol == "self")
                            {
                                if (TableName == "") TableName = GetTableName(_type);
                                tempcol = TableName;
                            }
                            ColumnName = tempcol + "." + ColumnName;
                        }
                        // Columns with no table name are added unqualified.
                        list.Add(ColumnName);
                    }
                }
            }

            return list.ToArray();
        }
        /// <summary>
        /// 獲取表名
        /// </summary>
        public static string GetTableName(Type type)
        {
            object[] attrs = type.GetCustomAttributes(false);
            int i;
            object attr;
            for (i = 0, attr = null; i < attrs.Length; i++)
            {
                attr = attrs[i];
                if (attr is TableAttribute)
                {
                    // The first TableAttribute found supplies the name; a type without one returns
                    // null.
                    return ((TableAttribute)attr).TableName;
                }
            }
            return null;
        }
        /// <summary>
        /// 獲取擴展表名
        /// </summary>
        public static string GetUpdateTableName(Type type)
        {
            string TableName = null;
            object[] attrs = type.GetCustomAttributes(false);
            int i;
            object attr;
            for (i = 0, attr = null; i < attrs.Length; i++)
            {
                attr = attrs[i];
                if (attr is TableAttribute)
                {
                    TableName = ((TableAttribute)attr).UpdateTableName;
                    break;
                }
            }
            // A missing or empty UpdateTableName falls back to the main table name.
            if (string.IsNullOrEmpty(TableName)) TableName = GetTableName(type);
            return TableName;

        }

    }
}
