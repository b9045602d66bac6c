// 替身（stand-in）：代替另一产品（RalriTix）服务端的全局对象，调用处只取它的日志服务主机地址。
// 该服务端不在本机，也不在源码中；此替身不指向任何主机（LogServiceHost 为空串）。
namespace RalriTix
{
    public class Global
    {
        private static readonly Global instance = new Global();

        public static Global Instance { get { return instance; } }

        public string LogServiceHost { get { return ""; } }
    }
}
