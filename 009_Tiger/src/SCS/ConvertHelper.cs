namespace SCS
{
    /// <summary>
    /// 取值检查：空值或空串时用默认值
    /// </summary>
    public static class ConvertHelper
    {
        public static string Chk(object value, string defaultValue)
        {
            string text = value == null ? null : value.ToString();
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }
    }
}
