/*
 * Returns every ba_unit row, unpaged and unfiltered, as a JSON-serialized result.
 */
using System.Linq;
using Newtonsoft.Json;
using Globals.Result;
using System.Data;

namespace Tiger.App.Service.Request
{
    public class ba_unit_request : base_request, InterFace.IRequest
    {
        public string Execute()
        {
            TigerResult<DataTable> result = Utility.DataService.GetDataForSql<DataTable>(
                dbHelper, @"Select * from ba_unit ");
            // The table is named only on success, so the serialized data carries "ba_unit" as its
            // table name.
            if(result.Result)
            {
                result.Data.TableName = "ba_unit";
            }
            return JsonConvert.SerializeObject(result);
        }

        public string RequestName()
        {
            return "获取单位信息（公司架构）";
        }
    }
}
