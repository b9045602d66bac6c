/*
 * Turns the numeric enum_type into a list of value/text options and returns it as JSON. Types 1, 2
 * and any unlisted number build a fixed list in alist and break to the shared tail, which wraps it
 * and sets Total. Types 3 to 7 and 20 instead read rows from literal UNION selects through
 * DataService and return from inside the switch, so the tail never runs for them; only type 20
 * rewrites the loaded values.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_enum_request : base_request, IRequest
    {
        public int enum_type { get; set; }

        public string Execute()
        {
            // alist is filled only by the fixed cases; for types 7 and 20 it also serves as the
            // fallback list when the query fails.
            List<Models.BaEnum> alist=new List<BaEnum>();
            TigerResult<List<Models.BaEnum>> tresult;
            switch (enum_type)
            {
                // Holds the same four items as the default case but in a different order, with "2"
                // first, and the list is sent in insertion order.
                case 1:
                    {
                        alist.Add(new BaEnum() { value = "2", text = "已完成" });
                        alist.Add(new BaEnum() { value = "", text = "请选择" });
                        alist.Add(new BaEnum() { value = "0", text = "单据状态" });
                        alist.Add(new BaEnum() { value = "1", text = "进行中" });
                        break;
                    }
                case 2:
                    {
                        alist.Add(new BaEnum() { value = "", text = "提交状态" });
                        alist.Add(new BaEnum() { value = "0", text = "全部" });
                        alist.Add(new BaEnum() { value = "1", text = "未提交" });
                        break;
                    }
                case 3:
                    {
                        // These queries select columns named number and text; the result, success
                        // or failure, is serialized exactly as DataService returns it.
                        tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select 0 number,'全部' text union select    1 number,'未审核' text  union select 2 number ,'已审核' text union select 5 number ,'审核不通过，已驳回' text");
                        
                        return JsonConvert.SerializeObject(tresult); ;
                    }
                case 4:
                    {
                        tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select -9 number,'全部' text union select    0 number,'未收货' text union select 1 number ,'已收货' text");
                        
                        return JsonConvert.SerializeObject(tresult); ;
                    }
                case 5:
                    {
                        tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select 0 number,'全部' text union select    1 number,'单据未补全' text  union select 2 number ,'调用DMS接口出错' text union select 3 number ,'请购单未通过' text union select 4 number ,'退货单未通过' text union select 5 number ,'已通过' text ");

                        return JsonConvert.SerializeObject(tresult); ;
                    }
                case 6:
                    {
                        tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select 0 number,'全部' text union select    1 number,'成功' text  union select 2 number ,'失败' text");

                        return JsonConvert.SerializeObject(tresult); ;
                    }
                case 7:
                        {
                            tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select 0 number,'全部' text union select    1 number,'已提交' text  union select 2 number ,'已审核' text union select 3 number ,'已退回' text union select 4 number ,'同步失败' text");
                            // When the query fails with ErrKey "0", a new result over alist, still
                            // empty at this point, is sent in place of the failed one; any other
                            // failure is passed through unchanged.
                            if (!tresult.Result && tresult.ErrKey == "0")
                            {
                                return JsonConvert.SerializeObject(new TigerResult<List<BaEnum>>(alist));
                            }
                            return JsonConvert.SerializeObject(tresult);
                        }
                case 20:
                    {
                        tresult = DataService.GetDataForSql<List<BaEnum>>(dbHelper, "select 0 number,'全部' text union select    1 number,'未发布' text  union select 2 number ,'已发布' text union select 3 number ,'已过期' text");
                        // Same ErrKey "0" check as type 7, but here the fallback list gets a
                        // single "全部" entry with an empty value.
                        if (!tresult.Result && tresult.ErrKey == "0")
                        {
                            alist.Add(new BaEnum() { value = "", text = "全部" });
                            return JsonConvert.SerializeObject(new TigerResult<List<BaEnum>>(alist));
                        }
                        // From here the loaded result is normalized: Data is made non-null and
                        // Result is forced to true, so even a failure with another ErrKey reaches
                        // the client as success with whatever rows were loaded.
                        if (tresult.Data == null)
                        {
                            tresult.Data = new List<BaEnum>();
                        }
                        if (!tresult.Result)
                        {
                            tresult.Result = true;
                        }
                        // "全部" is prepended only when no row already carries that text, so it is
                        // never duplicated.
                        if (!tresult.Data.Any(x => x.text == "全部"))
                        {
                            tresult.Data.Insert(0, new BaEnum() { value = "", text = "全部" });
                        }
                        // Values are overwritten by position, replacing what the query gave: four
                        // rows in the order they come back become "0" to "3", and a null Data ends
                        // up as one 全部 entry with value "0".
                        int index = 0;
                        foreach (var a in tresult.Data)
                        {
                            a.value = index.ToString();
                            index++;
                        }
                        return JsonConvert.SerializeObject(tresult); ;
                    }
                default:
                    {
                        alist.Add(new BaEnum() { value = "", text = "请选择" });
                        alist.Add(new BaEnum() { value = "0", text = "单据状态" });
                        alist.Add(new BaEnum() { value = "1", text = "进行中" });
                        alist.Add(new BaEnum() { value = "2", text = "已完成" });
                        break;
                    }
            }
            // Shared tail for the fixed lists only; Total is built from the item count with 1 and
            // 1, for example a count of four in the default case.
            tresult = new TigerResult<List<BaEnum>>(alist);
            tresult.Total = new Total(alist.Count, 1, 1);
            return JsonConvert.SerializeObject(tresult); ;
        }

        public string RequestName()
        {
            return ("ba_enum_request");
        }
    }
}
