using System;
using System.Data;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// OMC 接口的 JSON 读写（Newtonsoft.Json）
    /// </summary>
    public static class JSONHelper
    {
        public static string ModelToJson(object model)
        {
            return JsonConvert.SerializeObject(model);
        }

        /// <summary>JSON 数组文本读成 DataTable（每个对象一行）</summary>
        public static DataTable JSONStringToDataTable(string json)
        {
            return JsonConvert.DeserializeObject<DataTable>(json);
        }
    }

    public static class TimeHelper
    {
        public static DateTime GetDateTimeNow()
        {
            return DateTime.Now;
        }
    }
}
