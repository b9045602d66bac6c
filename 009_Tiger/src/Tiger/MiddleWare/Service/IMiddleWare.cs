using System.ServiceModel;

namespace Tiger.MiddleWare.Interface
{
    /// <summary>
    /// POS 客户端的 SOAP 服务契约（控制台的客户端副本 ServiceReference1.IMiddleWare，加上控制器调用的数据库检查与升级）。
    /// 名称与命名空间取默认值，动作仍为 http://tempuri.org/IMiddleWare/&lt;操作&gt;。
    /// </summary>
    [ServiceContract]
    public interface IMiddleWare
    {
        [OperationContract]
        bool ValidateDataBase();

        [OperationContract]
        bool UpdateDataBase();

        [OperationContract]
        void TestConnection();

        [OperationContract]
        void Test();
    }
}

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// MiddleWareBase 各部分以短名实现的契约。
    /// </summary>
    public interface IMiddleWare : Tiger.MiddleWare.Interface.IMiddleWare
    {
    }
}
