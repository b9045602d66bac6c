/*
 * Returns fixed sale-price ratio figures, r1 0.21 and r2 0.50, wrapped in a TigerResult and
 * serialized to JSON. The values are constants and do not vary with class_no.
 */
using Globals;
using Globals.Result;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Caching;
using System.Web.Services;
using System.ServiceModel;
using Newtonsoft.Json;
using Tiger.App.Service.Tool;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class q_cls_sale_price_rate_request : base_request, InterFace.IRequest
    {
        public string class_no { get; set; }

        public string Execute()
        {
            return JsonConvert.SerializeObject(new TigerResult<object>(new { r1 = 0.21m, r2 = 0.50m }));
        }

        

        public string RequestName() { return "获取销售价类比数据"; }
    }

}
