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
    /// 采购订单查询（主表与明细）
    /// </summary>
    public class po_purOrder_query_request : base_request, IRequest
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(PoOrder());
        }

        public TigerResult<List<PoOrder>> PoOrder()
        {
            string where = " where sheet_no=@sheet_no";
            List<IDbDataParameter> ps = new List<IDbDataParameter>();
            ps.Add(Utility.Utility.CreateDbParameter("@sheet_no", sheet_no ?? ""));
            if (!string.IsNullOrEmpty(branch_no))
            {
                where += " and branch_no=@branch_no";
                ps.Add(Utility.Utility.CreateDbParameter("@branch_no", branch_no));
            }
            TigerResult<List<PoOrder>> masters = DataService.GetDataForSql<List<PoOrder>>(dbHelper, "select * from po_order_m" + where, ps.ToArray());
            if (!masters.Result)
            {
                return masters;
            }
            TigerResult<List<PoOrderDetail>> details = DataService.GetDataForSql<List<PoOrderDetail>>(dbHelper, "select * from po_order_d where sheet_no=@sheet_no", Utility.Utility.CreateDbParameter("@sheet_no", sheet_no ?? ""));
            if (!details.Result)
            {
                return new TigerResult<List<PoOrder>>(false, details.ErrMessage) { ErrKey = details.ErrKey };
            }
            foreach (PoOrder master in masters.Data)
            {
                master.Items = details.Data.Where(d => d.sheet_no == master.sheet_no).ToArray();
            }
            masters.Total = Utility.Utility.GetTotal(1, 0, masters.Data.Count);
            return masters;
        }

        public string RequestName()
        {
            return "po_purOrder_query_request";
        }
    }
}
