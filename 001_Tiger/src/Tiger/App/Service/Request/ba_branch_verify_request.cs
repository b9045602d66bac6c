using System;
using Globals.Result;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    /// <summary>
    /// 门店校验：用户是否有该门店权限（-1校验失败，0无权限，1有权限）
    /// </summary>
    public class ba_branch_verify_request : base_request, IRequest
    {
        public string branch_no { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(Realize());
        }

        public TigerResult<int> Realize()
        {
            var branch = DataService.ExecuteScalar(dbHelper, "select count(1) from branch where branch_no=@branch_no", Utility.Utility.CreateDbParameter("@branch_no", branch_no ?? ""));
            if (!branch.Result)
            {
                return new TigerResult<int>(false, branch.ErrMessage) { ErrKey = branch.ErrKey, Data = -1 };
            }
            if (Convert.ToInt32(branch.Data) == 0)
            {
                return new TigerResult<int>(-1);
            }
            var userBranch = DataService.ExecuteScalar(dbHelper, "select dbo.f_get_boh_user_branch_no(@oper_id)", Utility.Utility.CreateDbParameter("@oper_id", oper_id ?? ""));
            if (!userBranch.Result)
            {
                return new TigerResult<int>(false, userBranch.ErrMessage) { ErrKey = userBranch.ErrKey, Data = -1 };
            }
            string branchs = Convert.ToString(userBranch.Data).Trim();
            // 0或#为全部门店
            if (branchs == "0" || branchs == "#" || Array.IndexOf(branchs.Split(','), branch_no) >= 0)
            {
                return new TigerResult<int>(1);
            }
            return new TigerResult<int>(0);
        }

        public string RequestName()
        {
            return "ba_branch_verify_request";
        }
    }
}
