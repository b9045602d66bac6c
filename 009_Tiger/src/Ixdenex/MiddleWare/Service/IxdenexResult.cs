/*
 * Holds the outcome of a middleware service call: a result flag, an error number and an error
 * message, plus a serial number, a result code and a separate success flag for the app run. The
 * constructor starts every instance as a failed result with error number 0 and an empty message.
 */
namespace Tiger.MiddleWare.Service
{
    public class TigerResult
    {
        /// <summary>
        /// 结果
        /// </summary>
        private bool _result;
        public bool Result
        {
            get { return this._result; }
            set { this._result = value; }
        }
        /// <summary>
        /// 错误号
        /// </summary>
        private int _errKey;
        public int ErrKey
        {
            get { return this._errKey; }
            set { this._errKey = value; }
        }
        /// <summary>
        /// 错误Message
        /// </summary>
        private string _errMessage;
        public string ErrMessage
        {
            get { return this._errMessage; }
            set { this._errMessage = value; }
        }
        /// <summary>
        /// 流水号、结果代码、是否成功（App 运行结果）
        /// </summary>
        public int SerialNo { get; set; }
        public string Code { get; set; }
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public TigerResult()
        {
            // SerialNo, Code and IsSuccess are not set here, so they start at their defaults of 0,
            // null and false.
            this.Result = false;
            this.ErrKey = 0;
            this.ErrMessage = "";
        }
    }
}
