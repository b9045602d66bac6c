using System.Collections.Generic;
using System.Data;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public class ba_sup_request : base_request, IRequest
    {
        public string search { get; set; }

        public string Execute()
        {
            TigerResult<DataTable> data = Sup();
            if (!data.Result)
            {
                return JsonConvert.SerializeObject(data);
            }
            return JsonConvert.SerializeObject(new TigerResult<List<BaEnum>>(ConverGroup(data.Data)));
        }

        public TigerResult<DataTable> Sup()
        {
            string sql = "select sup_no,sup_name from ba_sup where 1=1";
            List<IDbDataParameter> ps = new List<IDbDataParameter>();
            if (!string.IsNullOrEmpty(search))
            {
                sql += " and (sup_no like @search or sup_name like @search)";
                ps.Add(Utility.Utility.CreateDbParameter("@search", "%" + search + "%"));
            }
            return DataService.GetDataForSql<DataTable>(dbHelper, sql + " order by sup_no", ps.ToArray());
        }

        /// <summary>
        /// 转为供应商（编号/名称）列表，编号重复的只取一次
        /// </summary>
        public List<BaEnum> ConverGroup(DataTable table)
        {
            List<BaEnum> list = new List<BaEnum>();
            HashSet<string> nos = new HashSet<string>();
            foreach (DataRow row in table.Rows)
            {
                string sup_no = row["sup_no"].ToString();
                if (nos.Add(sup_no))
                {
                    list.Add(new BaEnum { value = sup_no, text = row["sup_name"].ToString() });
                }
            }
            return list;
        }

        public string RequestName()
        {
            return "ba_sup_request";
        }
    }
}
