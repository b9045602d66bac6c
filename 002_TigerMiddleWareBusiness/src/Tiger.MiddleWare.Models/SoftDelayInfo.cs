using System;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 授权延迟信息（延迟码解压后的内容）
    /// </summary>
    public class SoftDelayInfo
    {
        public string SoftApplyTime { get; set; }
        public string ProjectName { get; set; }
        public int TimeOut { get; set; }
        public DateTime DelayTime { get; set; }
        public int LicenseCount { get; set; }
        public DateTime LimitedDate { get; set; }
        public string CustomerName { get; set; }
        public string PosPrintTitle { get; set; }
    }
}
