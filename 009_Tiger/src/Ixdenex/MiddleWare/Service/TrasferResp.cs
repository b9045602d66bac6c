/*
 * Pairs a numeric code with a response string as the shared reply shape. Being a struct, it is
 * copied on assignment and defaults to code 0 and a null resp.
 */
using System.ServiceModel;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 统一数据的响应
    /// </summary>
    public struct TrasferResp
    {
        private int _code;
        /// <summary>
        /// code
        /// </summary>
        public int code
        {
            get { return this._code; }
            set { this._code = value; }
        }
        private string _resp;
        /// <summary>
        /// resp
        /// </summary>
        public string resp
        {
            get { return this._resp; }
            set { this._resp = value; }
        }
    }
}
