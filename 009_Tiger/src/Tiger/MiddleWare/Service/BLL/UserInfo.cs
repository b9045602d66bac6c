/*
 * Plain holder for three settable strings, with no validation or behavior.
 */
using System;

namespace Tiger.MiddleWare.Service.BLL
{   
    public class UserInfo
    {
        public string BranchNo { get; set; }
        public string PosID { get; set; }
        /// <summary>
        /// Typed as string, not System.Guid, so any text is accepted.
        /// </summary>
        public string Guid { get; set; }
    }
}
