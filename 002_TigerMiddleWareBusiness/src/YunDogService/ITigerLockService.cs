using System.Runtime.Serialization;
using System.ServiceModel;

namespace Tiger.MiddleWare.Business.YunDogService
{
    // 云加密狗服务（产品云端的 WCF 服务）的客户端契约，按 TigerYunDogHelper 的调用写成。
    // 这里没有加密狗服务：调用失败，由 TigerYunDogHelper 按原有方式报告。

    /// <summary>
    /// 加密狗服务应答
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class TigerLockResultInfo
    {
        [DataMember] public bool State { get; set; }
        [DataMember] public string Message { get; set; }
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class TigerLockResultInfoOfstring : TigerLockResultInfo
    {
        [DataMember] public string Result { get; set; }
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class TigerLockResultInfoOfint : TigerLockResultInfo
    {
        [DataMember] public int Result { get; set; }
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class TigerLockResultInfoOfbase64Binary : TigerLockResultInfo
    {
        [DataMember] public byte[] Result { get; set; }
    }

    /// <summary>
    /// 加密狗服务契约
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ITigerLockService
    {
        /// <summary>登录，Result 为会话标识</summary>
        [OperationContract]
        TigerLockResultInfoOfstring Login(string serialNo, string macAddress, string other);

        /// <summary>申请加密狗</summary>
        [OperationContract]
        TigerLockResultInfo RequestYunDog(string serialNo, string macAddress, string other);

        /// <summary>加密狗状态，Result 为 1 时可用</summary>
        [OperationContract]
        TigerLockResultInfoOfint RequestYunDogState(string serialNo, string macAddress, string other);

        /// <summary>按会话计算狗码</summary>
        [OperationContract]
        TigerLockResultInfoOfbase64Binary TigerSoftdog(string loginGuid, int codeLength, byte[] codes, string other);
    }

    public interface ITigerLockServiceChannel : ITigerLockService, IClientChannel
    {
    }
}
