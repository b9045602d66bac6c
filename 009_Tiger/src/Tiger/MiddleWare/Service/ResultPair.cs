namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 一对结果值（如 成功标志 与 说明）
    /// </summary>
    public class ResultPair<T1, T2>
    {
        public ResultPair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }
        public T2 Second { get; set; }
    }
}
