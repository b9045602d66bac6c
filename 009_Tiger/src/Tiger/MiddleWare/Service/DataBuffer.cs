using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 对象转字节：二进制序列化；null 得 null
    /// </summary>
    public static class DataBuffer
    {
        public static byte[] ToBytes(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }
    }
}
