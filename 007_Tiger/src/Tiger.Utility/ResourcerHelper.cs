namespace Tiger.Utility
{
    /// <summary>
    /// 提示文字（资源表）：表不在本树中，返回 null（保持隐藏，同 Wechat.UBaseSet 的 GetString(id)）
    /// </summary>
    public static class ResourcerHelper
    {
        public static string GetString(string name)
        {
            return null;
        }
    }
}
