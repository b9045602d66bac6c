using System.Text;

namespace Tiger.MiddleWare.UI.Action.TigerPay
{
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// 按格式追加一行
        /// </summary>
        public static StringBuilder AppendLineFormat(this StringBuilder sb, string format, params object[] args)
        {
            return sb.AppendFormat(format, args).AppendLine();
        }
    }
}
