using System.Text;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 拼音首字母（GB2312一级汉字按区位码分段）
    /// </summary>
    public static class PymUtility
    {
        private static readonly int[] areaStart = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string GetPYString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            Encoding gb = Encoding.GetEncoding("gb2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 128)
                {
                    sb.Append(char.ToUpper(c));
                    continue;
                }
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length < 2)
                {
                    continue;
                }
                int code = b[0] * 256 + b[1];
                for (int i = 0; i < letters.Length; i++)
                {
                    if (code >= areaStart[i] && code < areaStart[i + 1])
                    {
                        sb.Append(letters[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }
    }
}
