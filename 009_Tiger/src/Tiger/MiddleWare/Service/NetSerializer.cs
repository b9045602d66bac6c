using System.Text;
using Newtonsoft.Json;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 把对象序列化为 UTF-8 JSON 字节（控制台 FrmOnLine 按 UTF-8 JSON 读取 GetOnline 的结果）。
    /// </summary>
    public class NetSerializer
    {
        public byte[] Serializer(object obj)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
        }
    }
}
