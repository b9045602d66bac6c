/*
 * Checks whether a supplier number and certificate name pair is already registered, and reports a
 * registered pair as a failure. Execute counts the matching rows in invms_suppliercert. A failed
 * query is returned as is, no match gives success, and a match gives a failed result with ErrKey
 * 0_sup_supplierno.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_suppliert_verify_request : base_request, IRequest
    {
        //供应商验证
        public class sup_verify
        {
            public string sup_no { get; set; }

            public string sup_name { get; set; }

        }
        public string sup_name { get; set; }
        public string sup_no { get; set; }

        public string Execute()
        {
            var sql = "";
            TigerResult<List<supplicert_info>> sup_info;
            sup_name = sup_name.Trim();
            sup_no = sup_no.Trim();
            // Both values are trimmed and have their quotes doubled before they are spliced into
            // the literals; the match is exact, not a prefix.
            sql = string.Format("select count(*) as rowcount from invms_suppliercert where suppliercode='{0}' and suppliercertname ='{1}' having count(*) > 0"
                                , sup_no.Replace("'", "''"), sup_name.Replace("'", "''"));
            // The count query returns no row when nothing matches, so a successful call
            // yields an empty list for an unregistered supplier.
            sup_info = DataService.GetDataForSql<List<supplicert_info>>(dbHelper, sql);
            if (sup_info.Result) { 
                // A missing list is treated as no match and reported as success.
                if (sup_info.Data == null)
                {
                    
                        return JsonConvert.SerializeObject(new TigerResult<string>(true, "")); ;
                }

                // Any returned row means the pair already exists.
                if (sup_info.Data.Count != 0)
                {
                    TigerResult<string> er = new TigerResult<string>(false, "");
                    er.ErrKey = "0_sup_supplierno";
                    return JsonConvert.SerializeObject(er);
                }
            }
            else
            {
                return JsonConvert.SerializeObject(sup_info);
            }
            // Reached only when the query succeeded and returned an empty list.
            return JsonConvert.SerializeObject(new TigerResult<string>(true, ""));
        }


        public string RequestName()
        {
            return "499";
        }
    }
}
