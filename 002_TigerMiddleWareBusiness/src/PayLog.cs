using System;

namespace Tiger.MiddleWare.Business
{
    /// <summary>
    /// 支付日志（GlobalHelper 排队后由 ExportPayLogs 写入 pay_log 目录）
    /// </summary>
    public class PayLog
    {
        public DateTime date;
        public string title;
        public string content;
        public string guid;
    }
}
