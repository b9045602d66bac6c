namespace Tiger.MiddleWare.UI.Action.OMC
{
    /// <summary>
    /// OMC（只开放配置界面，开关状态与关闭沿用基类）
    /// </summary>
    public class OMCFunction : FunctionBase
    {
        public OMCFunction(string title) : base(new OMCTab(), "", title) { }
    }
}
