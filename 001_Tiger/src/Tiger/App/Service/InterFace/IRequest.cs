using Globals.Result;

namespace Tiger.App.Service.InterFace
{
    /// <summary>
    /// App请求处理接口：ClientService按请求名反射创建 &lt;name&gt;_request 后调用
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        /// 设置数据库连接（校验会话与数据库），Result为false时不执行
        /// </summary>
        TigerResult<string> SetDbHelper();

        /// <summary>
        /// 执行请求，返回json
        /// </summary>
        string Execute();

        /// <summary>
        /// 请求名
        /// </summary>
        string RequestName();
    }

    /// <summary>
    /// 返回二进制结果的请求
    /// </summary>
    public interface IRequestExtend
    {
        TigerResult<string> SetDbHelper();

        byte[] Execute();

        string RequestName();
    }
}
