using System.Collections.Generic;

namespace Tiger.Utility
{
    /// <summary>
    /// 提示文字
    /// </summary>
    public static class ResourcerHelper
    {
        static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "Info", "提示" }, { "Warn", "警告" }, { "Close", "关闭" }, { "Exception", "发生异常：" },
            { "DifferentFromTips", "填写的地址与中间件运行地址不符，是否继续？" }, { "ApiSuffix", "" }, { "ApiInside", "中间件内部接口" },
            { "PartnerIDRequire", "请填写合作伙伴PID" }, { "RequestUrlRequire", "请填写中间件地址" }, { "BranchRequestUrlRequire", "请填写分店中间件地址" },
            { "TokenEmptyTip", "未获取到授权令牌，请先授权" }, { "BranchWarn", "请先选择分店" },
            { "AddBranchConfirmTip", "确定为该分店添加PID吗？" }, { "AddBranchFailTip", "添加分店PID失败" },
            { "UBaseSet2.Tip1", "保存成功" }, { "UBaseSet2.Tip2", "保存失败" }, { "UBaseSet2.Tip3", "同步地址成功" },
            { "UBaseSet2.Tip4", "同步地址失败" }, { "UBaseSet2.Tip5", "请先保存设置" }, { "UBaseSet2.Tip6", "获取授权失败" },
        };

        public static string GetString(string name)
        {
            string text;
            return Texts.TryGetValue(name, out text) ? text : name;
        }
    }
}
