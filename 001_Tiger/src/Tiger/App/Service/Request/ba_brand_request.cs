/*
 * Builds a paged query over the ba_brand table, filtered by optional free-text search and an
 * optional exact brand number. It runs the query through Utility.DataService.GetDataForSql using
 * inherited paging settings, and returns the wrapped result as JSON.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;

namespace Tiger.App.Service.Request
{
    public class ba_brand_request : base_achieve_request, InterFace.IRequest
    {
        public string search { get; set; }
        public string brand_no { get; set; }

        public string Execute()
        {
            string tableName, strSql, allColumns, sortColumn, limitColumn;
            // Starting with an always-true condition lets each filter append its own " AND ..."
            // without tracking whether it is first; with search "ab", each of the five columns is
            // matched against '%ab%'.
            string whereSql = " where 1=1 ";
            if (!string.IsNullOrEmpty(search))
            {
                whereSql += string.Format(" AND (ba_brand.brand_no like '%{0}%' OR ba_brand.brand_name like '%{0}%' OR ba_brand.cons_spell like '%{0}%' OR ba_brand.admin like '%{0}%' OR ba_brand.remark like '%{0}%') ", search.Replace("'", "''"));
            }
            if(!string.IsNullOrEmpty(brand_no))
            {
                whereSql += string.Format(" AND (ba_brand.brand_no = '{0}') ", brand_no.Replace("'", "''"));
            }
            tableName = "ba_brand";
            strSql = @" from ba_brand " + whereSql;
            allColumns = @"id,brand_no,brand_name,cons_spell,admin,remark";
            sortColumn = " ORDER BY id DESC ";
            limitColumn = " id ";

            // The inherited needLimitColumns is split on '&'; pageSize and page are also inherited
            // and decide which slice of the id-descending order comes back.
            TigerResult<DataTable> result = Utility.DataService.GetDataForSql<DataTable>(dbHelper, tableName, strSql, allColumns, sortColumn, limitColumn, needLimitColumns.Split('&'), pageSize, page);
            if(result.Result)
            {
                result.Data.TableName = "ba_brand";
            }
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return "获取单位信息（公司架构）";
        }
    }
}
