using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text.RegularExpressions;
using Globals.Result;
using Tiger.App.Service.Tool;
using Tiger.DataAccessEx;
using Tiger.DataAccessEx.Common;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 数据访问：在DbHelper上执行SQL，结果包装为TigerResult（异常转为Result=false）
    /// </summary>
    public static class DataService
    {
        /// <summary>
        /// 查询并转换为T：DataTable、DataSet、List&lt;实体&gt;或单个实体（按列名赋值，无数据时为null）
        /// </summary>
        public static TigerResult<T> GetDataForSql<T>(DbHelper dbHelper, string sql, params IDbDataParameter[] parameters)
        {
            try
            {
                if (typeof(T) == typeof(DataSet))
                {
                    return new TigerResult<T>((T)(object)dbHelper.ExecuteDataSet(sql, parameters));
                }
                DataTable dt = dbHelper.ExecuteDataTable(sql, parameters);
                return new TigerResult<T>(ConvertTo<T>(dt));
            }
            catch (Exception ex)
            {
                Logs.Error("GetDataForSql", sql + "," + ex.Message);
                return new TigerResult<T>(false, "Err_DataBase", ex.Message);
            }
        }

        /// <summary>
        /// 分页查询：调用方给出SQL的各段，位置不尽相同，按各段的形式取用：
        /// sql为表名或select语句（或只有select列清单），whereClause为条件（可带where/and；为整条select或from...时代替sql或接在列清单后；
        /// 无比较式时为列清单；为group by...时是分组，无排序时按分组的列排序），
        /// columns与orderBy为列与排序（orderBy为空或*时两者对调；为insert等语句时不是排序），groupBy为主键（单个列名，否则无主键），
        /// kind中的比较式为条件、带asc/desc的为排序。无排序（或只有asc/desc）时按主键排序；无主键或分组时以行号为每页的键，
        /// 行号取select自身的列清单，columns为外层所取的列。
        /// Total为同一from与where的总条数（分组时为组数）
        /// </summary>
        public static TigerResult<T> GetDataForSql<T>(DbHelper dbHelper, string sql, string whereClause, string columns, string orderBy, object groupBy, string[] kind, int pageSize, int page)
        {
            try
            {
                const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
                const string compare = @"[=<>]|\s(like|in|exists)\s";
                string where = (whereClause ?? "").Trim(), cols = (columns ?? "").Trim(), order = (orderBy ?? "").Trim(), key = ((groupBy as string) ?? "").Trim();
                order = Regex.IsMatch(order, @"^(insert|update|delete)\s", I) ? "" : order;
                Match grouped = Regex.Match(where, @"^group\s+by\s+(?<g>.*?)(\s+having\s.*)?$", I);
                string group = grouped.Success ? " " + where : "";
                if (grouped.Success)
                {
                    where = "";
                    order = order == "" ? grouped.Groups["g"].Value : order;
                }
                if (order == "" || order == "*")
                {
                    string swap = order;
                    order = cols;
                    cols = swap;
                }
                key = Regex.IsMatch(key, @"^[\w.\[\]]+$") ? key : "";
                bool select = Regex.IsMatch(sql ?? "", @"^\s*select\s", I), whole = Regex.IsMatch(where, @"^(select|from)\s", I);
                string text = whole ? (select && where.StartsWith("from", StringComparison.OrdinalIgnoreCase) && TopLevel(" " + sql, "from", 0) < 0 ? sql + " " + where : where) : select ? sql : "from " + sql;
                if (whole || !Regex.IsMatch(where, compare, I))
                {
                    cols = cols == "" && !whole ? where : cols;
                    where = "";
                }
                text = " " + text + " ";
                int from = TopLevel(text, "from", 0), at = TopLevel(text, "where", from);
                Match head = Regex.Match(text.Substring(0, from), @"^\s*select\s+(?<c>.*?)\s*$", I);
                List<string> conds = new List<string> { at < 0 ? "" : text.Substring(at + 6).Trim(), Regex.Replace(where, @"^(where|and)\s+", "", I) };
                foreach (string k in kind ?? new string[0])
                {
                    if (Regex.IsMatch(k, compare, I)) conds.Add(k);
                    else if (order == "" && Regex.IsMatch(k, @"\s(asc|desc)\s*$", I)) order = k;
                }
                string table = (at < 0 ? text.Substring(from + 5) : text.Substring(from + 5, at - from - 5)).Trim(), cond = string.Join(" and ", conds.FindAll(c => c.Trim() != "").ToArray());
                cols = cols == "" || cols == "*" ? (head.Success ? head.Groups["c"].Value : "*") : cols;
                order = order == "" || Regex.IsMatch(order, "^(asc|desc)$", I) ? (key + " " + order).Trim() : order;
                order = order == "" || Regex.IsMatch(order, @"^order\s+by\s", I) ? order : "order by " + order;
                string countSql = Utility.GetCountSql(table, cond, order, pageSize);
                if ((key == "" && pageSize > 0) || group != "")
                {
                    string list = head.Success ? head.Groups["c"].Value : cols;
                    table = "(select row_number() over(" + (order == "" ? "order by (select 0)" : order) + ") row_key," + list + " from " + table + (cond == "" ? "" : " where " + cond) + group + ") t";
                    countSql = group == "" ? countSql : Utility.GetCountSql(table, "", order, pageSize);
                    cols = cols == list ? "*" : cols;
                    cond = "";
                    order = "order by row_key";
                    key = "row_key";
                }
                List<DbParameter> pars;
                string pageSql = new SqlTextSelect(DatabaseType.SqlServer, table, cond, "", order, key, new string[] { cols }, pageSize, page).ToString(out pars);
                DataTable dt = dbHelper.ExecuteDataTable(pageSql, pars.ToArray());
                if (key == "row_key" && dt.Columns.Contains(key))
                {
                    dt.Columns.Remove(key);
                }
                TigerResult<T> result = new TigerResult<T>(ConvertTo<T>(dt));
                int total = pageSize > 0 ? Convert.ToInt32(dbHelper.ExecuteScalar(countSql)) : dt.Rows.Count;
                result.Total = Utility.GetTotal(page, pageSize, total);
                return result;
            }
            catch (Exception ex)
            {
                Logs.Error("GetDataForSql", sql + "," + ex.Message);
                return new TigerResult<T>(false, "Err_DataBase", ex.Message);
            }
        }

        /// <summary>
        /// text中位于括号与引号之外、前后为空白的关键字的位置（关键字前的空白处），从start起找，无则-1
        /// </summary>
        private static int TopLevel(string text, string keyword, int start)
        {
            Regex word = new Regex(@"\G\s" + keyword + @"\s", RegexOptions.IgnoreCase);
            int depth = 0;
            bool quoted = false;
            for (int i = Math.Max(start, 0); i < text.Length; i++)
            {
                quoted = text[i] == '\'' ? !quoted : quoted;
                depth += quoted ? 0 : text[i] == '(' ? 1 : text[i] == ')' ? -1 : 0;
                if (!quoted && depth == 0 && word.IsMatch(text, i))
                {
                    return i;
                }
            }
            return -1;
        }

        public static TigerResult<int> ExecuteNonQuery(DbHelper dbHelper, string sql, params IDbDataParameter[] parameters)
        {
            try
            {
                return new TigerResult<int>(dbHelper.ExecuteNonQuery(sql, parameters));
            }
            catch (Exception ex)
            {
                Logs.Error("ExecuteNonQuery", sql + "," + ex.Message);
                return new TigerResult<int>(false, "Err_DataBase", ex.Message);
            }
        }

        public static TigerResult<object> ExecuteScalar(DbHelper dbHelper, string sql, params IDbDataParameter[] parameters)
        {
            try
            {
                return new TigerResult<object>(dbHelper.ExecuteScalar(sql, parameters));
            }
            catch (Exception ex)
            {
                Logs.Error("ExecuteScalar", sql + "," + ex.Message);
                return new TigerResult<object>(false, "Err_DataBase", ex.Message);
            }
        }

        public static TigerResult<T> ExecuteScalar<T>(DbHelper dbHelper, string sql, params IDbDataParameter[] parameters)
        {
            TigerResult<object> r = ExecuteScalar(dbHelper, sql, parameters);
            if (!r.Result)
            {
                return new TigerResult<T>(false, r.ErrKey, r.ErrMessage);
            }
            return new TigerResult<T>(ChangeType<T>(r.Data));
        }

        public static TigerResult<DataSet> ExecuteDataSet(DbHelper dbHelper, string sql, params IDbDataParameter[] parameters)
        {
            try
            {
                return new TigerResult<DataSet>(dbHelper.ExecuteDataSet(sql, parameters));
            }
            catch (Exception ex)
            {
                Logs.Error("ExecuteDataSet", sql + "," + ex.Message);
                return new TigerResult<DataSet>(false, "Err_DataBase", ex.Message);
            }
        }

        /// <summary>
        /// 执行存储过程，返回结果集
        /// </summary>
        public static TigerResult<DataSet> ExecuteProcedureDataSet(DbHelper dbHelper, string procedureName, params object[] parameterValues)
        {
            try
            {
                return new TigerResult<DataSet>(dbHelper.ExecuteStoredProcedure(procedureName, parameterValues));
            }
            catch (Exception ex)
            {
                Logs.Error("ExecuteProcedureDataSet", procedureName + "," + ex.Message);
                return new TigerResult<DataSet>(false, "Err_DataBase", ex.Message);
            }
        }

        /// <summary>
        /// 执行存储过程，返回影响行数
        /// </summary>
        public static TigerResult<int> ExecuteProcedureNonQuery(DbHelper dbHelper, string procedureName, params object[] parameterValues)
        {
            try
            {
                return new TigerResult<int>(dbHelper.ExecuteProcedureNonQuery(procedureName, parameterValues));
            }
            catch (Exception ex)
            {
                Logs.Error("ExecuteProcedureNonQuery", procedureName + "," + ex.Message);
                return new TigerResult<int>(false, "Err_DataBase", ex.Message);
            }
        }

        /// <summary>
        /// DataTable转换为T
        /// </summary>
        public static T ConvertTo<T>(DataTable dt)
        {
            Type type = typeof(T);
            if (type == typeof(DataTable))
            {
                return (T)(object)dt;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                Type itemType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (DataRow row in dt.Rows)
                {
                    list.Add(RowTo(row, itemType));
                }
                return (T)list;
            }
            if (dt.Rows.Count == 0)
            {
                return default(T);
            }
            if (type.IsValueType || type == typeof(string))
            {
                return ChangeType<T>(dt.Rows[0][0]);
            }
            return (T)RowTo(dt.Rows[0], type);
        }

        private static object RowTo(DataRow row, Type type)
        {
            if (type.IsValueType || type == typeof(string))
            {
                return row[0] == DBNull.Value ? null : Convert.ChangeType(row[0], type);
            }
            object obj = Activator.CreateInstance(type);
            foreach (DataColumn col in row.Table.Columns)
            {
                object value = row[col];
                if (value == DBNull.Value)
                {
                    continue;
                }
                PropertyInfo prop = type.GetProperty(col.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(obj, ToType(value, prop.PropertyType), null);
                    continue;
                }
                FieldInfo field = type.GetField(col.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (field != null)
                {
                    field.SetValue(obj, ToType(value, field.FieldType));
                }
            }
            return obj;
        }

        private static object ToType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                return Enum.Parse(target, value.ToString());
            }
            return Convert.ChangeType(value, target);
        }

        private static T ChangeType<T>(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            return (T)ToType(value, typeof(T));
        }
    }
}
