/*
 * Doubles single quotes so a value fits inside a quoted SQL literal; null passes through
 * unchanged.
 */
using System;
namespace Tiger.App.Service.Request
{
	internal static class sql_value
	{
		/// <summary>
		/// 转义SQL文本中的单引号
		/// </summary>
		public static string Escape(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
