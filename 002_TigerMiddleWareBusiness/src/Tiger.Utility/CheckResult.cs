using System;
using System.Data;

namespace Tiger.Utility
{
    /// <summary>
    /// 软件授权检查结果
    /// </summary>
    [Serializable]
    public class CheckRegistionResult1
    {
        /// <summary>是否已注册</summary>
        public bool IsRegistion { get; set; }
        /// <summary>是否试运行</summary>
        public bool IsSystemTrial { get; set; }
        /// <summary>授权数</summary>
        public int LicenseCount { get; set; }
    }

    /// <summary>
    /// 授权过程 Sp_GetSoftVersion 的结果判断
    /// </summary>
    public static class CheckResult
    {
        /// <summary>
        /// 授权过程结果的格式不在本树中：不能据此判定已注册或试运行，一律答复未注册（授权检查不放行）
        /// </summary>
        public static CheckRegistionResult1 CheckRegistion(DataSet result, string userName)
        {
            return new CheckRegistionResult1 { IsRegistion = false, IsSystemTrial = false, LicenseCount = 0 };
        }
    }
}
