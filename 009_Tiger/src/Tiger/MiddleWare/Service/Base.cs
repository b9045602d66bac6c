using Newtonsoft.Json;
using Tiger.MiddleWare.Models.MonitoerInfo;
using Tiger.MiddleWare.Service.BLL;
using Tiger.MiddleWare.Service.BLL.Monitoer;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// App 服务的数据基础层：OMC 报表与价格屏交给 MonitoerHelper，海鼎 PARK 商品同步交给 ItemInOutHelper。
    /// 通用数据内核（ActionExec/ActionExecStr）是混淆器外提的方法，不在源码中：此处只声明，返回 null。
    /// </summary>
    public static class Base
    {
        public static MonitoerResult GetOmcSaleClsTotal(string type, string begin_date, string end_date, string branch_no, string branch_list)
        {
            return MonitoerHelper.GetSaleClsTotalTop10(type, begin_date, end_date, branch_no, branch_list);
        }

        public static MonitoerResult GetOmcPriceShow(int template_no, int page, int pagesize, string branch_no, string display_spec_price)
        {
            return MonitoerHelper.GetPriceShow(template_no, page, pagesize, branch_no, display_spec_price);
        }

        public static string sendOvoparkData(string dataStr)
        {
            return JsonConvert.SerializeObject(ItemInOutHelper.SendovoparkData("", "", dataStr));
        }

        public static object ActionExec(int app_id, string function, string timestamp, string nonce, string signature, decimal args, string sql, string tigerfile, string attach)
        {
            return null;
        }

        public static string ActionExecStr(int app_id, string function, string timestamp, string nonce, string signature, decimal args, string sql, string tigerfile, string attach)
        {
            return null;
        }
    }
}
