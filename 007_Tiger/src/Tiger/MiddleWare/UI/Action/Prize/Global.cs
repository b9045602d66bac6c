namespace Tiger.MiddleWare.UI.Action.Prize
{
    /// <summary>
    /// 彩票功能的提示文字
    /// </summary>
    internal static class Global
    {
        public const string Prize_Close_Success = "关闭彩票成功";
        public const string Prize_Get_Error = "获取彩票配置出错";
    }
}
