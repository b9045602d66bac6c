/*
 * Serves a display and monitoring back end with settings, screen templates, template items,
 * product lists, images and sales summaries. Each public method calls a named stored procedure
 * through the helper from GlobalHelper._Global.GetDBHelper(). It copies columns of the first
 * result table into model objects and wraps them in a MonitoerResult whose Data holds one object,
 * a list, a PageResult or a Base64 string. Some readers stop at the first row, some keep the last
 * row, and some collect every row, so callers must know which shape each method returns. Two sales
 * summaries scale amounts by a rate from GetDiscountRate. Every method except
 * GetNoTigerMonitoerData rethrows its exceptions; that one logs the error and returns a message
 * object with the rows as JSON.
 */
using Tiger.MiddleWare.Business;
using Tiger.MiddleWare.Models.MonitoerInfo;
using Tiger.Utility.DbAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Tiger.MiddleWare.Service.BLL.Monitoer
{
    /// <summary>
    /// Has no fields and keeps no state between calls. Every member is static and asks
    /// GlobalHelper._Global for its database helper on each use. AddTmeplateItem is the only method
    /// that groups several statements under one transaction.
    /// </summary>
    public class MonitoerHelper
    {
        #region 常用方法

        /// <summary>
        /// 常用配置
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetOption(string key)
        {
            // Result is true whether or not a row is found. Callers tell a hit from a miss only by
            // the Message text and by whether Data was set.
            MonitoerResult result;
            try
            {
                // The loop body returns on its first pass, so only the first row of the first
                // table is used and any later rows are never read.
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetOption", new SqlParameter("@key", key)).Tables[0].Rows)
                {
                    result = new MonitoerResult { Result = true, Message = "获取成功" };
                    var option = new omc_option();
                    option.option_key = row["option_key"].ToString().Trim();
                    option.option_name = row["option_name"].ToString().Trim();
                    option.option_val = row["option_val"].ToString().Trim();
                    // val_desc is the only column here checked for DBNull. A DBNull in the other
                    // text columns becomes an empty string through ToString instead of failing.
                    option.val_desc = row["val_desc"] is DBNull ? "" : row["val_desc"].ToString().Trim();
                    option.timestamp = row["timestamp"].ToString().Trim();
                    // update_time is turned into text and parsed back in the current culture, then
                    // cut to minute precision, so 14:05:59 comes back as 14:05. A null update_time
                    // gives empty text, which DateTime.Parse rejects with an exception that
                    // reaches the caller.
                    var dt = DateTime.Parse(row["update_time"].ToString());
                    option.update_time = dt.ToString("yyyy-MM-dd HH:mm");
                    result.Data = option;
                    return result;
                }
                // Reached only when the table has no rows. Data stays unset and the call is still
                // reported as successful, so callers must check Data for null.
                result = new MonitoerResult { Result = true, Message = "无数据" };
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions, including parse errors from the row mapping, go back to the caller
                // and nothing is logged here.
                throw ex;
            }
        }

        #endregion

        #region 模板方法

        /// <summary>
        /// 获取界面模板列表
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetTemplate(int com_no)
        {
            MonitoerResult result;
            try
            {
                // Looks up the template for one com_no and, like GetOption, maps only the first
                // returned row. It returns 无数据 with no Data when the procedure yields nothing.
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetTemplate", new SqlParameter("@com_no", com_no))
                    .Tables[0].Rows)
                {
                    result = new MonitoerResult { Result = true, Message = "获取成功" };
                    var template = new omc_template();
                    template.template_key = row["template_key"] is DBNull ? "" : row["template_key"].ToString().Trim();
                    // com_no is parsed without a DBNull check, so the procedure must return a
                    // numeric com_no. Empty or non-numeric text makes int.Parse throw
                    // FormatException.
                    template.com_no = int.Parse(row["com_no"].ToString().Trim());
                    template.template_val = row["template_val"] is DBNull ? "" : row["template_val"].ToString().Trim();
                    // template_name is not trimmed, unlike the other text columns, so any padding
                    // stored in the database is kept.
                    template.template_name = row["template_name"].ToString();
                    // A null template_type maps to 0; any other value must parse as a whole
                    // number.
                    template.template_type = row["template_type"] is DBNull ? 0 : int.Parse(row["template_type"].ToString().Trim());
                    template.timestamp = row["timestamp"].ToString().Trim();
                    var dt = DateTime.Parse(row["update_time"].ToString());
                    template.update_time = dt.ToString("yyyy-MM-dd HH:mm");
                    result.Data = template;
                    return result;
                }
                result = new MonitoerResult { Result = true, Message = "无数据" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取界面模板(界面编号)
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetTemplateByScreenNo(string screen_no)
        {
            MonitoerResult result;
            try
            {
                // Uses the same row-to-omc_template mapping as GetTemplate(int), keyed by
                // screen_no instead. A change to the column mapping has to be made in both methods
                // to keep their results alike.
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetTemplateByScreenNo", new SqlParameter("@screen_no", screen_no))
                    .Tables[0].Rows)
                {
                    result = new MonitoerResult { Result = true, Message = "获取成功" };
                    var template = new omc_template();
                    template.template_key = row["template_key"] is DBNull ? "" : row["template_key"].ToString().Trim();
                    template.com_no = int.Parse(row["com_no"].ToString().Trim());
                    template.template_val = row["template_val"] is DBNull ? "" : row["template_val"].ToString().Trim();
                    template.template_name = row["template_name"].ToString();
                    template.template_type = row["template_type"] is DBNull ? 0 : int.Parse(row["template_type"].ToString().Trim());
                    template.timestamp = row["timestamp"].ToString().Trim();
                    var dt = DateTime.Parse(row["update_time"].ToString());
                    template.update_time = dt.ToString("yyyy-MM-dd HH:mm");
                    result.Data = template;
                    return result;
                }
                result = new MonitoerResult { Result = true, Message = "无数据" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 模板项目方法
        /// <summary>
        /// 添加界面模板项
        /// </summary>
        /// <param name="template_no"></param>
        /// <param name="item_nos"></param>
        /// <returns></returns>
        public static MonitoerResult AddTmeplateItem(int template_no, string item_nos)
        {
            // The executor is fetched once, so the delete, the batched insert and the commit all
            // go through the same object and the transaction it hands out.
            MSSqlDbExecutor executor = GlobalHelper._Global.GetDBHelper();
            try
            {
                // The delete and the inserts run in one transaction, so a failed insert keeps the
                // template's old items.
                var transaction = executor.GetTransaction();
                // The using blocks dispose the transaction first and then its connection, and they
                // do so even when a statement throws. Leaving without Commit rolls back everything
                // done inside.
                using (transaction.Connection)
                using (transaction)
                {
                    executor.ExecuteNonQuery(transaction, "Monitoer_DelTemplateItem", new SqlParameter("@template_no", template_no));
                    // Duplicates are removed before inserting, so "3,5,3" yields two rows, 3 and
                    // 5. Split keeps empty pieces, so an empty string or a trailing comma produces
                    // an empty item number that is also inserted.
                    IEnumerable<string> itemNoArray = item_nos.Split(',').Distinct();
                    var sb = new StringBuilder();
                    var itemParams = new List<SqlParameter>();
                    int index = 0;
                    foreach (var item_no in itemNoArray)
                    {
                        // template_no is an int and goes into the SQL text directly. Each item
                        // number goes in as its own parameter named by the running index: "3,5"
                        // builds two insert lines with @item_no0 = "3" and @item_no1 = "5".
                        sb.AppendLine(string.Format(@"insert into omc_template_item(template_no,item_no) values({0},@item_no{1})", template_no, index));
                        itemParams.Add(new SqlParameter("@item_no" + index, item_no));
                        index++;
                    }
                    // All insert lines go to the server in a single call with their parameter
                    // array. A template with n distinct items costs one round trip and n
                    // parameters, and every parameter name in the text has a matching entry.
                    executor.ExecuteNonQuery(transaction, sb.ToString(), itemParams.ToArray());
                    // Commit has to run before the using blocks end, because disposing an
                    // uncommitted transaction undoes both the delete and the inserts.
                    transaction.Commit();
                }
                var result = new MonitoerResult { Result = true, Message = "添加成功" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 项目方法
        /// <summary>
        /// 获取商品制图菜单
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetItemClass()
        {
            ItemClass itemClass;
            try
            {
                // Unlike the single-row getters, this collects every row into a list. It always
                // reports success and returns an empty list when the procedure yields nothing.
                var ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetItemClass");
                List<ItemClass> itemClassList = new List<ItemClass>();
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    itemClass = new ItemClass();
                    // Null class_no or class_name become empty strings, so callers never get null
                    // in either field.
                    itemClass.class_no = row["class_no"] is DBNull ? "" : row["class_no"].ToString().Trim();
                    itemClass.class_name = row["class_name"] is DBNull ? "" : row["class_name"].ToString().Trim();
                    itemClassList.Add(itemClass);
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = itemClassList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取项目模板属性
        /// </summary>
        /// <param name="template_no"></param>
        /// <returns></returns>
        public static MonitoerResult GetTemplateProperty(string template_no)
        {
            try
            {
                // templatePorprety is replaced on every row, so with several rows the last one
                // wins. With no rows Data is null even though Message reports success.
                TemplateProperty templatePorprety = null;
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetTemplateProperty", new SqlParameter("@template_no", template_no)).Tables[0].Rows)
                {
                    templatePorprety = new TemplateProperty();
                    // Every numeric column maps DBNull to 0 and otherwise goes through int.Parse,
                    // which throws on text that is not a whole number. The template_no argument is
                    // a string, while the mapped template_no field is parsed to an int.
                    templatePorprety.template_no = row["template_no"] is DBNull ? 0 : int.Parse(row["template_no"].ToString());
                    templatePorprety.image1_no = row["image1_no"] is DBNull ? 0 : int.Parse(row["image1_no"].ToString());
                    templatePorprety.image2_no = row["image2_no"] is DBNull ? 0 : int.Parse(row["image2_no"].ToString());
                    templatePorprety.image3_no = row["image3_no"] is DBNull ? 0 : int.Parse(row["image3_no"].ToString());
                    templatePorprety.image4_no = row["image4_no"] is DBNull ? 0 : int.Parse(row["image4_no"].ToString());
                    templatePorprety.image5_no = row["image5_no"] is DBNull ? 0 : int.Parse(row["image5_no"].ToString());
                    templatePorprety.item_range_type = row["item_range_type"] is DBNull ? 0 : int.Parse(row["item_range_type"].ToString());
                    templatePorprety.item_range_value = row["item_range_value"] is DBNull ? "" : row["item_range_value"].ToString().Trim();
                    // item_range_value and caption are trimmed text, and a null value becomes an
                    // empty string.
                    templatePorprety.caption = row["caption"] is DBNull ? "" : row["caption"].ToString().Trim();
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = templatePorprety;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取项目图片属性
        /// </summary>
        /// <param name="screen_no"></param>
        /// <returns></returns>
        public static MonitoerResult GetScreenProperty(string screen_no)
        {
            try
            {
                ScreenProperty screenPorprety = null;
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetScreenProperty", new SqlParameter("@screen_no", screen_no)).Tables[0].Rows)
                {
                    // As in GetTemplateProperty, each row overwrites the previous one, and Data is
                    // null when no screen matches screen_no.
                    screenPorprety = new ScreenProperty();
                    screenPorprety.screen_no = row["screen_no"] is DBNull ? "" : row["screen_no"].ToString().Trim();
                    // Null image numbers and a null business_star become 0; non-null values must
                    // be whole numbers or int.Parse throws.
                    screenPorprety.business_license_image_no = row["business_license_image_no"] is DBNull ? 0 : int.Parse(row["business_license_image_no"].ToString());
                    screenPorprety.head_image_no = row["head_image_no"] is DBNull ? 0 : int.Parse(row["head_image_no"].ToString());
                    screenPorprety.merchant_name = row["merchant_name"] is DBNull ? "" : row["merchant_name"].ToString().Trim();
                    screenPorprety.booth_no = row["booth_no"] is DBNull ? "" : row["booth_no"].ToString().Trim();
                    screenPorprety.booth_title = row["booth_title"] is DBNull ? "" : row["booth_title"].ToString().Trim();
                    screenPorprety.business_star = row["business_star"] is DBNull ? 0 : int.Parse(row["business_star"].ToString());
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = screenPorprety;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取图片(Base64格式)
        /// </summary>
        /// <param name="image_no"></param>
        /// <returns></returns>
        public static MonitoerResult GetImages(int image_no)
        {
            try
            {
                // Keeps the image bytes of the last row returned. No row and a null image both
                // leave image null.
                byte[] image = null;
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                    .ExecuteDataSet("Monitoer_GetImages", new SqlParameter("@image_no", image_no)).Tables[0].Rows)
                {
                    // The cast to byte[] needs the image column to come back as binary data; any
                    // other type throws InvalidCastException.
                    image = row["image"] is DBNull ? null : (byte[])row["image"];
                }
                var base64Str = string.Empty;
                if (image != null)
                {
                    // Base64 grows the data by about a third: 3 bytes become 4 characters, so a
                    // 30,000-byte image becomes a 40,000-character string.
                    base64Str = Convert.ToBase64String(image);
                }
                // Data is an empty string, not null, when there is no image, so callers can test
                // for length zero.
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = base64Str;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取项目
        /// </summary>
        /// <param name="template_no"></param>
        /// <returns></returns>
        public static MonitoerResult GetSelectItem(int template_no)
        {
            ItemClass itemClass;
            try
            {
                // Uses the same ItemClass mapping as GetItemClass, but its own procedure limits
                // the rows by template_no. It returns an empty list when nothing matches.
                var ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetSelectItem", new SqlParameter("@template_no", template_no));
                List<ItemClass> itemClassList = new List<ItemClass>();
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    itemClass = new ItemClass();
                    itemClass.class_no = row["class_no"] is DBNull ? "" : row["class_no"].ToString().Trim();
                    itemClass.class_name = row["class_name"] is DBNull ? "" : row["class_name"].ToString().Trim();
                    itemClassList.Add(itemClass);
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = itemClassList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取商品
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetItems(int pageIndex, int pageSize, string sqlWhere)
        {
            omc_template_item item;
            try
            {
                // sqlWhere is raw filter text passed to the paging procedure as @sqlwhere. Every
                // occurrence of item_no gets the prefix i., so "item_no = '100'" becomes
                // "i.item_no = '100'". Replace is case-sensitive, so "ITEM_NO" is left as it is.
                if (!string.IsNullOrEmpty(sqlWhere))
                {
                    sqlWhere = sqlWhere.Replace("item_no", "i.item_no");
                }
                // @sumCount is an output parameter, and its value is only available after
                // ExecuteDataSet returns, which is why it is read after the call.
                SqlParameter outValue = new SqlParameter("@sumCount", System.Data.SqlDbType.Int) { Direction = System.Data.ParameterDirection.Output };
                // @kind selects which view the shared Monitoer_GetItems procedure pages over.
                // GetItemFulls calls the same procedure with view_template_item_full, so changes
                // to that procedure affect both methods.
                var paramerts = new List<SqlParameter>
                {
                    new SqlParameter("@kind" ,"view_template_item"),
                    new SqlParameter("@pageindex" ,pageIndex),
                    new SqlParameter("@pagesize" ,pageSize),
                    new SqlParameter("@sqlwhere" ,sqlWhere),
                    outValue
                };

                var ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetItems", paramerts.ToArray());

                var pageResult = new PageResult();
                List<omc_template_item> itemList = new List<omc_template_item>();
                // row_no counts from 0 within the returned page, not across pages, so the first
                // row of any page gets 0.
                int i = 0;
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    item = new omc_template_item();
                    item.item_no = row["item_no"] is DBNull ? "" : row["item_no"].ToString().Trim();
                    item.item_name = row["item_name"] is DBNull ? "" : row["item_name"].ToString().Trim();
                    itemList.Add(item);
                    // row_no is set after Add. This still works because the list holds a reference
                    // to the same object, not a copy.
                    item.row_no = i++;
                }
                pageResult.Data = itemList;
                // The cast needs the procedure to set @sumCount to an integer. A DBNull output
                // makes the unboxing throw InvalidCastException, which reaches the caller.
                pageResult.TotalCount = (int)outValue.Value;
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = pageResult;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///  获取商品
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetItemFulls(int pageIndex, int pageSize, string sqlWhere)
        {
            omc_template_item_full item;
            try
            {
                // Follows the same paging flow and item_no filter rewrite as GetItems. Each row
                // also carries the sub number, class name and update time, and row_no is not
                // filled.
                if (!string.IsNullOrEmpty(sqlWhere))
                {
                    sqlWhere = sqlWhere.Replace("item_no", "i.item_no");
                }
                SqlParameter outValue = new SqlParameter("@sumCount", System.Data.SqlDbType.Int) { Direction = System.Data.ParameterDirection.Output };
                var paramerts = new List<SqlParameter>
                {
                    new SqlParameter("@kind" ,"view_template_item_full"),
                    new SqlParameter("@pageindex" ,pageIndex),
                    new SqlParameter("@pagesize" ,pageSize),
                    new SqlParameter("@sqlwhere" ,sqlWhere),
                    outValue
                };
                var ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetItems", paramerts.ToArray());

                var pageResult = new PageResult();
                List<omc_template_item_full> itemList = new List<omc_template_item_full>();
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    item = new omc_template_item_full();
                    item.item_subno = row["item_subno"] is DBNull ? "" : row["item_subno"].ToString().Trim();
                    item.item_no = row["item_no"] is DBNull ? "" : row["item_no"].ToString().Trim();
                    item.item_name = row["item_name"] is DBNull ? "" : row["item_name"].ToString().Trim();
                    item.class_name = row["class_name"] is DBNull ? "" : row["class_name"].ToString().Trim();
                    // A null update_time becomes the current server time, so a missing time looks
                    // like a fresh update to the caller. Non-null values are parsed in the current
                    // culture.
                    item.update_time = row["update_time"] is DBNull ? DateTime.Now : DateTime.Parse(row["update_time"].ToString().Trim());
                    itemList.Add(item);
                }
                pageResult.Data = itemList;
                pageResult.TotalCount = (int)outValue.Value;
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = pageResult;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 无图变有图模板方法

        /// <summary>
        /// 获取界面模板列表
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetTemplate()
        {
            omc_template template;
            try
            {
                // Lists every template with no filter by calling Monitoer_GetTemplate without the
                // @com_no parameter that GetTemplate(int) passes.
                List<omc_template> templateList = new List<omc_template>();
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetTemplate").Tables[0].Rows)
                {
                    template = new omc_template();
                    template.template_key = row["template_key"] is DBNull ? "" : row["template_key"].ToString().Trim();
                    // template_type and com_no have no DBNull check, so a null in either makes
                    // int.Parse throw. The text columns have no check either, and a null in them
                    // turns into an empty string.
                    template.template_type = int.Parse(row["template_type"].ToString().Trim());
                    template.com_no = int.Parse(row["com_no"].ToString().Trim());
                    template.template_name = row["template_name"].ToString().Trim();
                    template.template_val = row["template_val"].ToString().Trim();
                    // timestamp is not filled here, unlike the single-template getters, and
                    // update_time keeps minute precision.
                    template.update_time = DateTime.Parse(row["update_time"].ToString()).ToString("yyyy-MM-dd HH:mm");
                    templateList.Add(template);
                }
                // An empty list is never returned: zero rows give 无数据 with Data unset, so callers
                // must handle a null Data instead of an empty list.
                if (templateList.Count > 0)
                {
                    var result = new MonitoerResult { Result = true, Message = "获取成功" };
                    result.Data = templateList;
                    return result;
                }
                var resultNull = new MonitoerResult { Result = true, Message = "无数据" };
                return resultNull;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 删除常规
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult DelOption(string key)
        {
            try
            {
                // Data = true only means ExecuteNonQuery returned without throwing. The affected
                // row count is not checked, so a key with no matching row also reports success.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery("Monitoer_DelOption", new SqlParameter("@key", key));
                var result = new MonitoerResult { Result = true };
                result.Data = true;
                result.Message = "删除成功";
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult DelTemplate(int com_no)
        {
            try
            {
                // As in DelOption, success is reported whenever the call does not throw, whether
                // or not any template matched com_no.
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery("Monitoer_DelTemplate", new SqlParameter("@com_no", com_no));
                var result = new MonitoerResult { Result = true };
                result.Data = true;
                result.Message = "删除成功";
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 添加模板
        /// </summary>
        /// <param name="template_name"></param>
        /// <param name="template_type"></param>
        /// <returns></returns>
        public static MonitoerResult AddTemplate(string template_name, int template_type)
        {
            try
            {
                // @timestamp comes from the application server clock through DateTime.Now at call
                // time, not from the database.
                var sql = @"Monitoer_AddTemplate";
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql.ToString(),
                    new SqlParameter("@template_name", template_name),
                    new SqlParameter("@template_type", template_type),
                    new SqlParameter("@timestamp", DateTime.Now)
                    );
                var result = new MonitoerResult { Result = true, Message = "添加成功" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        ///  修改常规
        /// </summary>
        /// <param name="option_key"></param>
        /// <param name="option_name"></param>
        /// <param name="option_val"></param>
        /// <returns></returns>
        public static MonitoerResult SetOption(string option_key, string option_name, string option_val)
        {
            try
            {
                // Sends the key, name and value with the current time. Whether a row is inserted
                // or updated is decided inside Monitoer_SetOption.
                var sql = @"Monitoer_SetOption";
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql.ToString(),
                    new SqlParameter("@key", option_key),
                    new SqlParameter("@name", option_name),
                    new SqlParameter("@value", option_val),
                    new SqlParameter("@timestamp", DateTime.Now)
                    );
                var result = new MonitoerResult { Result = true, Message = "添加成功" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 添加界面模板
        /// </summary>
        /// <param name="com_no"></param>
        /// <param name="template_type"></param>
        /// <param name="template_key"></param>
        /// <param name="template_name"></param>
        /// <param name="template_val"></param>
        /// <returns></returns>
        public static MonitoerResult SetTemplate(int com_no, int template_type, string template_key, string template_name, string template_val)
        {
            try
            {
                // Calls the same Monitoer_AddTemplate procedure as AddTemplate and also passes
                // com_no, template_key and template_val, so a change to that procedure's
                // parameters affects both methods.
                var sql = @"Monitoer_AddTemplate";
                GlobalHelper._Global.GetDBHelper().ExecuteNonQuery(sql.ToString(),
                    new SqlParameter("@com_no", com_no),
                    new SqlParameter("@template_key", template_key),
                    new SqlParameter("@template_type", template_type),
                    new SqlParameter("@template_val", template_val),
                    new SqlParameter("@template_name", template_name),
                    new SqlParameter("@timestamp", DateTime.Now)
                    );
                var result = new MonitoerResult { Result = true, Message = "添加成功" };
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 运营数据汇总

        /// <summary>
        /// 获取运营分店
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetBranchInfo(string key)
        {
            try
            {
                List<branch_info> branch_list = new List<branch_info>();
                // Calls the branch procedure with no parameters and returns every row in the order
                // given. com_no fills branch_no and com_cname fills branch_name.
                foreach (System.Data.DataRow row in GlobalHelper._Global.GetDBHelper()
                   .ExecuteDataSet("Monitoer_GetMonitorOperDataBranch", null).Tables[0].Rows)
                {
                    branch_list.Add(new branch_info
                    {
                        branch_no = row["com_no"].ToString().Trim(),
                        branch_name = row["com_cname"].ToString().Trim(),
                    });
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = branch_list;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 面销售汇总

        /// <summary>
        /// 获取采购信息汇总
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetPurchaseOrder(DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {
            try
            {
                // Both dates are sent as DateTime.ToString() text, which follows the current
                // culture, so the string format the procedure receives depends on the server's
                // culture settings. The other summaries that take DateTime arguments send them the
                // same way.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetPurchaseOrder",
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                // There are three outcomes. With no DataSet or no table, all six amounts and
                // counts are 0. With at least one row, incoming and received figures are parsed
                // from the first row. With an empty table, the four incoming and received fields
                // are 0.
                if (ds == null || ds.Tables == null || ds.Tables.Count <= 0)
                {
                    var result = new MonitoerResult { Result = true, Message = "无数据" };
                    omc_purchase_order purchaseOrder = new omc_purchase_order();
                    purchaseOrder.incoming_amount = 0;
                    purchaseOrder.incoming_count = 0;
                    purchaseOrder.received_amount = 0;
                    purchaseOrder.received_count = 0;
                    purchaseOrder.total_amount = 0;
                    purchaseOrder.total_count = 0;
                    result.Data = purchaseOrder;
                    return result;
                }
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    var result = new MonitoerResult { Result = true, Message = "获取成功" };
                    omc_purchase_order purchaseOrder = new omc_purchase_order();
                    // decimal.Parse and int.Parse read the text in the current culture and throw
                    // on DBNull, because its text is empty. total_amount and total_count are not
                    // read from the row and keep the values the model starts with.
                    purchaseOrder.incoming_amount = decimal.Parse(row["incoming_amount"].ToString());
                    purchaseOrder.incoming_count = int.Parse(row["incoming_count"].ToString());
                    purchaseOrder.received_amount = decimal.Parse(row["received_amount"].ToString());
                    purchaseOrder.received_count = int.Parse(row["received_count"].ToString());
                    result.Data = purchaseOrder;
                    return result;
                }
                // Reached only when the table exists but has no rows. total_amount and total_count
                // are again left as constructed here.
                var resultNull = new MonitoerResult { Result = true, Message = "无数据" };
                omc_purchase_order purchaseOrderNull = new omc_purchase_order();
                purchaseOrderNull.incoming_amount = 0;
                purchaseOrderNull.incoming_count = 0;
                purchaseOrderNull.received_amount = 0;
                purchaseOrderNull.received_count = 0;
                resultNull.Data = purchaseOrderNull;
                return resultNull;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取支付方式
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetPayWay(DateTime begin_date, DateTime end_date, int top, string branch_no, string branch_list, string oper_id, int discount = 0)
        {
            try
            {
                // The rate is looked up before the main query. With the default discount of 0 the
                // rate is 1 and the amounts pass through unchanged.
                var discount_rate = GetDiscountRate(oper_id, discount);

                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetPayWay",
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@top", top),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list),
                    new SqlParameter("@oper_id", oper_id));
                // payWayList stays empty when no table comes back, and success is reported either
                // way.
                List<omc_pay_way> payWayList = new List<omc_pay_way>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // Each pay_amount is multiplied by the rate: with a rate of 0.85, an
                        // amount of 200 is returned as 170. pay_name is trimmed.
                        payWayList.Add(new omc_pay_way
                        {
                            pay_amount = decimal.Parse(row["pay_amount"].ToString()) * discount_rate,
                            pay_name = row["pay_name"].ToString().Trim()
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = payWayList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 分店销售信息
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetBranchSale(DateTime begin_date, DateTime end_date, int top, string branch_no, string branch_list)
        {

            try
            {
                // @top is passed to the procedure, which decides how many branches come back. Rows
                // are kept in the order the procedure returns them.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetBranchSale",
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@top", top),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_branch_sale> branchSaleList = new List<omc_branch_sale>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        branchSaleList.Add(new omc_branch_sale
                        {
                            sale_amount = decimal.Parse(row["sale_amount"].ToString()),
                            branch_name = row["branch_name"].ToString().Trim()
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = branchSaleList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 客单价概览
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetGuestTotal(string type, DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {

            try
            {
                // The column names differ from the model: guest_price fills sale_price and
                // came_count fills sale_times, while type passes through trimmed.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetGuestTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_guest_total> guestTotalList = new List<omc_guest_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        guestTotalList.Add(new omc_guest_total
                        {
                            sale_price = decimal.Parse(row["guest_price"].ToString()),
                            type = row["type"].ToString().Trim(),
                            sale_times = int.Parse(row["came_count"].ToString()),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = guestTotalList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 时段销售
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetGuestHourTotal(DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {
            try
            {
                // @type is fixed to "guest" here, and the model's type field is filled from the
                // row's sales_from column instead of a type column.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetGuestHourTotal",
                    new SqlParameter("@type", "guest"),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_guest_total> guestTotalList = new List<omc_guest_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        guestTotalList.Add(new omc_guest_total
                        {
                            sale_price = decimal.Parse(row["guest_price"].ToString()),
                            type = row["sales_from"].ToString().Trim(),
                            sale_times = int.Parse(row["came_count"].ToString()),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = guestTotalList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 普通和会员客单价对比
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetGuestVipCompareTotal(string type, string flag, DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {

            try
            {
                // type and flag go to the procedure unchanged. Each row pairs cust_total with
                // vip_total under one trimmed type label.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetGuestVipCompareTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@flag", flag),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_guest_vip_compare_total> guestVipCompareList = new List<omc_guest_vip_compare_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        guestVipCompareList.Add(new omc_guest_vip_compare_total
                        {
                            cust_total = decimal.Parse(row["cust_total"].ToString()),
                            vip_total = decimal.Parse(row["vip_total"].ToString()),
                            type = row["type"].ToString().Trim(),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = guestVipCompareList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 销售趋势图
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetSaleAmtTotal(string type, string begin_date, string end_date, string branch_no, string branch_list, string oper_id, int discount = 0)
        {

            try
            {
                // Unlike most summaries here, begin_date and end_date arrive as strings and are
                // passed on as given, so the caller controls their format. The discount rate works
                // as in GetPayWay.
                var discount_rate = GetDiscountRate(oper_id, discount);

                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetSaleAmtTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date),
                    new SqlParameter("@end_date", end_date),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list),
                    new SqlParameter("@oper_id", oper_id));
                List<omc_sale_amt_total> saleAmtList = new List<omc_sale_amt_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // sale_amt is multiplied by the discount rate. GetSaleItemTotalTop10 and
                        // GetSaleClsTotalTop10 fill the same model without scaling.
                        saleAmtList.Add(new omc_sale_amt_total
                        {
                            sale_amt = decimal.Parse(row["sale_amt"].ToString())* discount_rate,
                            type = row["type"].ToString().Trim(),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = saleAmtList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取折率
        /// </summary>
        /// <returns></returns>
        private static decimal GetDiscountRate(object oper_id, int discount = 0)
        {
            // The rate starts at 1, so any path that finds no usable rate leaves amounts unscaled.
            var discount_rate = decimal.One;

            // Any nonzero discount, positive or negative, triggers the lookup. Only 0 skips the
            // database call entirely.
            if (discount != 0) {

                var proc_name = "Monitoer_GetDiscountRate";

                // oper_id is typed object and handed to SqlParameter as it is, so the parameter
                // type comes from whatever the caller passes. Both callers pass a string.
                var ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet(proc_name, new SqlParameter("@oper_id", oper_id));

                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // The stored rate is a percentage, so 85 becomes 0.85. With several rows
                        // the last one wins, and a DBNull rate gives empty text that decimal.Parse
                        // rejects.
                        discount_rate = decimal.Parse(row["discount_rate"].ToString()) / 100;
                    }
                }
                // A stored rate of 0 falls back to 1, so amounts are never scaled down to zero.
                // Negative or above-100 rates are kept as they are.
                if (discount_rate == decimal.Zero) discount_rate = decimal.One;
            }

            return discount_rate;
        }

        #endregion 面销售汇总

        #region 百分比汇总

        /// <summary>
        /// 优惠项目统计
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetYHTotal(string type, DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {
            try
            {
                // Builds one entry per row, with yh_amt and its trimmed type label. The list is
                // empty when no table comes back.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetYHTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_yh_total> yh_qty = new List<omc_yh_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        yh_qty.Add(new omc_yh_total
                        {
                            yh_amt = decimal.Parse(row["yh_amt"].ToString()),
                            type = row["type"].ToString().Trim()
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = yh_qty;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 交班打印项目统计
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetPSTotal(string type, DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {
            try
            {
                // ps_qty and yh_qty are parsed as decimals, so fractional quantities are kept. A
                // null in either column makes decimal.Parse throw.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetPSTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_ps_total> ps_qty = new List<omc_ps_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {

                        ps_qty.Add(new omc_ps_total
                        {
                            ps_qty = decimal.Parse(row["ps_qty"].ToString()),
                            yh_qty = decimal.Parse(row["yh_qty"].ToString()),
                            type = row["type"].ToString().Trim()
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = ps_qty;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 资金核对统计
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetPSAmountTotal(string type, DateTime begin_date, DateTime end_date, string branch_no, string branch_list)
        {
            try
            {
                // Maps ps_amt and yh_amt per row under a type label in the same way GetPSTotal
                // maps quantities.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetPSAmountTotal",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_ps_amount_total> ps_amount = new List<omc_ps_amount_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {

                        ps_amount.Add(new omc_ps_amount_total
                        {
                            ps_amt = decimal.Parse(row["ps_amt"].ToString()),
                            yh_amt = decimal.Parse(row["yh_amt"].ToString()),
                            type = row["type"].ToString().Trim()
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = ps_amount;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取新增会员数量
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetAddVipCount(string type, string begin_date, string end_date, string branch_no, string branch_list)
        {
            try
            {
                // The dates are already strings here, so ToString returns them unchanged.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetAddVipCount",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));

                // Starts from a count of 0 with an empty type. Each row overwrites vip_count, so
                // the last row's value is returned, and type is never filled from the data.
                omc_new_vip_total omc = new omc_new_vip_total() { type = "", vip_count = 0 };
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        omc.vip_count = int.Parse(row["vip_count"].ToString());
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = omc;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// 获取销售商品信息(总销售Top10)
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetSaleItemTotalTop10(string type, string begin_date, string end_date, string branch_no, string branch_list)
        {
            try
            {
                // The procedure sets how many rows come back and in what order. Nothing here
                // limits the list to ten entries.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetSaleItemTotalTop10",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_sale_amt_total> saleItemList = new List<omc_sale_amt_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {

                        saleItemList.Add(new omc_sale_amt_total
                        {
                            sale_amt = decimal.Parse(row["sale_amt"].ToString()),
                            type = row["type"].ToString().Trim(),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = saleItemList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取销售商品分类信息(总销售分类Top10)
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetSaleClsTotalTop10(string type, string begin_date, string end_date, string branch_no, string branch_list)
        {
            try
            {
                // Uses the same omc_sale_amt_total mapping as GetSaleItemTotalTop10. Only the
                // procedure, and so the grouping it applies, differs.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetSaleClsTotalTop10",
                    new SqlParameter("@type", type),
                    new SqlParameter("@begin_date", begin_date.ToString()),
                    new SqlParameter("@end_date", end_date.ToString()),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@branch_list", branch_list));
                List<omc_sale_amt_total> saleClsList = new List<omc_sale_amt_total>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        saleClsList.Add(new omc_sale_amt_total
                        {
                            sale_amt = decimal.Parse(row["sale_amt"].ToString()),
                            type = row["type"].ToString().Trim(),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = saleClsList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取商品价格展示
        /// </summary>
        /// <returns></returns>
        public static MonitoerResult GetPriceShow(int template_no, int page, int pagesize, string branch_no, string display_spec_price)
        {
            try
            {
                SqlParameter outValue = new SqlParameter("@sumCount", System.Data.SqlDbType.Int) { Direction = System.Data.ParameterDirection.Output };
                // page, pagesize, branch_no and display_spec_price go to the procedure, which does
                // the paging. display_spec_price is passed as text.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetPriceShow",
                    new SqlParameter("@template_no", template_no),
                    new SqlParameter("@page", page),
                    new SqlParameter("@pagesize", pagesize),
                    new SqlParameter("@branch_no", branch_no),
                    new SqlParameter("@display_spec_price", display_spec_price),
                    outValue);
                List<omc_price_show> priceShowList = new List<omc_price_show>();
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // mbr_price fills vip_price, and any null price becomes 0. item_name is
                        // not trimmed.
                        priceShowList.Add(new omc_price_show()
                        {
                            item_name = row["item_name"].ToString(),
                            sale_price = row["sale_price"] is DBNull ? decimal.Zero : decimal.Parse(row["sale_price"].ToString()),
                            spec_price = row["spec_price"] is DBNull ? decimal.Zero : decimal.Parse(row["spec_price"].ToString()),
                            vip_price = row["mbr_price"] is DBNull ? decimal.Zero : decimal.Parse(row["mbr_price"].ToString()),
                        });
                    }
                }
                var result = new MonitoerResult { Result = true, Message = "获取成功" };
                result.Data = priceShowList;
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Bigmon数据接口

        /// <summary>
        /// 非讯宝数据接口(运营数据汇总) 
        /// </summary>
        /// <returns></returns>
        public static Tiger.MiddleWare.Models.W82NewRetMsg GetNoTigerMonitoerData(string data_flag, string start_time, string end_time)
        {
            try
            {
                // Dates and data_flag are passed as the caller's strings. The result has no fixed
                // shape: it follows whatever columns the procedure returns.
                DataSet ds = GlobalHelper._Global.GetDBHelper().ExecuteDataSet("Monitoer_GetMonitorOperData",
                    new SqlParameter("@begin_date", start_time),
                    new SqlParameter("@end_date", end_time),
                    new SqlParameter("@data_flag", data_flag));


                // Maps each column name to its CLR type name, such as String or Decimal. The map
                // is read once from the schema, so every row is converted the same way.
                Dictionary<string, string> dictFiledName = new Dictionary<string, string>();
                // Tables[0] is read without a count check. A DataSet with no table makes this
                // throw, which the catch below turns into a returned message.
                foreach (System.Data.DataColumn dc in ds.Tables[0].Columns)
                {
                    dictFiledName.Add(dc.ColumnName, dc.DataType.Name);
                }

                List<object> list = new List<object>();

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    Dictionary<string, object> dictData = new Dictionary<string, object>();
                    // Only six column types are handled. A column of any other type, such as
                    // Double, Int16 or a byte array, is left out of each row's dictionary.
                    foreach (var fieldInfo in dictFiledName.Keys)
                    {
                        if (dictFiledName[fieldInfo] == typeof(string).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                dictData.Add(fieldInfo, "");
                            }
                            else
                            {
                                dictData.Add(fieldInfo, dr[fieldInfo].ToString().Trim());
                            }
                        }
                        else if (dictFiledName[fieldInfo] == typeof(decimal).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                // A null decimal is stored as the int 0 rather than a decimal 0.
                                dictData.Add(fieldInfo, 0);
                            }
                            else
                            {
                                dictData.Add(fieldInfo, decimal.Parse(dr[fieldInfo].ToString()));
                            }
                        }
                        else if (dictFiledName[fieldInfo] == typeof(DateTime).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                dictData.Add(fieldInfo, "");
                            }
                            else
                            {
                                DateTime date = DateTime.Parse(dr[fieldInfo].ToString());
                                // Dates become text with seconds, such as 14:05:59, and a null
                                // date becomes an empty string, not null.
                                dictData.Add(fieldInfo, date.ToString("yyyy-MM-dd HH:mm:ss"));
                            }
                        }
                        else if (dictFiledName[fieldInfo] == typeof(Boolean).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                dictData.Add(fieldInfo, false);
                            }
                            else
                            {
                                // bool.Parse accepts the True or False text that a Boolean value's
                                // ToString gives.
                                dictData.Add(fieldInfo, bool.Parse(dr[fieldInfo].ToString()));
                            }
                        }
                        else if (dictFiledName[fieldInfo] == typeof(Int32).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                dictData.Add(fieldInfo, 0);
                            }
                            else
                            {
                                dictData.Add(fieldInfo, int.Parse(dr[fieldInfo].ToString()));
                            }
                        }
                        else if (dictFiledName[fieldInfo] == typeof(Int64).Name)
                        {
                            if (dr[fieldInfo] is DBNull)
                            {
                                // A null Int64 is stored as the int 0, as with null Int32 and
                                // decimal columns.
                                dictData.Add(fieldInfo, 0);
                            }
                            else
                            {
                                dictData.Add(fieldInfo, long.Parse(dr[fieldInfo].ToString()));
                            }
                        }

                    }
                    // Each row becomes a name-to-value dictionary, so the JSON is an array of
                    // objects keyed by column name.
                    list.Add(dictData);
                }

                // JsonTools.JavaObjectToJson serializes the list into RetValue, and State is set
                // to true only on this path.
                return new Tiger.MiddleWare.Models.W82NewRetMsg()
                {
                    State = true,
                    Message = "获取数据成功",
                    RetValue = Tiger.Global.JsonTools.JavaObjectToJson(list)
                };

            }
            catch (Exception ex)
            {
                // Unlike every other method here, a failure is logged to the database under this
                // method's name and returned as a message instead of rethrown. State and RetValue
                // are left unset on this path.
                GlobalHelper._Global.WriterErrorLogToDataBase("GetNoTigerMonitoerData", "非讯宝数据接口 ：" + ex.ToString());
                return new Tiger.MiddleWare.Models.W82NewRetMsg()
                {
                    Message = "非讯宝数据接口 ：" + ex.Message
                };
            }
        }


        #endregion
    }
}
