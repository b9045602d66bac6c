namespace Tiger.DataAccessEx.Common
{
    /// <summary>
    /// 条件之间的关系（ToString 直接写入 SQL）
    /// </summary>
    public enum CondRel
    {
        And,
        Or
    }

    /// <summary>
    /// 表连接方式
    /// </summary>
    public enum TableRel
    {
        Inner,
        Left,
        Right
    }

    /// <summary>
    /// 排序方向（ToString 直接写入 SQL）
    /// </summary>
    public enum OrderBy
    {
        ASC,
        DESC
    }
}
