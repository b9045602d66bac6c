using System;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 当前端连接的会话
    /// </summary>
    public class AppSession
    {
        /// <summary>
        /// 唯一编号
        /// </summary>
        public String Identity { get; set; }

        /// <summary>
        /// 最后一次活动时间
        /// </summary>
        public DateTime LastActiveTime { get; set; }

        /// <summary>
        /// 是否校验账户
        /// </summary>
        public bool Verify { get; set; }

        /// <summary>
        /// Marks the session verified and refreshes its activity time, so the 30-minute expiry
        /// sweep keeps it.
        /// </summary>
        public void KeepLive()
        {
            Verify = true;
            LastActiveTime = DateTime.Now;
        }
    }
}
