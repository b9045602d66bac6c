namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 混淆器字符串表的另一种写法（Str.set(n)）：指向同一个查找，文本隐藏，结果为 null。
    /// </summary>
    public static class Str
    {
        public static string set(int id)
        {
            return zNiI4E5BCtDIeX2ZOu.JvcPLNnlO0s99rHu6y.HoWxXgoKb(id);
        }
    }
}
