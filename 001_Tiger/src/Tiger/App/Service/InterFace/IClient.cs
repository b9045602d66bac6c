using System.ServiceModel;

namespace Tiger.App.Service.InterFace
{
    /// <summary>
    /// App服务契约（ClientService实现）
    /// </summary>
    [ServiceContract]
    public interface IClient
    {
        [OperationContract]
        string Get(string name, string json);

        [OperationContract]
        string Execute(Parameter Params);

        [OperationContract]
        byte[] ExecuteExtend(Parameter Params);

        [OperationContract]
        string Test(string msg);
    }

    /// <summary>
    /// 服务传入参数：请求名与json参数
    /// </summary>
    public class Parameter
    {
        public string request { get; set; }

        public string param { get; set; }

        /// <summary>
        /// 下载文件目录（客户端目录下的文件夹键）
        /// </summary>
        public static string DownLoad_Folder
        {
            get { return "DownLoad\\"; }
        }
    }
}
