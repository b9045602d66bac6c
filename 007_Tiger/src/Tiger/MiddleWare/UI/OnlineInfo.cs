using System;

namespace Tiger.MiddleWare.UI
{
    /// <summary>
    /// Plain data holder with no validation, so EndUserDate defaults to DateTime.MinValue unless
    /// set.
    /// </summary>
    public class OnlineInfo
    {
        /// <summary>
        /// 机构号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string TerminalNo { get; set; }
        /// <summary>
        /// 截止有效时间
        /// </summary>
        public DateTime EndUserDate { get; set; }
    }
}
