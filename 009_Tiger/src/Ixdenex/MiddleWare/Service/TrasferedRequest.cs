/*
 * Records one pass-through request. The token and the request time are fixed when the object is
 * built, while the return code and response stay settable afterward.
 */
using System;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 透传请求
    /// </summary>
    public class TrasferedRequest
    {
        /// <summary>
        /// Readonly and exposed through a getter only, so the token cannot change after
        /// construction.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Token
        /// </summary>
        public string Token
        {
            get { return this._token; }
        }
        private int _code;
        /// <summary>
        /// 返回码
        /// </summary>
        public int Code
        {
            get { return this._code; }
            set { this._code = value; }
        }
        private string _response;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string Response
        {
            get { return this._response; }
            set { this._response = value; }
        }
        private readonly DateTime _requestTime;
        /// <summary>
        /// 请求时间
        /// </summary>
        public DateTime RequestTime
        {
            get { return this._requestTime; }
        }

        public TrasferedRequest(string token)
        {
            // DateTime.Now gives local machine time, captured once here, so RequestTime reflects
            // when this object was created.
            this._requestTime = DateTime.Now;
            this._token = token;
        }
    }
}
