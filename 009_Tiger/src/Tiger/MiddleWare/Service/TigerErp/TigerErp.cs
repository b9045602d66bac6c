// 替身（stand-in）：代替 ERP 服务端（tigerErp、AppMessage）：采购申请单的编辑、审批、查询与盘点机授权检查。
// 这些在另一产品的服务端里，不在源码中，本机也没有；此替身不联系任何地址：
// 单据操作以异常失败（调用处答复“服务器处理失败”），盘点机授权检查答复未授权，应答文本原样交回。
using System;
using TigerData.ClientModels;

namespace Tiger.MiddleWare.Service
{
    public static class tigerErp
    {
        /// <summary>按日志服务主机包装应答：本机没有该主机，应答原样交回</summary>
        public static string DataContract(string logServiceHost, string result)
        {
            return result;
        }

        public static object CheckOfflineDevice(string packageGuid, int deviceType)
        {
            return new ResultInfo(false, "ERP 服务不可用，盘点机未授权");
        }
    }

    public static class AppMessage
    {
        private const string Unavailable = "ERP 服务不可用";

        public static object TigerAppSheetEdit(string userid, string sessionid, string sheetguid, string sheetstatus, string packageguid, string dcpguid, string userpassword, bool placnnocheck, string strsql)
        {
            throw new InvalidOperationException(Unavailable);
        }

        public static object TigerAppSheetApprove(string sessionid, string sheetguid, bool placnnocheck, string approvecomment)
        {
            throw new InvalidOperationException(Unavailable);
        }

        public static object TigerAppSheetQuery(string sessionid, int placnpagesize, string dcpguid, string userid, string viewguid, string viewid)
        {
            throw new InvalidOperationException(Unavailable);
        }

        public static object TigerAppSheetDetailQuery(string sessionid, string sheetguid)
        {
            throw new InvalidOperationException(Unavailable);
        }

        public static object TigerAppSheetItemQuery(string sessionid, string dcpguid, string viewguid, string viewid, string keyword)
        {
            throw new InvalidOperationException(Unavailable);
        }
    }
}
