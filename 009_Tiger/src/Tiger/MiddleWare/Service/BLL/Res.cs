namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 储值卡查询的资源字符串表（SQL 语句、日志路径、提示文字）。该资源不在代码树中，
    /// 与混淆器的字符串表一样保持隐藏：各项均为 null，调用方按失败处理。
    /// </summary>
    internal static class Res
    {
        public static string ErrLogPath { get { return null; } }
        public static string Err_HardwareState { get { return null; } }
        public static string Err_Message { get { return null; } }
        public static string NormalDateFormat { get { return null; } }
        public static string SaveCardDay_Err_Message { get { return null; } }
        public static string SaveCardDay_GetSaveCardAddMoneyFlow { get { return null; } }
        public static string SaveCardDay_GetSaveCardReplaceLog { get { return null; } }
        public static string SaveCardDay_GetVipAccountAddMoneyFlow { get { return null; } }
        public static string SaveCardDay_NoData { get { return null; } }
        public static string SaveCard_DateEnd { get { return null; } }
        public static string SaveCard_DateFrom { get { return null; } }
        public static string SaveCard_DateFromTo { get { return null; } }
        public static string SaveCard_GetSaveCardAddMoneyFlow { get { return null; } }
        public static string SaveCard_GetSaveCardReplaceLog { get { return null; } }
        public static string SaveCard_GetVipAccountAddMoneyFlow { get { return null; } }
        public static string SaveCard_WhereCardID { get { return null; } }
    }
}
