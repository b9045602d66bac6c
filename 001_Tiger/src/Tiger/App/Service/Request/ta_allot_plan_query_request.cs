using System.Linq;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// Loads one allot plan with its details, each detail's picks and progress score, and per-item
    /// branch counts, and returns it all as a JSON string.
    /// </summary>
    public class ta_allot_plan_query_request : base_achieve_request, Tiger.App.Service.InterFace.IRequest
    {
        private string m_search;
        private string m_branch_no;
        private string m_sheet_no;
        public string search
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_search;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_search = value;
            }
        }
        public string branch_no
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_branch_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_branch_no = value;
            }
        }
        public string sheet_no
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_sheet_no;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_sheet_no = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Execute()
        {
            Tiger.App.Service.Models.TaAllotPlan data = new Tiger.App.Service.Models.TaAllotPlan();
            string sql = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(580648);
            if (string.IsNullOrEmpty(sheet_no))
            {
                sql += zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581158);
            }
            else
            {
                sql += zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581424) + EscapeSql(sheet_no) + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266898);
            }
            if (!string.IsNullOrEmpty(branch_no))
            {
                sql += string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581466), EscapeSql(branch_no));
            }
            Globals.Result.TigerResult<Tiger.App.Service.Models.TaAllotPlan> result_data = Tiger.App.Service.Utility.DataService.GetDataForSql<Tiger.App.Service.Models.TaAllotPlan>(dbHelper, sql);
            // A missing plan, or this particular error message, is answered as success with an
            // empty plan and zero totals. The error text is carried in Tag.
            if ((!result_data.Result && result_data.ErrMessage == zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581520)) || result_data.Data == null)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(new Globals.Result.TigerResult<Tiger.App.Service.Models.TaAllotPlan>(data)
                {
                    Result = true,
                    Total = new Globals.Result.Total(0, 0, 0),
                    Tag = result_data.ErrMessage
                });
            }
            if (result_data.Result)
            {
                string detail_sql = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581534);
                string detail_where = string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581842), EscapeSql(result_data.Data.sheet_no));
                if (!string.IsNullOrEmpty(search))
                {
                    detail_where += string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(556674), EscapeSql(search));
                }
                string detail_fields = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581882);
                // Key names are separated by '&', and the Split below turns them into the array
                // the query takes.
                string detail_keys = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(581912);
                string detail_extra = "";
                string detail_order = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(283068);
                try
                {
                    Globals.Result.TigerResult<System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanDetail>> data_detail = Tiger.App.Service.Utility.DataService
                        .GetDataForSql<System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanDetail>>(dbHelper, detail_sql, detail_where, detail_extra, detail_order, detail_fields, detail_keys.Split(new char[] { '&' }), 0, 0);
                    // A failed detail query is returned as its own serialized result, so the
                    // caller gets the detail error instead of the plan.
                    if (!data_detail.Result)
                    {
                        string str = Newtonsoft.Json.JsonConvert.SerializeObject(data_detail);
                        Tiger.App.Service.Tool.Logs.Debug(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582122), str);
                        return str;
                    }
                    result_data.Data.details = data_detail.Data.ToArray();
                    System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
                    Tiger.App.Service.Models.TaAllotPlanDetail[] alloteds = result_data.Data.details;
                    for (int i = 0; i < alloteds.Length; i++)
                    {
                        Tiger.App.Service.Models.TaAllotPlanDetail pick = alloteds[i];
                        // Each item number is escaped and quoted here. GetPick therefore inserts
                        // the joined list as it is, without escaping it again.
                        items.Add(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266898) + EscapeSql(pick.item_no) + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266898));
                        // Defaults are set before the lookup, so a detail whose class has no
                        // matching group still carries a pick group and name.
                        pick.pick_gp = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(312314);
                        pick.pick_name = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266106);
                        System.Data.DataRow _gp = get_item_pick(dbHelper, pick.class_no);
                        if (_gp != null)
                        {
                            pick.pick_gp = _gp[zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266988)].ToString();
                            pick.pick_name = _gp[zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582180)].ToString();
                        }
                    }
                    // Skipped when the plan has no details, so an empty plan runs no pick or
                    // branch queries.
                    if (items.Count > 0)
                    {
                        System.Data.DataTable dataBranch = BranchCount(dbHelper, result_data.Data.sheet_no);
                        System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanPick> pIn_Picks = GetPick(string.Join(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(44836), items.ToArray()), result_data.Data.sheet_no);
                        alloteds = result_data.Data.details;
                        for (int i = 0; i < alloteds.Length; i++)
                        {
                            Tiger.App.Service.Models.TaAllotPlanDetail detail = alloteds[i];
                            // GetPick returns null when its query fails. In that case picks and
                            // speed_prog are left unset for every detail.
                            if (pIn_Picks != null)
                            {
                                detail.picks = pIn_Picks.Where(d => d.item_no == detail.item_no).ToArray();
                                // The count check guards the division. speed_prog is the plain
                                // mean of the matching picks' scores.
                                if (detail.picks != null && detail.picks.Count() > 0)
                                {
                                    detail.speed_prog = detail.picks.Sum(d => d.speed_prog) / detail.picks.Count();
                                }
                            }
                            System.Data.DataRow _d = dataBranch.Rows.Find(detail.item_no);
                            if (_d != null)
                            {
                                detail.branch_count = _d[zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582202)].ToString();
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Tiger.App.Service.Tool.Logs.Error(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582122), e.Message);
                    // Any exception while loading details ends the request with a hand-built error
                    // reply carrying only the exception message. No plan data is returned.
                    return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(530) + string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(557498), e.Message) + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(664);
                }
            }
            string return_str = Newtonsoft.Json.JsonConvert.SerializeObject(result_data);
            // The replacement is applied only to successful results. Failed results are returned
            // exactly as serialized.
            if (result_data.Result)
            {
                return_str = return_str.Replace(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(314438), zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(269932));
            }
            return return_str;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanPick> GetPick(string items, string sheet_no_)
        {
            string pick_sql = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582214);
            pick_sql = pick_sql + string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583506), EscapeSql(sheet_no_)) + string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583568), items);
            Globals.Result.TigerResult<System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanPick>> data_pick = Tiger.App.Service.Utility.DataService.GetDataForSql<System.Collections.Generic.List<Tiger.App.Service.Models.TaAllotPlanPick>>(dbHelper, pick_sql);
            if (data_pick.Result)
            {
                foreach (var item in data_pick.Data)
                {
                    calculation_speed_prog(item);
                }
                return data_pick.Data;
            }
            else
            {
                Tiger.App.Service.Tool.Logs.Error(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582122), zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583628) + data_pick.ErrKey + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583648) + data_pick.ErrMessage);
                // Null rather than an empty list tells Execute to skip assigning picks.
                return null;
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Data.DataRow get_item_pick(Tiger.DataAccessEx.DbHelper dbHelper, string class_no)
        {
            // class_no must not be null, because Trim would throw. Execute's catch turns that into
            // an error reply.
            class_no = class_no.Trim();
            System.Data.DataTable resultData = Tiger.App.Service.Utility.Utility.GetPickGroup(dbHelper, serial_no);
            int cout = class_no.Length;
            // Tries the trimmed class number and then ever shorter prefixes, down to the empty
            // string, so the longest prefix with a matching group wins. Example: "0102" tries
            // "0102", "010", "01", "0" and "". Returns null only when even the empty prefix
            // matches nothing.
            while (cout >= 0)
            {
                string parent_id = class_no.Substring(0, cout);
                cout--;
                System.Data.DataRow[] serial_nos_ = resultData.Select(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266872) + serial_no + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583676) + parent_id + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(266978));
                if (serial_nos_.Length != 0)
                {
                    return serial_nos_[0];
                }
            }
            return null;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Data.DataTable BranchCount(Tiger.DataAccessEx.DbHelper dbHelper, string _sheet_no)
        {
            string sql_branch = zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583752);
            sql_branch += string.Format(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583942), EscapeSql(_sheet_no));
            sql_branch += zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583996);
            Globals.Result.TigerResult<System.Data.DataTable> resultData = Tiger.App.Service.Utility.DataService.GetDataForSql<System.Data.DataTable>(dbHelper, sql_branch);
            if (resultData.Result)
            {
                // Rows.Find in Execute needs a primary key. Keying the table on this column lets
                // each detail look up its branch count by item number.
                resultData.Data.PrimaryKey = new System.Data.DataColumn[] { resultData.Data.Columns[zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(321074)] };
                return resultData.Data;
            }
            else
            {
                Tiger.App.Service.Tool.Logs.Error(zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(582122), zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583628) + resultData.ErrKey + zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(583648) + resultData.ErrMessage);
                return null;
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void calculation_speed_prog(Tiger.App.Service.Models.TaAllotPlanPick pick)
        {
            // Scores progress out of 100: 30 for a first pick, up to 40 for picked quantity and up
            // to 30 for loaded quantity, each share measured against need_qty. Example: need_qty
            // 10, pick_qty 5, load_qty 2, frist_pick 1 gives 30 + 20 + 6 = 56.00.
            decimal maxvalue = 0.0m;
            decimal all_pick_qty = decimal.Zero;
            decimal all_alloted_qty = decimal.Zero;
            if (pick.frist_pick == 1)
            {
                maxvalue = 30.0m;
            }
            all_pick_qty = System.Convert.ToDecimal(pick.pick_qty);
            // Capping at need_qty keeps each share within its weight. When need_qty is 0 or less,
            // the capped amount is not positive, so the division below is skipped.
            if (all_pick_qty > pick.need_qty)
            {
                all_pick_qty = pick.need_qty;
            }
            if (all_pick_qty > decimal.Zero)
            {
                maxvalue = maxvalue + all_pick_qty / pick.need_qty * 100 * 0.4m;
            }
            all_alloted_qty = System.Convert.ToDecimal(pick.load_qty);
            if (all_alloted_qty > pick.need_qty)
            {
                all_alloted_qty = pick.need_qty;
            }
            if (all_alloted_qty > decimal.Zero)
            {
                maxvalue = maxvalue + all_alloted_qty / pick.need_qty * 100 * 0.3m;
            }
            pick.speed_prog = System.Math.Round(maxvalue, 2);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RequestName()
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(584040);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal. Null is passed
            // through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
