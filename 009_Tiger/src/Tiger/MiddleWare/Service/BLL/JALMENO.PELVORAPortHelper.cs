/*
 * Reads and writes store data in a SQL Server database through GlobalHelper._Global.GetDBHelper().
 * It covers stock lookups; add, edit and delete for categories, brands, units, suppliers and
 * items; return sheets numbered from a locked sequence row; and queries of sale flows, pay flows
 * and in-stock and return sheets. Every method is static and opens its own connection or
 * transaction, so no state is shared between calls. Most report the outcome through W82RetMsg
 * State and Msg, or through null or an array, instead of throwing. Edit methods build UPDATE
 * column lists by reflection, while inserts and selects take column lists and parameters from
 * CreateSqlHelper. Single and batch item inserts share a private worker that runs on a transaction
 * the caller commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Tiger.Utility.DbAccess;
using System.Data;
using System.Data.SqlClient;
using Tiger.MiddleWare.Models;
using Tiger.Utility;
using Tiger.MiddleWare.Business;
using Tiger.Global;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 易商助手所用到服务方法类
    /// </summary>
    public class PELVORAPortHelper
    {
        /// <summary>
        /// 获取门店商品库存(单品)
        /// </summary>
        /// <param name="item_no">商品编号</param>
        /// <returns>结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82BranchStock GetBranchStock(string item_no)
        {

            // This object is returned even when no row matches or an exception occurs, so callers
            // never get null. A missing item leaves every field at the model's default, and
            // item_no stays unset.
            W82BranchStock stock = new W82BranchStock();
            try
            {
                // The using block disposes the connection when the block ends, including when an
                // exception leaves it early.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    // The column order item_no, stock_qty, cost_price must match the ordinals 0, 1
                    // and 2 read below.
                    string sql = "select item_no,stock_qty,cost_price  from i_stock  where item_no=@item_no";
                    // item_no is trimmed before matching. A null item_no throws here, is caught
                    // below and logged, and the default stock object is returned.
                    SqlParameter parameter = new SqlParameter("@item_no", item_no.Trim());
                    IDataReader reader = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, sql, parameter);
                    // If several rows share the item number, each row overwrites the previous
                    // values, so the last row read wins. With no rows, the loop never runs.
                    while (reader.Read())
                    {
                        // The IsDBNull checks leave a NULL column at the model's default instead
                        // of calling a typed getter on a NULL value.
                        if (!reader.IsDBNull(0)) { stock.item_no = reader.GetString(0); }
                        if (!reader.IsDBNull(1)) { stock.stock_qty = reader.GetDecimal(1); }
                        if (!reader.IsDBNull(2)) { stock.cost_price = reader.GetDecimal(2); }
                    }
                    // The reader is closed while the connection is still open, before the using
                    // block disposes the connection.
                    reader.Close();

                }
            }
            catch (Exception ex)
            {
                // Errors are only logged to the database and not rethrown. Callers see the same
                // default object as for an unknown item.
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetBranchStock", "出错：" + ex.ToString());
            }
            return stock;
        }


        /// <summary>
        /// 获取部分门店商品库存
        /// </summary>
        /// <returns>结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82BranchStock[] GetBranchStocks()
        {
            // This first instance is never added to the list, because each row replaces it with a
            // fresh object.
            W82BranchStock stock = new W82BranchStock();
            List<W82BranchStock> stockList = new List<W82BranchStock>();

            try
            {
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    // There is no WHERE clause, so every row of i_stock is read into memory.
                    string sql = "select item_no,stock_qty,cost_price  from i_stock";

                    // A null parameter argument means the statement runs with no parameters.
                    IDataReader reader = GlobalHelper._Global.GetDBHelper().ExecuteReader(conn, sql, null);
                    while (reader.Read())
                    {
                        // A new object per row keeps the list entries distinct. Reusing one
                        // instance would leave every entry pointing at the last row's values.
                        stock = new W82BranchStock();
                        if (!reader.IsDBNull(0)) { stock.item_no = reader.GetString(0); }
                        if (!reader.IsDBNull(1)) { stock.stock_qty = reader.GetDecimal(1); }
                        if (!reader.IsDBNull(2)) { stock.cost_price = reader.GetDecimal(2); }
                        stockList.Add(stock);

                    }
                    reader.Close();

                }


            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetBranchStocks", "出错：" + ex.ToString());
            }

            // Never null. On an exception, this returns the rows collected before the failure,
            // which may be none.
            return stockList.ToArray();
        }
         
        /// <summary>
        /// 编辑类别信息
        /// </summary>
        /// <param name="classNo"></param>
        /// <param name="newClassName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditClassInfo(string classNo, string newClassName)
        {

            // The W82RetMsg is filled with State and a message on both the success path and the
            // failure path.
            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Unlike the sibling edit and delete methods, this one opens its own connection
                // and passes it to the helper.
                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();
                    // The row count is not checked. An unknown cat_no updates nothing and still
                    // reports success.
                    string sql = "update i_cat set desp=@newClassName where cat_no=@class_no";
                    SqlParameter[] parameters =
                    {
                        new SqlParameter("@newClassName",newClassName.Trim()),
                        new SqlParameter("@class_no",classNo.Trim())
                     };

                    // The return value of ExecuteNonQuery is discarded, so the number of affected
                    // rows plays no part in the result.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(conn, sql, parameters);

                    ret.State = true;
                    ret.Msg = "修改成功";
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a null argument whose Trim throws, ends here with State
                // false.
                ret.State = false;
                // Msg carries the full exception text, including the stack trace, back to the
                // caller.
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 删除商品类别
        /// </summary>
        /// <param name="classNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg DeleteClassInfo(string classNo)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Deleting a category number that does not exist affects no rows and is still
                // reported as success.
                string sql = "delete from i_cat where cat_no=@class_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@class_no",classNo.Trim())
                     };
                // This uses the helper overload that takes no connection or transaction argument.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "删除成功";


            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 新增商品类别
        /// </summary>
        /// <param name="classNo"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertClassInfo(string classNo, string className)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Unlike InsertSupInfo and the item inserts, no existence check runs first. Any
                // error the insert raises comes back through the catch as State false.
                string sql = "insert into i_cat(cat_no,desp) values(@class_no,@class_name)";
                SqlParameter[] parameters =
                     {
                        new SqlParameter("@class_no",classNo.Trim()),
                        new SqlParameter("@class_name",className.Trim()),
                     };

                // The trimmed number and name are the only two values written. Other i_cat columns
                // get whatever the table supplies.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "新增成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }



        /// <summary>
        /// 编辑商品品牌
        /// </summary>
        /// <param name="brandNo"></param>
        /// <param name="newBrandName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditBrandInfo(string brandNo, string newBrandName)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {

                // This follows the same pattern as EditClassInfo, on i_brand keyed by brand_no. A
                // missing brand matches no rows and still reports success.
                string sql = "update i_brand set desp=@newBrandName where brand_no=@brand_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@newBrandName",newBrandName.Trim()),
                        new SqlParameter("@brand_no",brandNo.Trim())
                     };

                // This uses the helper overload that takes no connection argument, as the delete
                // and insert methods do.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "修改成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 删除商品品牌
        /// </summary>
        /// <param name="brandNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg DeleteBrandInfo(string brandNo)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Deleting a missing brand number is not treated as an error.
                string sql = "delete from i_brand where brand_no=@brand_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@brand_no",brandNo.Trim())
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "删除成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 新增商品品牌
        /// </summary>
        /// <param name="brandNo"></param>
        /// <param name="brandName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertBrandInfo(string brandNo, string brandName)
        {
            W82RetMsg ret = new W82RetMsg();

            try
            {
                // No duplicate check runs first. Whatever the insert raises comes back as State
                // false with the exception text.
                string sql = "insert into i_brand(brand_no,desp) values(@brand_no,@brand_name)";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@brand_no",brandNo.Trim()),
                        new SqlParameter("@brand_name",brandName.Trim()),
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "新增成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }



        /// <summary>
        /// 编辑商品单位
        /// </summary>
        /// <param name="unitNo"></param>
        /// <param name="newUnitName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditUnitInfo(string unitNo, string newUnitName)
        {
            W82RetMsg ret = new W82RetMsg();


            try
            {

                // This follows the same pattern on i_unit keyed by unit_no. Both values are
                // trimmed before they are bound.
                string sql = "update i_unit set desp=@newUnitName where unit_no=@unit_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@newUnitName",newUnitName.Trim()),
                        new SqlParameter("@unit_no",unitNo.Trim())
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "修改成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 删除商品单位
        /// </summary>
        /// <param name="unitNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg DeleteUnitInfo(string unitNo)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Deleting a missing unit number affects no rows and still returns success.
                string sql = "delete from i_unit where unit_no=@unit_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@unit_no",unitNo.Trim())
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "删除成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }

        /// <summary>
        /// 新增商品单位
        /// </summary>
        /// <param name="unitNo"></param>
        /// <param name="unitName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertUnitInfo(string unitNo, string unitName)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                // Only the number and name are inserted. Errors come back as State false.
                string sql = "insert into i_unit(unit_no,desp) values(@unit_no,@unit_name)";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@unit_no",unitNo.Trim()),
                        new SqlParameter("@unit_name",unitName.Trim()),
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "新增成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }


        /// <summary>
        /// 编辑供应商
        /// </summary>
        /// <param name="editColumns"></param>
        /// <param name="newSupInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditSupInfo(string[] editColumns, W82HLSupInfo newSupInfo)
        {
            // The update is assembled in this method as "update s_supcust set col=@col,... where
            // sup_no=@sup_no".
            W82RetMsg ret = new W82RetMsg();
            string sql = "update s_supcust set ";
            // A blank sup_no or an empty column list returns before any database work. Both cases
            // give the same message.
            if (string.IsNullOrEmpty(newSupInfo.sup_no) || editColumns == null || editColumns.Count() == 0)
            {
                ret.State = false;
                ret.Msg = "没有需要更新的字段";
                return ret;
            }

            // Reflection uses the runtime type of the object, so column names are matched against
            // its public properties.
            Type tpSource = newSupInfo.GetType();

            List<SqlParameter> parameters = new List<SqlParameter>();

            for (int i = 0; i < editColumns.Length; i++)
            {
                string key = editColumns[i];

                // Each name must match a public property exactly, including case, because the
                // lookup uses the key untrimmed while the SQL uses the trimmed key. An unmatched
                // name leaves drop null, and the next line throws outside the try.
                PropertyInfo drop = tpSource.GetProperty(key);
                object value = drop.GetValue(newSupInfo, null);
                // For editColumns {"colA","colB"}, the text grows to "update s_supcust set
                // colA=@colA, colB=@colB". Column names go into the SQL text, while values are
                // bound as parameters.
                sql = sql + (i > 0 ? "," : "") + " " + key.Trim() + "=@" + key.Trim();
                // Only properties declared exactly as Boolean take this branch. A bool? property
                // falls to the string branch below.
                if (drop.PropertyType == typeof(Boolean))
                {
                    // Boolean.Parse of the value's text turns true into "1" and false into "0", so
                    // bit columns receive a numeric string.
                    parameters.Add(new SqlParameter("@" + key.Trim(), Boolean.Parse(value.ToString()) == true ? "1" : "0"));
                }
                else
                {
                    // A null value is bound as an empty string, not DBNull. Every other value is
                    // sent as its trimmed ToString text, and SQL Server converts it to the column
                    // type.
                    parameters.Add(new SqlParameter("@" + key.Trim(), value == null ? "" : value.ToString().Trim()));
                }


            }


            // The key column is appended last, so the parameter list ends with @sup_no.
            sql += " where sup_no=@sup_no";
            // sup_no is bound exactly as given, without the Trim that DeleteSupInfo applies.
            parameters.Add(new SqlParameter("@sup_no", newSupInfo.sup_no));
            try
            {
                // Only the execution is inside the try. Reflection failures above reach the caller
                // as exceptions.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters.ToArray());
                ret.State = true;
                ret.Msg = "修改成功";
            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }
            return ret;

        }

        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="supNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg DeleteSupInfo(string supNo)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {
                string sql = "delete from s_supcust where sup_no=@sup_no";
                SqlParameter[] parameters =
                    {
                        new SqlParameter("@sup_no",supNo.Trim())
                     };

                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "删除成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;

        }

        /// <summary>
        /// 新增供应商
        /// </summary>
        /// <param name="supInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertSupInfo(W82HLSupInfo supInfo)
        {
            // CreateSqlHelper.GetInsertSql fills this list through its ref parameter.
            List<SqlParameter> parameters = new List<SqlParameter>();
            W82RetMsg ret = new W82RetMsg();
            // The transaction is taken from the helper before any work, so the existence check and
            // the insert commit or roll back together.
            IDbTransaction trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

            // An oper_date in year 1899 or year 0001 (the DateTime default) is replaced with the
            // current time. This changes the caller's object.
            if (supInfo.oper_date.ToString("yyyy") == "1899")
            {
                supInfo.oper_date = DateTime.Now;
            }
            if (supInfo.oper_date.ToString("yyyy") == "0001")
            {
                supInfo.oper_date = DateTime.Now;
            }
            // The insert text and parameters are built after the date fix, so the bound oper_date
            // is the replaced value.
            string sql = "insert into s_supcust " + CreateSqlHelper.GetInsertSql(supInfo, ref parameters);
            try
            {

                // The trimmed sup_no is looked up inside the same transaction as the insert.
                string sql1 = "select sup_no from s_supcust where sup_no=@sup_no";

                object state = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, sql1,
                    new SqlParameter("@sup_no", supInfo.sup_no.Trim()));


                // A duplicate number still returns State true, so callers cannot tell "already
                // exists" from "added" by State alone; only Msg differs. The transaction is
                // rolled back on this path.
                if (state != null && !string.IsNullOrEmpty(state.ToString()))
                {
                    ret.State = true;
                    ret.Msg = string.Format("编号{0}已存在供应商", supInfo.sup_no.Trim());
                    // The duplicate case is also written to the error log, although the returned
                    // State is true.
                    GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.InsertSupInfo", string.Format("编号{0}已存在供应商", supInfo.sup_no.Trim()));
                    trans.Rollback();

                }
                else
                {
                    // The insert runs inside the same transaction as the lookup, and the commit
                    // follows only after it succeeds.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql,
                       parameters.ToArray());
                    ret.State = true;
                    ret.Msg = string.Format("新增供应商{0}成功", supInfo.sup_no.Trim());
                    trans.Commit();
                }

            }
            catch (Exception ex)
            {

                // The catch rolls back whatever the transaction did before returning State false.
                if (trans != null) { trans.Rollback(); }

                ret.State = false;
                ret.Msg = string.Format("新增供应商{0}发生异常：", supInfo.sup_no.Trim()) + ex.ToString();
                // The same failure text returned in Msg is also written to the error log.
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.InsertSupInfo", string.Format("新增供应商{0}发生异常：", supInfo.sup_no.Trim()) + ex.ToString()); //记录日志
            }

            return ret;



        }

        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="editColumns"></param>
        /// <param name="newItem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg EditItemInfo(string[] editColumns, W82ItemInfo newItem)
        {

            W82RetMsg ret = new W82RetMsg();
            // This follows the same reflection-built pattern as EditSupInfo, targeting i_item
            // keyed by item_no.
            string sql = "update i_item set ";
            // Without an item number or any column, the method returns State false and does not
            // touch the database.
            if (string.IsNullOrEmpty(newItem.item_no) || editColumns == null || editColumns.Count() == 0)
            {
                ret.State = false;
                ret.Msg = "没有需要更新的字段";
                return ret;
            }

            Type tpSource = newItem.GetType();
            List<SqlParameter> parameters = new List<SqlParameter>();

            for (int i = 0; i < editColumns.Length; i++)
            {
                string key = editColumns[i];

                // Names must match a W82ItemInfo property exactly. An unknown name leaves drop
                // null and throws outside the try.
                PropertyInfo drop = tpSource.GetProperty(key);
                object value = drop.GetValue(newItem, null);
                sql = sql + (i > 0 ? "," : "") + " " + key.Trim() + "=@" + key.Trim();
                if (drop.PropertyType == typeof(Boolean))
                {
                    // Boolean properties become "1" or "0". Other values become trimmed text, or
                    // an empty string for null.
                    parameters.Add(new SqlParameter("@" + key.Trim(), Boolean.Parse(value.ToString()) == true ? "1" : "0"));
                }
                else
                {
                    parameters.Add(new SqlParameter("@" + key.Trim(), value == null ? "" : value.ToString().Trim()));
                }


            }

            // item_no is bound untrimmed as the last parameter.
            sql += " where item_no=@item_no";
            parameters.Add(new SqlParameter("@item_no", newItem.item_no));
            try
            {
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters.ToArray());
                ret.State = true;
                ret.Msg = "修改成功";


            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;

        }

        /// <summary>
        /// 批量新增门店商品
        /// </summary>
        /// <param name="itemInfos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertItemInfos(W82ItemInfo[] itemInfos)
        {
            W82RetMsg ret = new W82RetMsg();
            // One transaction spans the whole batch, so a failing item undoes the inserts of every
            // earlier item.
            IDbTransaction trans = GlobalHelper._Global.GetDBHelper().GetTransaction();

            // A null array throws here, because nothing in this method catches exceptions.
            foreach (var one in itemInfos)
            {
                ret = InsertItemInfo(trans, one);
                // Existing item numbers return State true, so duplicates are skipped and the batch
                // continues. Only a validation failure or an exception stops it.
                if (!ret.State)
                {
                    trans.Rollback(); //回滚
                    return ret;
                }
            }

            // An empty array still commits, and the W82RetMsg built at the start is returned
            // unfilled.
            trans.Commit();

            // On success, ret holds only the last item's result, so Msg describes just that item.
            return ret;
        }

        /// <summary>
        /// 新增门店商品(单个)
        /// </summary>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertItemInfo(W82ItemInfo itemInfo)
        {
            W82RetMsg ret = new W82RetMsg();
            // The single-item insert wraps the shared worker in its own transaction.
            IDbTransaction trans = GlobalHelper._Global.GetDBHelper().GetTransaction();
            ret = InsertItemInfo(trans, itemInfo);
            // State true covers both a real insert and an already-existing item. In the second
            // case the commit has nothing to write.
            if (ret.State)
            {
                trans.Commit();
            }
            else
            {
                trans.Rollback();
            }
            return ret;
        }

        /// <summary>
        /// 供内部使用的私有方法
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static W82RetMsg InsertItemInfo(object trans, object itemInfo)
        {
            // Callers must pass an IDbTransaction and a W82ItemInfo, because the body casts both
            // arguments to those types.
            W82RetMsg ret = new W82RetMsg();
            List<SqlParameter> listParams = new List<SqlParameter>();
            // The insert text is built before validation. It is used only if the item passes and
            // does not already exist.
            string sql = "insert into i_item " + CreateSqlHelper.GetInsertSql(itemInfo, ref listParams);

            // CheckItem writes its reason into ret.Msg through ref. On failure, State is false and
            // the database is not touched.
            ret.State = CheckItem(itemInfo, ref ret.Msg);
            if (ret.State)
            {
                try
                {
                    string sql1 = "select item_no from i_item where item_no=@item_no";

                    // The existence check runs on the caller's transaction with the untrimmed
                    // item_no.
                    object state = GlobalHelper._Global.GetDBHelper().ExecuteScalar((System.Data.IDbTransaction)trans, sql1,
                        new SqlParameter("@item_no", ((W82ItemInfo)itemInfo).item_no));

                    // A found row leaves the table unchanged but reports State true and logs the
                    // duplicate.
                    if (state != null && !string.IsNullOrEmpty(state.ToString()))
                    {
                        ret.State = true;
                        ret.Msg = string.Format("编号为{0}的商品已存在", ((W82ItemInfo)itemInfo).item_no.Trim());

                        GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.InsertItemInfo", string.Format("编号为{0}的商品已存在", ((W82ItemInfo)itemInfo).item_no.Trim())); //记录日志

                    }
                    else
                    {
                        // This uses the parameters GetInsertSql gathered from the same item
                        // object.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery((System.Data.IDbTransaction)trans, sql, listParams.ToArray());
                        ret.State = true;
                        ret.Msg = string.Format("商品{0}添加成功！", ((W82ItemInfo)itemInfo).item_no.Trim());
                    }
                }
                catch (Exception ex)
                {
                    // This method does not roll back. State false tells the calling method to roll
                    // back.
                    ret.State = false;
                    ret.Msg = string.Format("新增商品{0}发生异常：", ((W82ItemInfo)itemInfo).item_no.Trim()) + ex.ToString();
                }

            }
            return ret;

        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="itemNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg DeleteItemInfo(string itemNo)
        {

            W82RetMsg ret = new W82RetMsg();

            try
            {

                // Deleting a missing item number is not treated as an error.
                string sql = "delete from i_item where item_no=@item_no";
                SqlParameter[] parameters =
                  {
                        new SqlParameter("@item_no",itemNo.Trim())
                     };


                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql, parameters);
                ret.State = true;
                ret.Msg = "删除成功";

            }
            catch (Exception ex)
            {
                ret.State = false;
                ret.Msg = "发生异常：" + ex.ToString();
            }

            return ret;
        }


        /// <summary>
        /// 插入退货单到数据库
        /// </summary>
        /// <param name="inStockOrderInfo">退货单</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82RetMsg InsertInOrderInfo(W82ReturnOrderInfo inStockOrderInfo)
        {
            W82RetMsg ret = new W82RetMsg();
            IDbTransaction trans = null;
            // These two settings supply branch_no and supcust_no for the header. If either is
            // empty, the method returns before opening a connection.
            string shortNo = SettingHelper.GetStockNo();
            string supNo = SettingHelper.GetSupNo();
            if (string.IsNullOrEmpty(shortNo)) { ret.State = false; ret.Msg = "未配置门店编号或供应商编号"; return ret; }
            if (string.IsNullOrEmpty(supNo)) { ret.State = false; ret.Msg = "未配置门店编号或供应商编号"; return ret; }

            List<SqlParameter> parameters = new List<SqlParameter>();

            using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
            {
                try
                {
                    conn.Open();
                    // -1 marks "no sequence row found yet", which the check after the lookup
                    // handles.
                    int counter = -1;
                    // The sequence update, header insert, detail inserts and copy all run in this
                    // one transaction.
                    trans = conn.BeginTransaction();
                    // RETURN_SQ_DATE_STYLE chooses the sequence period. "0" keys the row by year,
                    // and any other value keys it by date text yyyy-MM-dd. If the parameter is
                    // missing, the method rolls back and returns an error.
                    object seedStyle = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "select item_value from a_branch_param where active=1 and param_no='RETURN_SQ_DATE_STYLE'");
                    if (seedStyle != null)
                    {
                        object seedNo;
                        //读取单号表当前最大值
                        if (seedStyle.ToString().Trim() == "0")
                        {
                            // with(xlock) holds an exclusive lock on the sequence row until this
                            // transaction ends. Concurrent callers wait instead of reading the
                            // same number.
                            seedNo = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "select top 1 seed_no from d_h_seed_no with(xlock) where tran_type='03' and year=datename(yyyy,getdate())");
                        }
                        else
                        {
                            // In the daily style, the year column holds the date as yyyy-MM-dd
                            // text, matching the style 120 conversion used when the row is
                            // created.
                            seedNo = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "select top 1 seed_no from d_h_seed_no with(xlock) where tran_type='03' and year='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
                        }
                        if (seedNo != null)
                        {
                            // The stored seed must be numeric. Int32.Parse throws otherwise, and
                            // the catch rolls back.
                            counter = Int32.Parse(seedNo.ToString());
                        }
                    }
                    else
                    {
                        ret.State = false;
                        ret.Msg = "ERROR 门店没配置出入单最大流水号";
                        trans.Rollback(); //回滚
                        return ret;
                    }

                    // counter stays -1 when the seed row for the current period is missing. Yearly
                    // style treats that as a configuration error; daily style creates the day's
                    // row at 0 so the first sheet of the day gets 1.
                    if (counter == -1)
                    {
                        if (seedStyle.ToString().Trim() == "0")
                        {
                            ret.State = false;
                            ret.Msg = "ERROR 出入单流水号不存在";
                            trans.Rollback(); //回滚
                            return ret;
                        }
                        // The new daily row starts at 0. The increment below then gives the day's
                        // first sheet the number 1.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "insert into d_h_seed_no(tran_type,year,seed_no) values('03',convert(varchar(10),getdate(),120),0)");
                    }

                    // For example, a stored seed of 41 becomes 42. That value is written back and
                    // used in the sheet number.
                    counter++;
                    if (seedStyle.ToString().Trim() == "0")
                    {
                        // The updated row is keyed the same way as the lookup for the chosen
                        // style, so the new value replaces the one just read.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "update d_h_seed_no set seed_no=" + counter + " where tran_type='03' and year=datename(yyyy,getdate())");
                    }
                    else
                    {
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "update d_h_seed_no set seed_no=" + counter + " where tran_type='03' and year='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
                    }

                    string sheetHead;
                    // A single branch_no from a_branch becomes the sheet prefix. If none is found,
                    // the method rolls back.
                    object rowHead = GlobalHelper._Global.GetDBHelper().ExecuteScalar(trans, "select top 1 branch_no from a_branch");//门店编号+退货日期+单号
                    if (rowHead != null && !string.IsNullOrEmpty(rowHead.ToString()))
                    {
                        sheetHead = rowHead.ToString().Trim();
                    }
                    else
                    {
                        ret.State = false;
                        ret.Msg = "ERROR 查询不到门店编号";
                        trans.Rollback(); //回滚
                        return ret;
                    }
                    // With branch B and date part D, counter 7 gives "RO"+B+D+"0007". PadLeft pads
                    // to at least four digits but does not cut longer numbers, so 12345 stays
                    // "12345".
                    string sheet_no = "RO" + sheetHead + DateTime.Now.ToString("yyyyMMdd") + counter.ToString().PadLeft(4, '0');
                    W82ReturnOrderMaster master = inStockOrderInfo.OrderMaster;

                    // Header validation runs after the sequence number is reserved. On failure,
                    // Msg holds the reason from CheckSheetMaster.
                    ret.State = CheckSheetMaster(master, ref ret.Msg);
                    if (!ret.State) { return ret; }
                    // The sheet number, supplier, branch and db_no are set here, overriding
                    // anything the caller supplied.
                    master.sheet_no = sheet_no.Trim();
                    master.supcust_no = supNo.Trim();
                    master.branch_no = shortNo.Trim();
                    master.db_no = "ERP";
                    // The caller's approve flag is saved and then cleared. The w_return_h row is
                    // always inserted unapproved, and the saved flag is applied only to the copy.
                    bool approve_flag = master.approve_flag;
                    //插入之前不能为approve_flag为1
                    if (approve_flag)
                    {
                        master.approve_flag = false;
                    }

                    string sql = "insert into w_return_h(" + CreateSqlHelper.GetInsertSql(master, ref parameters) + ")";

                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql, parameters.ToArray()); //插入w_return_h
                    // GetInsertSql appends to the list through ref, so it is cleared after each
                    // statement. Otherwise the next insert would receive stale parameters.
                    parameters.Clear();
                    for (int i = 0; i < inStockOrderInfo.OrderDetails.Count(); i++)
                    {

                        // Each detail is validated before its insert. An invalid line stops
                        // processing, and Msg holds the reason.
                        ret.State = CheckSheetDetail(inStockOrderInfo.OrderDetails[i], ref ret.Msg);
                        if (!ret.State) { return ret; }
                        inStockOrderInfo.OrderDetails[i].sheet_no = sheet_no.Trim();
                        // Line numbers are assigned from array order, starting at 1. This
                        // overrides any caller value.
                        inStockOrderInfo.OrderDetails[i].line_no = (i + 1);
                        sql = "insert into w_return_d(" + CreateSqlHelper.GetInsertSql(inStockOrderInfo.OrderDetails[i], ref parameters) + ")";// 插入w_return_d

                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, sql, parameters.ToArray());//出入库明细表单


                        parameters.Clear();

                    }
                    // The header is copied with select *, so N_HLSYSTEMGR_W_RETURN_H must have the
                    // same column layout as W_RETURN_H.
                    GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "insert into N_HLSYSTEMGR_W_RETURN_H select * from W_RETURN_H where sheet_no=@sheet_no", new SqlParameter("@sheet_no", sheet_no));
                    if (approve_flag)
                    {
                        // Only the copy gets approve_flag=1, and only when the caller asked for
                        // approval.
                        GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(trans, "update N_HLSYSTEMGR_W_RETURN_H set approve_flag=1 where sheet_no=@sheet_no", new SqlParameter("@sheet_no", sheet_no));
                    }
                    ret.State = true;
                    ret.Msg = "留存成功";
                    // The commit comes only after the sequence row, header, all details and the
                    // copy are written.
                    trans.Commit();
                    return ret;

                }
                catch (Exception ex)
                {
                    ret.State = false;
                    ret.Msg = "留存失败：" + ex.ToString();
                    // Any exception rolls back the sequence increment together with the sheet
                    // rows.
                    if (trans != null) { trans.Rollback(); }
                }
            }
            return ret;
        }

        /// <summary>
        /// 获取指定门店的收款流水
        /// </summary>
        /// <param name="comNo">公司编号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82SaleFlow[] GetBranchSaleFlows(decimal comNo)
        {
            W82SaleFlow sf;
            List<W82SaleFlow> saleFlows = new List<W82SaleFlow>();
            string sql;

            try
            {
                // GetSelectSql derives the column list and source from the model type. An empty
                // result makes the method return null.
                sql = "select " + CreateSqlHelper.GetSelectSql(new W82SaleFlow());

                if (string.IsNullOrEmpty(sql)) { return null; }

                // comNo is formatted into the SQL text rather than bound as a parameter.
                sql += string.Format(" where com_no={0}", comNo);

                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sql);

                    // When the data set has a table, its rows are mapped even if there are none,
                    // so a query with no matches yields an empty array.
                    if (ds != null && ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            sf = new W82SaleFlow();

                            // SetVal fills the object from the row, and its return value, cast
                            // back to the model type, is the object that gets stored.
                            sf = (W82SaleFlow)CreateSqlHelper.SetVal(sf, row);

                            saleFlows.Add(sf);
                        }

                        return saleFlows.ToArray();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and return null, the same result as an empty select list.
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetBranchSaleFlows", "出错：" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取指定门店的支出流水
        /// </summary>
        /// <param name="comNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82PayFlow[] GetBranchPayFlows(decimal comNo)
        {

            W82PayFlow pf;
            List<W82PayFlow> payFlows = new List<W82PayFlow>();
            string sql;

            try
            {
                // This works the same way as GetBranchSaleFlows, using the W82PayFlow model and
                // the same com_no filter.
                sql = "select " + CreateSqlHelper.GetSelectSql(new W82PayFlow());

                if (string.IsNullOrEmpty(sql)) { return null; }

                sql += string.Format(" where com_no={0}", comNo);

                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sql);

                    // A data set with a table leads to mapping, so no matching rows gives an empty
                    // array.
                    if (ds != null && ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            pf = new W82PayFlow();

                            // Each row becomes a new W82PayFlow through SetVal.
                            pf = (W82PayFlow)CreateSqlHelper.SetVal(pf, row);

                            payFlows.Add(pf);
                        }

                        return payFlows.ToArray();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, and the method returns null.
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetBranchPayFlows", "出错：" + ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// 获取指定日期内某个门店的过货单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82InOrderInfo[] GetInStockOrders(DateTime startDate, DateTime endDate)
        {

            W82InOrderInfo inOrderInfo;
            List<W82InOrderInfo> orderInfos = new List<W82InOrderInfo>();
            W82InOrderMaster inOrderMaster;
            List<W82InOrderDetail> details;

            try
            {

                string sqlMaster = "select " + CreateSqlHelper.GetSelectSql(new W82InOrderMaster());

                if (string.IsNullOrEmpty(sqlMaster)) { return null; }

                // Both bounds use the fixed yyyy-MM-dd HH:mm:ss text, and BETWEEN includes both
                // ends.
                string whereStr = string.Format(" where oper_date between '{0}' and '{1}'", startDate.ToString("yyyy-MM-dd HH:mm:ss"), endDate.ToString("yyyy-MM-dd HH:mm:ss"));

                sqlMaster += whereStr;

                string sqlDetail = "select " + CreateSqlHelper.GetSelectSql(new W82InOrderDetail());
                // The subquery repeats the master filter on w_stockin_h, so only details of sheets
                // in the period are fetched.
                sqlDetail += " where sheet_no in (select sheet_no from w_stockin_h" + whereStr + ")";//先过滤出单号，然后在查询

                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    // Headers and details are loaded as two data sets on one connection and
                    // matched in memory by sheet_no.
                    DataSet dsMaster = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sqlMaster);
                    DataSet dsDetail = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sqlDetail);

                    // Mapping proceeds when each data set has a table. Otherwise the method falls
                    // through and returns null at the end.
                    if (dsMaster != null && dsMaster.Tables.Count > 0 || dsMaster.Tables[0].Rows.Count > 0)
                    {
                        if (dsDetail != null && dsDetail.Tables.Count > 0 || dsDetail.Tables[0].Rows.Count > 0)
                        {
                            DataRow[] rows;

                            foreach (DataRow row in dsMaster.Tables[0].Rows)
                            {
                                inOrderInfo = new W82InOrderInfo();
                                inOrderMaster = new W82InOrderMaster();
                                inOrderMaster = (W82InOrderMaster)CreateSqlHelper.SetVal(inOrderMaster, row);

                                // A header without a sheet number abandons the whole result and
                                // returns null, discarding orders already built.
                                if (string.IsNullOrEmpty(inOrderMaster.sheet_no))
                                {
                                    return null;
                                }
                                else
                                {
                                    inOrderInfo.OrderMaster = inOrderMaster;
                                }

                                details = new List<W82InOrderDetail>();
                                // DataTable.Select filters the details already loaded. Each header
                                // scans the full detail table.
                                rows = dsDetail.Tables[0].Select("sheet_no='" + inOrderMaster.sheet_no + "'");

                                // A header with no detail rows still gets an empty OrderDetails
                                // array.
                                if (rows != null && rows.Length > 0)
                                {

                                    for (int i = 0; i < rows.Length; i++)
                                    {
                                        W82InOrderDetail detail = new W82InOrderDetail();
                                        detail = (W82InOrderDetail)CreateSqlHelper.SetVal(detail, rows[i]);
                                        // A detail row without sheet_no also makes the whole call
                                        // return null.
                                        if (string.IsNullOrEmpty(detail.sheet_no))
                                        {
                                            return null;
                                        }
                                        else
                                        {
                                            details.Add(detail);
                                        }
                                    }
                                }

                                inOrderInfo.OrderDetails = details.ToArray();

                                orderInfos.Add(inOrderInfo);

                            }

                            return orderInfos.ToArray();

                        }


                    }

                    // This is reached when either data set lacks a table.
                    return null;
                }
            }
            catch (Exception ex)
            {
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetInStockOrders", "出错：" + ex.ToString());

                return null;
            }


        }


        /// <summary>
        /// 获取指定日期内某个门店的退货单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static W82ReturnOrderInfo[] GetReturnOrders(DateTime startDate, DateTime endDate)
        {

            W82ReturnOrderInfo returnOrderInfo;
            List<W82ReturnOrderInfo> orderInfos = new List<W82ReturnOrderInfo>();
            W82ReturnOrderMaster returnOrderMaster;
            List<W82ReturnOrderDetail> details;

            try
            {

                string sqlMaster = "select " + CreateSqlHelper.GetSelectSql(new W82ReturnOrderMaster());

                if (string.IsNullOrEmpty(sqlMaster)) { return null; }

                // Unlike GetInStockOrders, the dates are concatenated with DateTime's default
                // ToString, whose text follows the current culture. The server must parse that
                // text.
                string whereStr = " where oper_date between '" + startDate + "' and '" + endDate + "'";

                sqlMaster += whereStr;

                string sqlDetail = "select " + CreateSqlHelper.GetSelectSql(new W82ReturnOrderDetail());
                // The detail filter reuses the same date condition against w_return_h, the table
                // InsertInOrderInfo writes.
                sqlDetail += " where sheet_no in (select sheet_no from w_return_h" + whereStr + ")";//先过滤出单号，然后在查询


                using (IDbConnection conn = GlobalHelper._Global.GetDBHelper().GetConnection())
                {
                    conn.Open();

                    DataSet dsMaster = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sqlMaster);
                    DataSet dsDetail = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(conn, sqlDetail);

                    // When both data sets have a table, headers are mapped. Otherwise the method
                    // returns null.
                    if (dsMaster != null && dsMaster.Tables.Count > 0 || dsMaster.Tables[0].Rows.Count > 0)
                    {
                        if (dsDetail != null && dsDetail.Tables.Count > 0 || dsDetail.Tables[0].Rows.Count > 0)
                        {
                            DataRow[] rows;

                            foreach (DataRow row in dsMaster.Tables[0].Rows)
                            {
                                returnOrderInfo = new W82ReturnOrderInfo();
                                returnOrderMaster = new W82ReturnOrderMaster();
                                returnOrderMaster = (W82ReturnOrderMaster)CreateSqlHelper.SetVal(returnOrderMaster, row);

                                // A header without sheet_no makes the whole call return null.
                                if (string.IsNullOrEmpty(returnOrderMaster.sheet_no))
                                {
                                    return null;
                                }
                                else
                                {
                                    returnOrderInfo.OrderMaster = returnOrderMaster;
                                }

                                details = new List<W82ReturnOrderDetail>();
                                // Each header's details are picked from the loaded detail table by
                                // sheet_no.
                                rows = dsDetail.Tables[0].Select("sheet_no='" + returnOrderMaster.sheet_no + "'");

                                if (rows != null && rows.Length > 0)
                                {

                                    for (int i = 0; i < rows.Length; i++)
                                    {
                                        W82ReturnOrderDetail detail = new W82ReturnOrderDetail();
                                        detail = (W82ReturnOrderDetail)CreateSqlHelper.SetVal(detail, rows[i]);
                                        // A detail without sheet_no also discards the whole
                                        // result.
                                        if (string.IsNullOrEmpty(detail.sheet_no))
                                        {
                                            return null;
                                        }
                                        else
                                        {
                                            details.Add(detail);
                                        }
                                    }
                                }

                                returnOrderInfo.OrderDetails = details.ToArray();

                                orderInfos.Add(returnOrderInfo);

                            }

                            return orderInfos.ToArray();

                        }

                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and the method returns null, the same as the empty-result
                // paths.
                GlobalHelper._Global.WriterErrorLogToDataBase("PELVORAPortHelper.GetReturnOrders", "出错：" + ex.ToString());

                return null;
            }


        }

        #region 私有方法




        /// <summary>
        /// 检查退货单主表
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckSheetMaster(W82ReturnOrderMaster master, ref string msg)
        {
            // Dates are compared as yyyy-MM-dd text, so the time of day does not matter. Both
            // 0001-01-01 (the DateTime default) and 1899-12-30 count as unset.
            DateTime dt = master.work_date;
            if (dt.ToString("yyyy-MM-dd") == "0001-01-01" || dt.ToString("yyyy-MM-dd") == "1899-12-30")
            {
                msg = "作业日期为无效值";
                return false;
            }

            // The checks run in the order work_date, oper_date, pay_date, oper_id. The first
            // failure sets msg and returns false.
            dt = master.oper_date;
            if (dt.ToString("yyyy-MM-dd") == "0001-01-01" || dt.ToString("yyyy-MM-dd") == "1899-12-30")
            {
                msg = "操作日期为无效值";
                return false;

            }

            dt = master.pay_date;
            if (dt.ToString("yyyy-MM-dd") == "0001-01-01" || dt.ToString("yyyy-MM-dd") == "1899-12-30")
            {
                msg = "付款日期为无效值";
                return false;
            }

            // An empty or null oper_id fails. Whitespace-only text passes.
            if (string.IsNullOrEmpty(master.oper_id))
            {
                msg = "未指定操作人";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查退货单明细
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckSheetDetail(W82ReturnOrderDetail detail, ref string msg)
        {
            // item_no is the only detail field checked. Quantities and prices are not validated
            // here.
            if (string.IsNullOrEmpty(detail.item_no))
            {
                msg = "单据中有未填写的商品编号";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查商品信息合法性
        /// </summary>
        /// <param name="item"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckItem(object item, ref string msg)
        {
            DateTime dt;
            // The cast requires a W82ItemInfo. create_date and oper_date are nullable here, so
            // null is rejected before the value is read.
            DateTime? d = ((W82ItemInfo)item).create_date;

            if (!d.HasValue)
            {
                msg = "未指定数据创建日期";
                return false;
            }
            dt = d.Value;
            // Only 1899-12-30 is rejected as a placeholder here. Unlike CheckSheetMaster,
            // 0001-01-01 passes.
            if (dt.ToString("yyyy-MM-dd") == "1899-12-30")
            {
                msg = "未指定数据创建日期";
                return false;
            }

            d = ((W82ItemInfo)item).oper_date;
            if (!d.HasValue)
            {
                msg = "操作日期为无效值";
                return false;
            }
            dt = d.Value;
            if (dt.ToString("yyyy-MM-dd") == "1899-12-30")
            {
                msg = "操作日期为无效值";
                return false;
            }

            // After the dates, item_no, item_subno, class_no and brand_no must each be non-empty,
            // checked in that order. The first missing one sets msg.
            if (string.IsNullOrEmpty(((W82ItemInfo)item).item_no))
            {
                msg = "未指定商品编号";
                return false;
            }

            if (string.IsNullOrEmpty(((W82ItemInfo)item).item_subno))
            {
                msg = "未指定商品自编码";
                return false;
            }

            if (string.IsNullOrEmpty(((W82ItemInfo)item).class_no))
            {
                msg = "未指定商品所属类别";
                return false;
            }

            if (string.IsNullOrEmpty(((W82ItemInfo)item).brand_no))
            {
                msg = "未指定商品品牌";
                return false;
            }

            return true;
        }

        #endregion

    }
}
