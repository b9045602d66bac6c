namespace Tiger.DataAccessEx
{
    /// <summary>
    /// 数据库类型；MSSQL、SqlServer 是 SQLSERVER 的别名
    /// </summary>
    public enum DatabaseType
    {
        SQLITE,
        SQLSERVER,
        MSSQL = SQLSERVER,
        SqlServer = SQLSERVER,
        Agent
    }
}
