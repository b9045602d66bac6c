/*
 * Maps database rows onto entity objects and builds SQL text from entity types, using reflection
 * over public properties or over members that carry AttributeInfo. SetVal and adw copy the DataRow
 * or IDataRecord columns whose names match DateTime, decimal, bool and string properties. They
 * fill the given object in place and return it, or log the error to the database and return null.
 * GetInsertSql, GetSelectSql and GetAttributeNamesForSql build column lists from property names.
 * GetAttributeSql reads table and column names from AttributeInfo and appends SqlParameter values
 * to the caller's list, so values reach SQL only as @-parameters while names are concatenated into
 * the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Business;
using System.Data;
using System.Data.SqlClient;

namespace Tiger.MiddleWare.Service.BLL
{
    class CreateSqlHelper
    {        
        /// <summary>
        /// 获取与属性名称相同的列并赋值给属性
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="dr">查询返回的DataRow对象</param>
        /// <returns>实体对象</returns>
        public static object SetVal(object obj, object dr)
        {
            // Any failure lands in the catch: a missing column (the DataRow indexer throws), a dr
            // that is not a DataRow, or text that DateTime.Parse rejects. Properties assigned
            // before the failure stay assigned on obj.
            try
            {
                // Only DateTime, decimal, bool and string properties are filled, and each of them
                // needs a column of the same name. For a DBNull column, ToString gives "", so a
                // decimal becomes 0, a bool becomes true (since "" is neither "0" nor "False"),
                // and a string becomes "".
                foreach (PropertyInfo property in obj.GetType().GetProperties())//遍历所有属性
                {
                    // A DBNull DateTime column is skipped, as adw does, so the property keeps its
                    // value instead of failing the whole row.
                    if (property.PropertyType == typeof(System.DateTime))//属性是否为Datetime类型
                    {
                        if (((DataRow)dr)[property.Name] is System.DBNull) continue;
                        // The value goes through ToString and DateTime.Parse, so it relies on the
                        // current culture parsing back the text it produced.
                        property.SetValue(obj, DateTime.Parse(((DataRow)dr)[property.Name].ToString()), null);//赋值
                    }
                    else if (property.PropertyType == typeof(System.Decimal))//属性是否为decimal类型
                        property.SetValue(obj, Decimal.Parse(string.IsNullOrEmpty(((DataRow)dr)[property.Name].ToString()) ? "0" : ((DataRow)dr)[property.Name].ToString()), null);//赋值
                    else if (property.PropertyType == typeof(System.Boolean))//属性是否为boolean类型
                        property.SetValue(obj, ((((DataRow)dr)[property.Name].ToString().Trim() == "0" || string.Equals(((DataRow)dr)[property.Name].ToString().Trim(), "False", StringComparison.OrdinalIgnoreCase)) ? false : true), null);//赋值
                    //字符串类型去掉首尾空格
                    else if (property.PropertyType == typeof(System.String))
                        property.SetValue(obj, ((DataRow)dr)[property.Name].ToString().Trim(), null);//赋值
                }
                // The returned object is the same instance that was passed in, now filled.
                return obj;//返回            
            }
            catch (Exception ex)
            {
                // The full exception text is written to the database log instead of being
                // rethrown.
                GlobalHelper._Global.WriterErrorLogToDataBase("CreateSqlHelper.SetVal", "赋值出错，详细信息：" + ex.ToString());
                // Callers get null on failure and must check for it before using the result.
                return null;
            }
        }

        /// <summary>
        /// 获取与属性名称相同的列并赋值给属性
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="idr">查询返回的IDataRecord对象</param>
        /// <returns>实体对象</returns>
        public static object adw(object obj, object idr)
        {
            try
            {
                // Unlike SetVal, every handled type skips DBNull, so a null column leaves the
                // property's current value. A null decimal stays as it was instead of becoming 0,
                // and a null bool stays as it was instead of becoming true.
                foreach (PropertyInfo property in obj.GetType().GetProperties())//遍历所有属性
                {
                    if (property.PropertyType == typeof(System.DateTime))//属性是否为Datetime类型
                    {
                        if (((System.Data.IDataRecord)idr)[property.Name] is System.DBNull) continue;
                        property.SetValue(obj, DateTime.Parse(((System.Data.IDataRecord)idr)[property.Name].ToString()), null);//赋值                    
                    }
                    else if (property.PropertyType == typeof(System.Decimal))//属性是否为decimal类型
                    {
                        if (((System.Data.IDataRecord)idr)[property.Name] is System.DBNull) continue;
                        // A non-null column whose text is empty maps to 0; any other text must
                        // parse as a decimal in the current culture or the catch is reached.
                        property.SetValue(obj, Decimal.Parse(string.IsNullOrEmpty(((System.Data.IDataRecord)idr)[property.Name].ToString()) ? "0" : ((System.Data.IDataRecord)idr)[property.Name].ToString()), null);//赋值
                    }
                    else if (property.PropertyType == typeof(System.Boolean))//属性是否为boolean类型
                    {
                        if (((System.Data.IDataRecord)idr)[property.Name] is System.DBNull) continue;
                        // After trimming, "0" and "False" map to false; any other value maps to
                        // true.
                        property.SetValue(obj, ((((System.Data.IDataRecord)idr)[property.Name].ToString().Trim() == "0" || string.Equals(((System.Data.IDataRecord)idr)[property.Name].ToString().Trim(), "False", StringComparison.OrdinalIgnoreCase)) ? false : true), null);//赋值
                    }
                    //字符串类型去掉首尾空格
                    else if (property.PropertyType == typeof(System.String))
                    {
                        if (((System.Data.IDataRecord)idr)[property.Name] is System.DBNull) continue;
                        // Strings are trimmed, so "  abc " is stored as "abc".
                        property.SetValue(obj, ((System.Data.IDataRecord)idr)[property.Name].ToString().Trim(), null);//赋值
                    }
                }
                // The same instance that was passed in is returned, filled in place.
                return obj;//返回            
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("CreateSqlHelper.SetVal", "赋值出错，详细信息：" + ex.ToString());
                // As in SetVal, a failure is logged and null is returned, and any properties
                // already set keep their new values.
                return null;
            }
        }

        /// <summary>
        /// 获取Insert的语句
        /// </summary>
        /// <param name="obj">实体类对象</param>
        /// <returns></returns>
        public static String GetInsertSql(object obj,ref List<SqlParameter> sqlParameters)
        {
            // The result holds only the column list and the values clause. For properties Id and
            // Name it gives "Id,Name values(@Id,@Name)", with no INSERT INTO, table name or
            // opening parenthesis.
            String sql = "";
            // Both loops walk this one array, so the nth column always pairs with the nth
            // parameter, even though GetProperties promises no fixed order.
            PropertyInfo[] propertyInfos = obj.GetType().GetProperties();
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                PropertyInfo propertyInfo = propertyInfos[i];
                sql += "" + propertyInfo.Name.Trim() + ",";
            }
            // This drops the trailing comma. A type with no public properties leaves sql empty,
            // and Substring(0, -1) then throws ArgumentOutOfRangeException, which is not caught
            // here.
            sql = sql.Substring(0, sql.Length - 1);
            sql+= " values(";
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                PropertyInfo propertyInfo = propertyInfos[i];
                object value = propertyInfo.GetValue(obj, null);
                if (propertyInfo.PropertyType == typeof(System.Boolean))//属性是否为boolean类型
                {
                    sql += "@" + propertyInfo.Name.Trim() +",";
                    // A bool value becomes the string "True" or "0".
                    sqlParameters.Add(new SqlParameter("@" + propertyInfo.Name.Trim(), bool.Parse(value.ToString())?"True":"0"));
                }
                else
                {
                    sql+= "@" + propertyInfo.Name.Trim() + ",";
                    // A null property value is sent as an empty string rather than DBNull.
                    // Parameters are appended to the list passed in, so entries already there are
                    // kept.
                    sqlParameters.Add(new SqlParameter("@" + propertyInfo.Name.Trim(), (value == null) ? "" : value));
                }
            }
            sql = sql.Substring(0, sql.Length - 1);//去掉最后一个逗号
            sql += ")";
            return sql;
        }

        /// <summary>
        /// 获取select的语句
        /// </summary>
        /// <param name="obj">实体类对象</param>
        /// <returns></returns>
        public static String GetSelectSql(object obj)
        {
            String sql = "";
            PropertyInfo[] propertyInfos = obj.GetType().GetProperties();
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                PropertyInfo propertyInfo = propertyInfos[i];
                sql += propertyInfo.Name.Trim() + ",";
            }
            // The trailing comma becomes a space, for example "Id,Name ". As in GetInsertSql, a
            // type with no properties makes Substring throw.
            sql = sql.Substring(0, sql.Length - 1) + " ";
            return sql;
        }


        /// <summary>
        /// 根据类的特性,获取SQL语句
        /// </summary>
        /// <param name="objValue">类对象的值</param>
        /// <param name="sql">枚举类型的常</param>
        /// <param name="pars">返回该对象对应的Sql语句的DATATABLE参数集合</param>
        /// <returns>Sql语句</returns>
        public static string GetAttributeSql(object objValue, SqlType sql, ref List<SqlParameter> pars)
        {
            string tableName = "";
            string columnSql = "(";
            string valueSql = "(";

            Type objType = objValue.GetType();

            //类上标记的特性为表名
            object[] tableAttrs = objType.GetCustomAttributes(typeof(AttributeInfo), false);
            // If the class carries several AttributeInfo attributes, the last one returned wins.
            // With none, tableName stays empty and the statement has no table name.
            for (int i = 0; i < tableAttrs.Length; i++)
            {
                tableName = ((AttributeInfo)tableAttrs[i]).ColumnsName;
            }

            // Fields, properties and methods are all scanned, public or not, instance or static.
            // Only members carrying AttributeInfo take part, and the column name comes from
            // ColumnsName, not from the member name.
            MemberInfo[] memberInfos = objType.GetMembers(BindingFlags.Public | System.Reflection.BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);

            //把每一个成员遍历出来，然后进行相关处理
            for (int i = 0; i < memberInfos.Length; i++)
            {
                MemberInfo member = memberInfos[i];

                //被标记的特性赋值
                object[] objectAttrs = member.GetCustomAttributes(typeof(AttributeInfo), false);
                if (objectAttrs == null || objectAttrs.Length == 0) continue;

                foreach (AttributeInfo objectAttr in objectAttrs)
                {
                    switch (sql)
                    {
                        #region 生成insert 的语句，用于向数据库insert 一条记录
                        case SqlType.Insert:
                            // This continue moves to the next attribute in the foreach rather than
                            // leaving the switch, so attributes without IsInsert add nothing.
                            if (!objectAttr.IsInsert) continue;
                            //生成insert 的语句，用于向数据库insert 一条记录
                            //如：insert into Student (StudID,StudName,Age) values(@StudID,@StudName,@Age)
                            columnSql += objectAttr.ColumnsName + ",";
                            valueSql += "@" + objectAttr.ColumnsName + ",";
                            //生成参数，没有默认值时取属性的值
                            if (string.IsNullOrEmpty(objectAttr.DefaultValue))
                            {
                                // The value is read from a public property whose name equals the
                                // member's name. A marked field or non-public property with no
                                // DefaultValue finds no match, so First throws
                                // InvalidOperationException, which this method does not catch.
                                PropertyInfo property = objValue.GetType().GetProperties().Where(p => p.Name == member.Name).First();
                                // A null value is sent as an empty string. When DefaultValue is
                                // set, the else branch passes it as a string in place of the
                                // property value.
                                pars.Add(new SqlParameter("@" + objectAttr.ColumnsName, property.GetValue(objValue, null) != null ? property.GetValue(objValue, null) : ""));
                            }
                            else
                            {
                                pars.Add(new SqlParameter("@" + objectAttr.ColumnsName, objectAttr.DefaultValue));
                            }
                            break;
                        #endregion 添加结束

                        #region 创建存储过程时，向Sql中插入参数使用
                        case SqlType.Create:
                            // Create and Delete add no columns or parameters, and the final switch
                            // returns an empty string for them.
                            continue;
                        #endregion

                        #region 删除的SQL语句
                        case SqlType.Delete:
                            continue;
                        #endregion

                        #region 更新的SQL语句，用于更新数据库的一条记录
                        case SqlType.Update:
                            // Update builds Col=@Col pairs. StudName and Age give
                            // "(StudName=@StudName,Age=@Age)" here and "Update Student Set
                            // StudName=@StudName,Age=@Age" at the end, and no WHERE clause is
                            // added by this method.
                            if (!objectAttr.IsUpdate) continue;
                            //生成update 的语句，用于更新数据库的一条记录
                            //如：update Student set Name =@Name where ID=@ID
                            columnSql += objectAttr.ColumnsName + "=@" + objectAttr.ColumnsName + ",";

                            //生成参数，没有默认值时取属性的值
                            if (!string.IsNullOrEmpty(objectAttr.DefaultValue))
                            {
                                pars.Add(new SqlParameter("@" + objectAttr.ColumnsName, objectAttr.DefaultValue));
                            }
                            else
                            {
                                PropertyInfo property = objValue.GetType().GetProperties().Where(p => p.Name == member.Name).First();
                                pars.Add(new SqlParameter("@" + objectAttr.ColumnsName, property.GetValue(objValue, null) != null ? property.GetValue(objValue, null) : ""));
                            }
                            break;
                        #endregion

                        #region  查询数据库的一条记录的sql 语句
                        case SqlType.Select:
                            // Select adds column names only and creates no parameters.
                            if (!objectAttr.IsSelect) continue;

                            //生成select 的语句，用于向数据库select 一条记录
                            //如：select StudID,StudNaem,Age from Student where StudID=@StudID
                            columnSql += objectAttr.ColumnsName + ",";
                            break;
                        #endregion
                    }
                }
            }

            //去掉最后一个逗号
            if (columnSql != "(")
            {
                // This trims the final comma and closes the list. For Insert with StudID and
                // StudName it yields "(StudID,StudName)" here and "(@StudID,@StudName)" below.
                columnSql = columnSql.Substring(0, columnSql.Length - 1) + ")";
            }
            if (valueSql != "(")
            {
                valueSql = valueSql.Substring(0, valueSql.Length - 1) + ")";
            }

            switch (sql)
            {
                case SqlType.Insert:
                    return "Insert Into " + tableName + " " + columnSql + " Values " + valueSql;
                case SqlType.Update:
                    // Substring strips the outer parentheses, for Select as well. If no member
                    // matched, columnSql is still "(" and Substring(1, -1) throws
                    // ArgumentOutOfRangeException.
                    return "Update " + tableName + " Set  " + columnSql.Substring(1, columnSql.Length - 2);
                case SqlType.Select:
                    return " Select " + columnSql.Substring(1, columnSql.Length - 2) + " From " + tableName;
                default:
                    return "";
            }
        }

        /// <summary>
        /// 类型的公共实例属性名，以逗号连接，用作 SELECT 的列清单；没有属性时为空串。
        /// </summary>
        public static string GetAttributeNamesForSql(Type type)
        {
            // Unlike GetSelectSql, this adds no trailing space, and a type with no public instance
            // properties yields "" instead of throwing. Static properties are left out here, while
            // GetSelectSql includes them.
            return string.Join(",", type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name).ToArray());
        }
    }
}
