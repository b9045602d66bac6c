namespace Tiger.MiddleWare.UI.Action
{
    /// <summary>
    /// 中间件功能：打开、关闭、检查开启状态
    /// </summary>
    public interface IFunction
    {
        bool OpenFunction(ref string msg);

        bool CloseFunction(ref string msg);

        bool CheckFunctionState();
    }
}
