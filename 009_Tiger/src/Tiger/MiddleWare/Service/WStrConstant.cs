namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 拒绝提示文本（升级、停用、无权限）。文本不在源码中（隐藏文本），各项为 null；
    /// 调用方照常拒绝（State 99），只是没有提示文本。
    /// </summary>
    public static class WStrConstant
    {
        public static readonly string MustUpGradeTips = null;
        public static readonly string StopRightTips = null;
        public static readonly string UserCMNoRight = null;
    }
}
