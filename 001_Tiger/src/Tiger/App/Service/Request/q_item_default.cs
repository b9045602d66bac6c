/*
 * Looks up the default item settings for one class number and returns them as JSON. Execute runs a
 * parameterised query on the v_item_default_phone view through DataService and maps the first row
 * onto an ItemDefault with GetItem, which matches column names to property names. It then wraps
 * that object in a TigerResult. A failed result is serialised as returned, and any exception
 * becomes a fixed error JSON with code 501.
 */
using Globals;
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request {

    public class q_item_default_request : base_achieve_request, IRequest {

        public string class_no {get;set;}
        public string Execute() {
            string sql = "";
            SqlParameter[] param = default;
            param = new SqlParameter[] {
                new SqlParameter("@class_no",class_no)
            };
            sql = "select * from v_item_default_phone where class_no=@class_no";
            try {
                var res = DataService.ExecuteDataSet(dbHelper,sql,param);
                var json = "";
                if(res.Result) {
                    // Only the first row is mapped. If the view returns no rows, indexing Rows[0]
                    // throws and the catch answers with the 501 error JSON.
                    var item = GetItem<ItemDefault>(res.Data.Tables[0].Rows[0]);
                    var resDefault = new TigerResult<ItemDefault>() {
                        Data = item
                    };
                    resDefault.Result = true;
                    json = JsonConvert.SerializeObject(resDefault);
                }else {
                    // On a false result the DataService result object itself is serialised, so its
                    // own fields reach the caller unchanged.
                    json = JsonConvert.SerializeObject(res);
                }
              
                return json;
            } catch (Exception ex) {
                Logs.Error(DBQueryErrorMsg,ex.Message);
                // The reply text is DBQueryErrorMsg formatted with the exception message, the same
                // text just logged.
                return "{\"Result\":false,\"Code\":501,\"Info\":\"" + string.Format(DBQueryErrorMsg,ex.Message) + "\"}";
            }
        }

        /// <summary>
        /// Maps each row to a new T through GetItem in row order; an empty table yields an empty
        /// list.
        /// </summary>
        public static List<T> GetModelFromDB<T>(DataTable dt) {
            List<T> os = new List<T>();
            foreach(DataRow dr in dt.Rows) {
                var tmp = GetItem<T>(dr);
                os.Add(tmp);
            }
            return os;
        }

        /// <summary>
        /// Creates a T with its parameterless constructor, then for each column copies the cell
        /// into the first property whose name matches ignoring case. Columns with no matching
        /// property are skipped, and a DBNull cell stores the string "0". Any exception is rethrown
        /// carrying only the original message.
        /// </summary>
        static T GetItem<T>(object dr) {
            try {
                Type temp = typeof(T);
                T obj = Activator.CreateInstance<T>();

                foreach(DataColumn column in ((DataRow)dr).Table.Columns) {
                    foreach(System.Reflection.PropertyInfo pro in temp.GetProperties()) {
                        if(pro.Name.ToLower() == column.ColumnName.ToLower()) {
                            if(((DataRow)dr)[column.ColumnName] == DBNull.Value) {
                                pro.SetValue(obj,"0",null);
                                break;
                            } else {
                                pro.SetValue(obj,((DataRow)dr)[column.ColumnName],null);
                                break;
                            }
                        }
                    }
                }
                return obj;
            } catch(Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        public string RequestName() {
            return "查询单位默认值";
        }
    }

    /// <summary>
    /// Each property name matches a view column ignoring case, and all are strings so GetItem can
    /// assign "0" for nulls.
    /// </summary>
    public class ItemDefault {
        public string arrive_cycle { get; set; }
        public string base_price { get; set; }
        public string base_price_rate { get; set; }
        public string brand_no { get; set; }
        public string buy_cycle { get; set; }
        public string buy_tax { get; set; }
        public string class_no { get; set; }
        public string flag2 { get; set; }
        public string little_num { get; set; }
        public string sale_price { get; set; }
        public string sale_price_rate { get; set; }
        public string sale_tax { get; set; }
        public string sale_type { get; set; }
        public string shelf_day { get; set; }
        public string vip_price { get; set; }
        public string vip_price_rate { get; set; }
        public string waste_rate { get; set; }
    }
}
