namespace Tiger.MiddleWare.Service.BLL
{
    /// <summary>
    /// 取资源属性的值（SaveCardHelper 以资源表 Res 的属性取 SQL 语句）
    /// </summary>
    internal static class HOperateFileIOHeler
    {
        public static object GetValueFromProperty(object property)
        {
            return property;
        }
    }
}
