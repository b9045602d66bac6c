namespace Tiger.App.Service.Models
{
    /// <summary>
    /// 授权版本
    /// </summary>
    public enum version
    {
        WarehouseOperator_W56,
        Sale_W57,
        Distribution_W58
    }
}
