using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 返回消息，用于外传信息
    /// </summary>
    [DataContract]
    public struct W82NewRetMsg
    {
        /// <summary>
        /// 消息
        /// </summary>
        [DataMember]
        public string Message { get; set; }
        /// <summary>
        /// 消息状态
        /// </summary>
        [DataMember]
        public bool State { get; set; }
        /// <summary>
        /// 返回值
        /// </summary>
        [DataMember]
        public string RetValue { get; set; }
    }
}
