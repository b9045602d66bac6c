/*
 * Looks up the gross weight of an order code at a branch and returns it serialized as a
 * TigerResult. Execute builds a query over shipped outbound vouchers joined to their detail lines,
 * escapes both inputs with SqlText, and reads GrossWeight from each returned row.
 */
using Globals.Result;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;
using Tiger.DataAccessEx;
using System.Data;

namespace Tiger.App.Service.Request
{
    public class gross_weight_request : base_request, IRequest
    {
        public string item_no { get; set; }
        
        public string branch_no { get; set; }


        public string Execute()
        {
            double grossBeight = new double();
            // Only rows where the header's IOSign is 'SHIP' and VChBuz is 1 are returned, ordered
            // by A.DocID, so the order of the loop below follows document order.
            string str = string.Format(@"select * from ic_out A,ic_out_detail B where
                                      A.[VoucherID]=B.[DocID]
                                       and A.IOSign='SHIP'   and B.OrderCode='{0}' and a.OurBranch='{1}' and A.VChBuz=1 order by A.DocID ",SqlText(item_no),SqlText(branch_no));
            DataTable dt = dbHelper.ExecuteDataTable(str);
            grossBeight = 0.0;
            if (dt.Rows != null && dt.Rows.Count > 0)
            {
                // Each parseable GrossWeight overwrites the previous one, so the result is the
                // value from the last such row by DocID. It is 0.0 when no rows come back or none
                // parse.
                foreach (DataRow dr in dt.Rows) 
                {
                    double rowWeight;
                    if (double.TryParse(dr["GrossWeight"].ToString(), out rowWeight)) grossBeight = rowWeight;
                }
            }
            return JsonConvert.SerializeObject(new TigerResult<object>(grossBeight));
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so a value such as O'Brien becomes O''Brien inside the quoted
            // literal. A null input stays null, and string.Format writes it as an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        public string RequestName()
        {
            return "gross_weight_request";
        }
    }
}
