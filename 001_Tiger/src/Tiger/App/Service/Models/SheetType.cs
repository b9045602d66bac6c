namespace Tiger.App.Service.Models
{
    /// <summary>
    /// 单据类型
    /// </summary>
    public enum SheetType
    {
        AP,
        IO,
        PI,
        PO,
        PPI,
        RI,
        RO,
        SO,
        SS
    }
}
