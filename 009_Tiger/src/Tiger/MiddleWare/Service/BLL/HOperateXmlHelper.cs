using System;

namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 把读取的列值、异常文字转为字符串（null 与 DBNull 为空串）
    /// </summary>
    internal static class HOperateXmlHelper
    {
        public static object TransformToString(object value)
        {
            return Convert.ToString(value);
        }
    }
}
