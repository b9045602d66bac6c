namespace Tiger.MiddleWare.Business
{
    /// <summary>
    /// 加密狗验证信息
    /// </summary>
    public class TigerYunDogInfo
    {
    }

    /// <summary>
    /// 自动执行处理（云平台下发的动作）
    /// </summary>
    public class ActionHandler
    {
    }
}
