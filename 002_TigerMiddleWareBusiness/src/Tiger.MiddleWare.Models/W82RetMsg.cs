using System.Runtime.Serialization;

namespace Tiger.MiddleWare.Models
{
    /// <summary>
    /// 返回消息（状态与文本）
    /// 放在 002：与 MiddleWareArgs 等模型同处，006 不引用 002
    /// </summary>
    [DataContract]
    public struct W82RetMsg
    {
        /// <summary>
        /// 消息状态
        /// </summary>
        [DataMember]
        public bool State;
        /// <summary>
        /// 消息
        /// </summary>
        [DataMember]
        public string Msg;
    }
}
