/*
 * Reads and edits two record sets, level records and unit records, through database views, using
 * the same pattern for each: a fetch, a delete and a column-selective update. Each fetch opens its
 * own connection and reads either every row or only rows changed since a given time into model
 * objects. It then returns them as UTF-8 JSON bytes, optionally compressed, through an out
 * parameter. Deletes and updates pass parameterized statements to
 * GlobalHelper._Global.ExecuteScaler, and outcomes come back in a W82RetMsg whose State tells
 * success and whose Msg carries text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL
{
	partial class ElementaryHelper
	{
        /// <summary>
        /// 获取所有级次档案信息
        /// </summary>
        public static W82RetMsg TYGetALLClassInfo(out byte[] data, bool isCompress, object endDate)
        {
            var retMsg = new W82RetMsg();
            List<W82TYClassInfo> list = null;
            list = new List<W82TYClassInfo>();
            SqlParameter sqlParameter = null;
            IDataReader dataReader = null;
            W82TYClassInfo classInfo = default(W82TYClassInfo);
            try
            {

                // The reader is read to the end and closed inside this using block because the
                // connection it reads from is disposed when the block ends.
                using (IDbConnection conn = GlobalHelper._Global.GetConnection())
                {
                    conn.Open();
                    string sql = "select * from V_W82_TYClassInfo ";
                    // A null endDate fetches the whole view; otherwise only rows whose UpdateTime
                    // is at or after endDate are returned.
                    if (endDate != null)
                    {
                        sql = "select * from V_W82_TYClassInfo where UpdateTime>=@EndDate ";
                        sqlParameter = new SqlParameter("@EndDate", endDate);
                    }
                    // sqlParameter is non-null only when the filtered query was chosen, so this
                    // picks the ExecuteReader call that matches the SQL text.
                    if (sqlParameter != null)
                    {
                        dataReader = GlobalHelper._Global.ExecuteReader(conn, sql, sqlParameter);
                    }
                    else
                    {
                        dataReader = GlobalHelper._Global.ExecuteReader(conn, sql);
                    }
                    while (dataReader.Read())
                    {
                        // Each row starts from the default value and the result of FillModel is
                        // what gets stored, so the list holds one object per row in reader order.
                        classInfo = default(W82TYClassInfo);
                        classInfo = classInfo.FillModel(dataReader);
                        list.Add(classInfo);
                    }
                    dataReader.Close();
                }
                // The list is serialized even when it is empty, so success with no rows gives the
                // JSON "[]" rather than null data.
                if (isCompress)
                {
                    // With isCompress set, the JSON bytes go through the Compress extension, and
                    // the caller must undo that before parsing.
                    data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list)).Compress(CompressionMode.Compress);
                }
                else
                {
                    data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
                }
                retMsg.State = true;
                return retMsg;
            }
            catch (Exception)
            {
                // On any failure data is null and State is false, so callers check State before
                // reading data; the exception is not kept.
                data = null;
                retMsg.Msg = "内部错误";
                retMsg.State = false;
                return retMsg;
            }
        }

        /// <summary>
        /// 删除级次信息
        /// </summary>
        public static W82RetMsg TYDeleteClassInfo(object classNo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            // A null key is rejected before any database call, with State false and an explanatory
            // Msg.
            if (classNo == null){
                retMsg.Msg = "传入的要删除的级次不能为空!";
                retMsg.State = false;
                return retMsg;
            }
            try
            {
                // Deletes every row whose Class_No equals classNo; State is set true even when no
                // row matched, since no affected count is checked.
                GlobalHelper._Global.ExecuteScaler("delete from V_W82_TYClassInfo where Class_No=@Class_No ", new SqlParameter[] { new SqlParameter("@Class_No", classNo) });
                retMsg.State = true;
                retMsg.Msg = "删除成功!";
                return retMsg;
            }
            catch (Exception ex)
            {
                GlobalHelper._Logger.Error("ElementaryHelper.TYDeleteClassInfo", ex.ToString());
                retMsg.Msg = "内部错误";
                retMsg.State = false;
                return retMsg;
            }
        }

        /// <summary>
        /// 修改级次信息
        /// </summary>
        public static W82RetMsg TYUpdateClassInfo(object classNo, object editColumns, W82TYClassInfo newClassInfo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            if (classNo == null)
            {
                retMsg.Msg = "传入的要修改的级次不能为空!";
                retMsg.State = false;
                return retMsg;
            }
            // editColumns must be a non-empty string[]. The emptiness check accepts any
            // IEnumerable<string>, but the cast below requires an array, and because it sits
            // before the try block an InvalidCastException would reach the caller instead of a
            // W82RetMsg.
            if (editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0)
            {
                retMsg.Msg = "修改的字段集合不能为空!";
                retMsg.State = false;
                return retMsg;
            }

            // Column values are read by reflection from newClassInfo, so it must be non-null and
            // have a public property for each name in editColumns.
            var originClassType = newClassInfo.GetType();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            string sql = "update V_W82_TYClassInfo set ";
            var columnNames = (string[])editColumns;
            for (int i = 0; i < columnNames.Length; i++)
            {
                var propertyName = columnNames[i];
                // GetProperty returns null for an unknown name, and the next line would then throw
                // outside the try block.
                var property = originClassType.GetProperty(propertyName);
                object value = property.GetValue(newClassInfo, null);
                // Each name serves both as the column in the SET list and as the parameter name,
                // so property names must match the view's columns. Example: {"Name","Flag"} yields
                // "update V_W82_TYClassInfo set Name=@Name,Flag=@Flag where Class_No=@Class_No ".
                sql = sql + propertyName + "=@" + propertyName;
                if (i < (columnNames.Length - 1))
                {
                    //如果不是最后一条记录，那么久添加一个,
                    sql += ",";
                }
                // Booleans are sent as the strings "1" or "0": value.ToString() gives "True" or
                // "False", which Convert.ToBoolean parses back.
                if (property.PropertyType == typeof(bool))
                {
                    sqlParameters.Add(new SqlParameter("@" + propertyName, Convert.ToBoolean(value.ToString()) ? "1" : "0"));
                }
                else
                {
                    // Other values are sent as their ToString() text, and null becomes an empty
                    // string rather than a database null.
                    sqlParameters.Add(new SqlParameter("@" + propertyName, (value == null ? "" : value.ToString())));
                }
            }
            // The key parameter is added after all SET parameters. If Class_No were also listed in
            // editColumns, the command would hold two parameters named @Class_No.
            sql = sql + " where Class_No=@Class_No ";
            sqlParameters.Add(new SqlParameter("@Class_No", classNo));
            try
            {
                GlobalHelper._Global.ExecuteScaler(sql, sqlParameters.ToArray());
                retMsg.State = true;
                retMsg.Msg = "修改成功!";
            }
            catch (Exception ex)
            {
                retMsg.State = false;
                // The full exception text is appended to Msg and returned to the caller, and
                // nothing is logged here.
                retMsg.Msg = "内部错误" + ex.ToString();
            }
            return retMsg;
        }

        /// <summary>
        /// 获取所有单位信息
        /// </summary>
        public static W82RetMsg TYGetALLUnitInfo(out byte[] data, bool isCompress, object endDate)
        {
            var retMsg = new W82RetMsg();
            List<W82TYUnitInfo> list = null;
            list = new List<W82TYUnitInfo>();
            SqlParameter sqlParameter = null;
            IDataReader dataReader = null;
            W82TYUnitInfo unitInfo = default(W82TYUnitInfo);
            try
            {

                // Follows the same flow as TYGetALLClassInfo, reading unit records from
                // V_W82_TYCBUNIT into W82TYUnitInfo objects.
                using (IDbConnection conn = GlobalHelper._Global.GetConnection())
                {
                    conn.Open();
                    string sql = "select * from V_W82_TYCBUNIT ";
                    // Uses the same endDate rule: null returns all units, otherwise only those
                    // with UpdateTime at or after endDate.
                    if (endDate != null)
                    {
                        sql = "select * from V_W82_TYCBUNIT where UpdateTime>=@EndDate ";
                        sqlParameter = new SqlParameter("@EndDate", endDate);
                    }
                    if (sqlParameter != null)
                    {
                        dataReader = GlobalHelper._Global.ExecuteReader(conn, sql, sqlParameter);
                    }
                    else
                    {
                        dataReader = GlobalHelper._Global.ExecuteReader(conn, sql);
                    }
                    while (dataReader.Read())
                    {
                        unitInfo = default(W82TYUnitInfo);
                        unitInfo = unitInfo.FillModel(dataReader);
                        list.Add(unitInfo);
                    }
                    dataReader.Close();
                }
                if (isCompress)
                {
                    data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list)).Compress(CompressionMode.Compress);
                }
                else
                {
                    data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
                }
                retMsg.State = true;
                return retMsg;
            }
            catch (Exception)
            {
                data = null;
                retMsg.Msg = "内部错误";
                retMsg.State = false;
                return retMsg;
            }
        }

        /// <summary>
        /// 删除单位信息
        /// </summary>
        public static W82RetMsg TYDeleteUnitInfo(object unitNo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            if (unitNo == null)
            {
                retMsg.Msg = "传入的要删除的单位不能为空!";
                retMsg.State = false;
                return retMsg;
            }
            try
            {
                // Units are keyed by the F_316 column; as with the level delete, success is
                // reported whether or not a row was removed.
                GlobalHelper._Global.ExecuteScaler("delete from V_W82_TYCBUNIT where F_316=@F_316 ", new SqlParameter[] { new SqlParameter("@F_316", unitNo) });
                retMsg.State = true;
                retMsg.Msg = "删除成功!";
                return retMsg;
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name, while Msg stays generic.
                GlobalHelper._Logger.Error("ElementaryHelper.TYDeleteUnitInfo", ex.ToString());
                retMsg.Msg = "内部错误";
                retMsg.State = false;
                return retMsg;
            }
        }
                
        /// <summary>
        /// 修改单位信息
        /// </summary>
        public static W82RetMsg TYUpdateUnitInfo(object unitNo, object editColumns, W82TYUnitInfo newUnitInfo)
        {
            W82RetMsg retMsg = new W82RetMsg();
            if (unitNo == null)
            {
                retMsg.Msg = "传入的要修改的单位不能为空!";
                retMsg.State = false;
                return retMsg;
            }
            // Has the same preconditions as TYUpdateClassInfo: a non-null unitNo, a non-empty
            // string[] of W82TYUnitInfo property names and a non-null newUnitInfo.
            if (editColumns == null || ((IEnumerable<string>)editColumns).Count() == 0)
            {
                retMsg.Msg = "修改的字段集合不能为空!";
                retMsg.State = false;
                return retMsg;
            }

            var originUnitType = newUnitInfo.GetType();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            string sql = "update V_W82_TYCBUNIT set ";
            var columnNames = (string[])editColumns;
            for (int i = 0; i < columnNames.Length; i++)
            {
                var propertyName = columnNames[i];
                var property = originUnitType.GetProperty(propertyName);
                object value = property.GetValue(newUnitInfo, null);
                sql = sql + propertyName + "=@" + propertyName;
                if (i < (columnNames.Length - 1))
                {
                    //如果不是最后一条记录，那么久添加一个,
                    sql += ",";
                }
                if (property.PropertyType == typeof(bool))
                {
                    sqlParameters.Add(new SqlParameter("@" + propertyName, Convert.ToBoolean(value.ToString()) ? "1" : "0"));
                }
                else
                {
                    sqlParameters.Add(new SqlParameter("@" + propertyName, (value == null ? "" : value.ToString())));
                }
            }
            // The WHERE clause keys on F_316, so listing F_316 in editColumns would add a second
            // @F_316 parameter.
            sql = sql + " where F_316=@F_316 ";
            sqlParameters.Add(new SqlParameter("@F_316", unitNo));
            try
            {
                GlobalHelper._Global.ExecuteScaler(sql, sqlParameters.ToArray());
                retMsg.State = true;
                retMsg.Msg = "修改成功!";
            }
            catch (Exception ex)
            {
                retMsg.State = false;
                // As in the level update, a failure returns the full exception text in Msg.
                retMsg.Msg = "内部错误" + ex.ToString();
            }
            return retMsg;
        }
	}
}
