namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 对外提供service的实现
    /// </summary>
    public partial class TigerAppService
    {
    }
}
