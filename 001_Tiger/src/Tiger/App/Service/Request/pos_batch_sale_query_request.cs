using System.Collections.Generic;
using System.Data;
using System.Linq;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 批发销售单查询（主表与明细）
    /// </summary>
    public class pos_batch_sale_query_request : base_request, IRequest
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        /// <summary>
        /// 主表/明细表名前缀（表名为 前缀_m、前缀_d）
        /// </summary>
        protected virtual string Table
        {
            get { return "pos_batch_sale"; }
        }

        public string Execute()
        {
            return JsonConvert.SerializeObject(Order());
        }

        public TigerResult<List<PosBatchSale>> Order()
        {
            string where = " where sheet_no=@sheet_no";
            List<IDbDataParameter> ps = new List<IDbDataParameter>();
            ps.Add(Utility.Utility.CreateDbParameter("@sheet_no", sheet_no ?? ""));
            if (!string.IsNullOrEmpty(branch_no))
            {
                where += " and branch_no=@branch_no";
                ps.Add(Utility.Utility.CreateDbParameter("@branch_no", branch_no));
            }
            TigerResult<List<PosBatchSale>> masters = DataService.GetDataForSql<List<PosBatchSale>>(dbHelper, "select * from " + Table + "_m" + where, ps.ToArray());
            if (!masters.Result)
            {
                return masters;
            }
            TigerResult<List<PosBatchSaleDetail>> details = DataService.GetDataForSql<List<PosBatchSaleDetail>>(dbHelper, "select * from " + Table + "_d where sheet_no=@sheet_no", Utility.Utility.CreateDbParameter("@sheet_no", sheet_no ?? ""));
            if (!details.Result)
            {
                return new TigerResult<List<PosBatchSale>>(false, details.ErrMessage) { ErrKey = details.ErrKey };
            }
            foreach (PosBatchSale master in masters.Data)
            {
                master.details = details.Data.Where(d => d.sheet_no == master.sheet_no).ToArray();
            }
            masters.Total = Utility.Utility.GetTotal(1, 0, masters.Data.Count);
            return masters;
        }

        public virtual string RequestName()
        {
            return "pos_batch_sale_query_request";
        }
    }
}
