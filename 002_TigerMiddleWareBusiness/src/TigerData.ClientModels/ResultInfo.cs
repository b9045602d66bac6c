using System;

namespace TigerData.ClientModels
{
    /// <summary>
    /// 云平台接口的应答
    /// </summary>
    [Serializable]
    public class ResultInfo
    {
        public ResultInfo()
        {
        }

        public ResultInfo(bool state, string message)
        {
            State = state;
            Message = message;
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool State { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 文本结果
        /// </summary>
        public string Result { get; set; }
        /// <summary>
        /// 对象结果
        /// </summary>
        public object Value { get; set; }
    }
}
