/*
 * Reads clock records as a paged JSON table, newest first and optionally for one operator, and
 * loads the images stored for a clock record. Both queries embed values in SQL text after SqlText
 * doubles any single quotes. The paged query hands its select, where clause, grouping, ordering
 * and page settings to DataService separately. GetImg calls SetDbHelper itself and throws when its
 * query fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using Tiger.App.Service.Utility;
using Globals.Result;
using Globals;

namespace Tiger.App.Service.Request
{
    public class user_clock_query_request : base_achieve_request, InterFace.IRequest
    {
        public string Execute()
        {
            return JsonConvert.SerializeObject(query());
        }

        TigerResult<DataTable> query()
        {
            string sql = @"select [oper_id],[latitude],[longitude],[address],[remark],[reg_date],[reg_time],[uuid] from clock ";
            // The always-true condition lets each optional filter be appended with a leading
            // "and".
            string ps = @" where 1=1";
            if (!string.IsNullOrEmpty(this.oper_id))
            {
                ps += string.Format(" and oper_id='{0}'", SqlText(this.oper_id));
            }
            // Splitting this empty string on '&' yields a one-element array holding an empty
            // string.
            string fields = "";
            string group = "";
            string order = " order by reg_date desc,reg_time desc ";
            return DataService.GetDataForSql<DataTable>(this.dbHelper, sql, ps, group, order, ConnectionSetting.OnlineSourceDB, fields.Split('&'), this.pageSize, this.page);
        }

        public List<Image> GetImg(string id)
        {
            this.SetDbHelper();
            string sql = string.Format("select img from [clock_img] where uuid='{0}'", SqlText(id));
            var result = DataService.GetDataForSql<DataTable>(this.dbHelper, sql);
            if (!result.Result)
            {
                throw new Exception(result.ErrKey + ":" + result.ErrMessage);
            }
            List<Image> imgs = new List<Image>();
            foreach (DataRow row in result.Data.Rows)
            {
                // Each row's img column must hold a byte array, and no matching rows gives an
                // empty list.
                imgs.Add(TigerConver.BytesToImage((byte[])row["img"]));
            }
            return imgs;
        }

        public string RequestName()
        {
            return "user_clock_query_request";
        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
