/*
 * Holds plain data for one task: an identifier, a numeric type, a session id, an info text and an
 * expiry time, with no behaviour of its own.
 */
using System;

namespace Tiger.MiddleWare.Service.BLL.Communication
{
    public class TaskTarget
    {
        public string Identify { get; set; }
        public int Type { get; set; }
        public string Userd { get; set; }
        public string SessionId { get; set; }
        public string Info { get; set; }
        public DateTime ExpireTime { get; set; }
        #region
        public TaskTarget()
        {
        }

        #endregion
    }
}
