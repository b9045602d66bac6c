/*
 * Four request classes each build SQL from their public string properties and run it through
 * DataService with the inherited dbHelper. The image request fetches one scalar value as raw bytes
 * and returns null on failure. The other three serialize the query result to JSON, or log the
 * exception and return an object with code -1 and the exception message. Values written into SQL
 * text have single quotes doubled, while the image lookup passes item_no as a SqlParameter.
 * RequestName gives each request its name.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using System.Linq;
using Tiger.App.Service.Utility;
using System.Data.SqlClient;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 查询商品值别图片请求类
    /// </summary>
    public class q_item_image_request : base_request, Tiger.App.Service.InterFace.IRequestExtend
    {
        public string item_no { get; set; }

        public byte[] Execute()
        {
            string sql = null;

            sql = ("select node_image from dblink_item");
            sql += " where item_no=@item_no";

            try
            {
                // A null item_no is sent as an empty string, so the parameter always carries a
                // value.
                Globals.Result.TigerResult<object> eee = (DataService.ExecuteScalar(dbHelper, sql, new SqlParameter[] { new SqlParameter("@item_no", item_no ?? "") }));
                if (!eee.Result)
                {
                    return null;
                }

                // A null Data yields null. A non-byte value makes the cast throw, which the catch
                // below logs before returning null.
                var data = (byte[])eee.Data;
                return data;
            }
            catch (Exception ee)
            {
                Tool.Logs.Error("查询商品值别图片", ee.Message);
                return null;
            }
        }


        #region IRequest 成员

        public string RequestName()
        {
            return "q_item_image";
        }

        #endregion
    }


    public class q_pm_change_px_request : base_request, InterFace.IRequest
    {

        public string item_no { get; set; }

        public string branch_no { get; set; }

        public string Execute()
        {
            string eDate, sDate;

            // AddMonths clamps to the last valid day, so running on a 31st after a 30-day month
            // gives the 30th.
            DateTime dt = DateTime.Now.AddMonths(-1);

            // The start date uses the current culture's short date format, while the end date
            // below is fixed to year-month-day.
            sDate = dt.ToShortDateString();

            dt = DateTime.Now;

            eDate = dt.ToString("yyyy-MM-dd");

            try
            {
                // The stored procedure covers the past month up to today for the given branch and
                // item.
                return JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper, getSql(sDate, eDate, branch_no,item_no)));
            }
            catch (Exception ee)
            {
                Tool.Logs.Error("pm_exch_px", ee.Message);
                // The exception message is placed between the quotes of msg, and data is an empty
                // string.
                return "{\"code\":-1," + string.Format("\"msg\":\"{0}\"", ee.Message) + ",\"data\":\"\"}";
            }

        }

        private string getSql(string startDate, string endData, string branch_no_, string item_no_)
        {
            // Null branch or item values become empty strings. Doubling quotes keeps a value such
            // as O'Neil inside its literal.
            return string.Format(@"EXEC [dbo].[q_pm_exch_px] @startDate = '{0}', @endDate = '{1}', @branch_no = N'{2}',@item_no ='{3}' ", startDate, endData, (branch_no_ ?? "").Replace("'", "''"), (item_no_ ?? "").Replace("'", "''"));

        }

        /// <summary>
        /// 请求的名称，控制用户操作权限
        /// </summary>
        public string RequestName()
        {
            return "pm_exch_px";
        }
    }

    /// <summary>
    /// 查询特价方案，根据门店或者商品查询
    /// </summary>
    public class q_pm_spec_price_request : base_request, InterFace.IRequest
    {
        public string item_no { get; set; }
        public string branch_no { get; set; }
        public string barcode { get; set; }
        public string Execute()
        {
            try
            {
                return JsonConvert.SerializeObject(Realize());
            }
            catch (Exception ee)
            {
                Tool.Logs.Error("特价方案", ee.Message);
                return "{\"code\":-1," + string.Format("\"msg\":\"{0}\"", ee.Message) + ",\"data\":\"\"}";
            }
        }


        public Globals.Result.TigerResult<DataTable> Realize()
        {
            // Only schemes whose date range includes the current server time are returned, capped
            // at 1000 rows.
            string sql = "select top (1000) * from dblink_pm_spec where begin_date<=getdate() and end_date>=getdate() ";

            // Only branches whose loc_type is '05' or '01' are searched.
            sql += " and branch_no in (select branch_no from lj_loc where loc_type='05' or loc_type='01') ";

            //如果是商品，则增加
            if (!string.IsNullOrEmpty(item_no))
            {
                sql += string.Format(" and item_no='{0}' ", item_no.Replace("'", "''"));
            }
            if (!string.IsNullOrEmpty(barcode))
            {
                // The barcode is trimmed and compared with what dbo.f_lj_get_item_no_by_input_code
                // returns for each row's item_no.
                sql += string.Format(" and dbo.f_lj_get_item_no_by_input_code(item_no)='{0}' ", barcode.Trim().Replace("'", "''"));
            }

            // An empty branch_no or "全部" leaves the branch unfiltered.
            if (!string.IsNullOrEmpty(branch_no) && branch_no != "全部")
            {
                sql += string.Format(" and branch_no='{0}'", branch_no.Replace("'", "''"));
            }

            return DataService.GetDataForSql<DataTable>(dbHelper, sql);
        }


        #region IRequest 成员

        public string RequestName()
        {
            return "pm_spec_price";
        }

        #endregion
    }


    /// <summary>
    /// 查询商品库存，锁定库存，在途库存
    /// </summary>
    public class q_item_stock_request : base_request, InterFace.IRequest
    {
        public string item_no { get; set; }
        public string branch_no { get; set; }
        public string Execute()
        {
            string sql = null;
            sql = ("select item_no,branch_no,qty,qty_com3,qty_com4 from [dbo].[dblink_item_stock]");

            if (!string.IsNullOrEmpty(item_no))
            {
                sql += string.Format(" where item_no = '{0}'", item_no.Replace("'", "''"));
            }

            // A null branch_no is not "全部", so it still adds a filter on branch_no = ''.
            if (branch_no != "全部")
            {
                // The keyword depends on whether the item filter was added. With no item_no and
                // branch "A1" the query ends with " where branch_no='A1'", and with item "X" it
                // ends with " where item_no = 'X' and branch_no='A1'".
                sql += string.Format(string.IsNullOrEmpty(item_no) ? " where branch_no='{0}'" : " and branch_no='{0}'", (branch_no ?? "").Replace("'", "''"));
            }

            try
            {
                var result = DataService.GetDataForSql<DataTable>(dbHelper, sql);
                return JsonConvert.SerializeObject(result);
            }
            catch (Exception ee)
            {
                Tool.Logs.Error("PosService.Request.q_item_stock_request", ee.Message);
                return "{\"code\":-1," + string.Format("\"msg\":\"{0}\"", ee.Message) + ",\"data\":\"\"}";
            }
        }


        public string RequestName()
        {
            return "q_item_stock";

        }
    }
}
