using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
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
        /// 分页查询：参数按位置交给SqlTextSelect(表, where, group, order, 主键, 列, 每页条数, 页码)，
        /// Total为总条数/总页数/当前页；主键不是字符串时按无主键处理
        /// </summary>
        public static TigerResult<T> GetDataForSql<T>(DbHelper dbHelper, string sql, string whereClause, string columns, string orderBy, object groupBy, string[] kind, int pageSize, int page)
        {
            try
            {
                List<DbParameter> pars;
                string uniKey = groupBy as string;
                string pageSql = new SqlTextSelect(DatabaseType.SqlServer, sql, whereClause, columns, orderBy, uniKey, kind, pageSize, page).ToString(out pars);
                DataTable dt = dbHelper.ExecuteDataTable(pageSql, pars == null ? null : pars.ToArray());
                TigerResult<T> result = new TigerResult<T>(ConvertTo<T>(dt));
                int total = dt.Rows.Count;
                if (pageSize > 0)
                {
                    List<DbParameter> countPars;
                    string allSql = new SqlTextSelect(DatabaseType.SqlServer, sql, whereClause, columns, "", uniKey, kind, 0, 1).ToString(out countPars);
                    object count = dbHelper.ExecuteScalar("select count(1) from (" + allSql + ") t_count", countPars == null ? null : countPars.ToArray());
                    total = Convert.ToInt32(count);
                }
                result.Total = Utility.GetTotal(page, pageSize, total);
                return result;
            }
            catch (Exception ex)
            {
                Logs.Error("GetDataForSql", sql + "," + ex.Message);
                return new TigerResult<T>(false, "Err_DataBase", ex.Message);
            }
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
