/*
 * Lists the active product classes one level below a class code and returns them as JSON. Execute
 * builds the query from class_no and runs it through DataService with the inherited dbHelper. A
 * failed result is passed straight back; otherwise each row is mapped into a BaClass list.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_class_query_request : base_request, IRequest
    {
        public string class_no { get; set; }

        public string branch_no { get; set; }


        public string Execute()
        {
            // A null or empty class_no lists the top level, whose codes are two
            // characters long.
            class_no = (class_no ?? "").Trim();


            // Each level adds two characters to the code, so class_no "01" asks for codes of
            // length 4 that start with "01".
            var required = 2;
            var pSql = ""; 
            if (!string.IsNullOrEmpty(class_no))
            {
                // Only the second format argument is used; {1} takes the escaped code, so the
                // filter is a prefix match such as '01%'.
                pSql = string.Format(@" and invms_productclass.classcode like '{1}%'", class_no.Length, class_no.Replace("'", "''"));
                required = class_no.Length + 2;
            }
            // cls_length picks the level and UseStatus='1' keeps only active classes; the prefix
            // filter in pSql is appended after this clause.
            var sql = string.Format(" select invms_productclass.classcode,invms_productclass.classname ,invms_productclass.cls_id from invms_productclass where UseStatus='1' and invms_productclass.cls_length={0} ", required);
            var dslist = DataService.GetDataForSql<DataTable>(dbHelper, sql + pSql + "");
            var list = new List<BaClass>();
            // A failed query is serialized as returned, so the caller receives DataService's own
            // error.
            if (dslist.Result == false)
            { 
                return JsonConvert.SerializeObject(dslist);
            }
            else
            {
                for (var i = 0; i < dslist.Data.Rows.Count; i++)
                {
                    // cls_id here is the row's zero-based position in the result, not the selected
                    // cls_id column.
                    list.Add(new BaClass
                    {
                        class_no = dslist.Data.Rows[i]["classcode"] as string,
                        class_name = dslist.Data.Rows[i]["classname"] as string,
                        cls_id = i
                    });
                }
            }

            return JsonConvert.SerializeObject(new TigerResult<List<BaClass>>(list));
        }

        public string RequestName()
        {
            return "501";
        }
    }
}
