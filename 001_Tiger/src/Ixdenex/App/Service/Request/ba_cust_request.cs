/*
 * Looks up customers in ba_cust, left-joined to ba_areas for the area name, filtering by a
 * free-text search and/or an exact customer number. Both filters are folded into one where string,
 * which is passed with the select, count and column list to DataService.GetDataForSql together
 * with pageSize and page. The returned TigerResult is serialized to JSON as is.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.ServiceModel.Web;
using System.Data;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_cust_request : base_achieve_request, InterFace.IRequest
    {

        public string search { get; set; }
        public string cust_no { get; set; }
        public string Execute()
        {
            // Column names in the same order as the SELECT list, joined by '&' so they can be
            // split into an array at the call.
            string fields = "card_id&cust_no&cust_name&mobile&startdate&contr_level&areas_name&phone&address&discount_value&score&money&deposit";
            string sql_query = "SELECT card_id,cust_no,cust_name,mobile,startdate,contr_level,areas_name,phone,address,discount_value,score,money,deposit FROM ba_cust a LEFT JOIN ba_areas b  ON a.areas_code = b.areas_Code";
            // The count uses the same join, so the where text can name columns from either table.
            string sql_count = "SELECT COUNT(*) FROM ba_cust a left join ba_areas b on a.areas_Code = b.areas_Code";
            string sql_where;
            string sql_order;
            string sql_diy;
            string sql;
            if (!string.IsNullOrEmpty(search))
            {
                // A match on any of the three columns is enough; single quotes are doubled, so
                // O'Neil becomes O''Neil inside the literal.
                sql_where = string.Format(" where (cust_name like '%{0}%' or mobile like '%{0}%' or card_id like '%{0}%') ", search.Replace("'", "''"));
            }
            else
            {
                sql_where = "";
            }

            if (!string.IsNullOrEmpty(cust_no))
            {
                // The keyword depends on whether a search filter exists: search "li" with cust_no
                // "C01" gives " where (...) and cust_no ='C01'", while cust_no alone gives " where
                // cust_no ='C01'".
                sql_where += string.Format((sql_where == "" ? " where" : " and") + " cust_no ='{0}'", cust_no.Replace("'", "''"));
            }


            sql_order = "";
            sql_diy = "";
            sql = sql_where;

            TigerResult<DataTable> result = DataService.GetDataForSql<DataTable>(
                dbHelper,
                sql_query,
                sql,
                sql_order, sql_diy,
                sql_count, fields.Split('&'), pageSize, page);
            if (result.Result)
            {
                // The table is named only on success, so a failed result is serialized without
                // touching Data.
                result.Data.TableName = "data";
            }
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return "查询客户";
        }
    }

}
