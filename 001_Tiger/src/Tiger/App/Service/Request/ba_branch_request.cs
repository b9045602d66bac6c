/*
 * Returns route options as JSON: Execute serializes whatever TigerResult Realize gets back from
 * DataService for a fixed query, and VerifySession is overridden to return false.
 */
using Globals.Result;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Models;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class ba_branch_request : base_request, IRequest
    {
        public string branch_no { get; set; }
        public string routes { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(Realize());
        }
        public TigerResult<List<BaBranch>> Realize()
        {
            // Columns are aliased value and text for the BaBranch list, and with no WHERE clause
            // every row of the table is returned.
            string psql = "select a.RoutCode value, a.RoutName text from dbo.ba_WarehouseDemand a";
            return DataService.GetDataForSql<List<BaBranch>>(dbHelper, psql);
        }
        public override bool VerifySession
        {
            get
            {
                return false;
            }
        }

        public string RequestName()
        {
            return ("ba_branch_request");
        }
    }
}
