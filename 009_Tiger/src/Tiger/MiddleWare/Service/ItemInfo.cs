namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 自助机一屏支付随单提交的商品明细（becardNo 的 json 数组元素）
    /// </summary>
    public class ItemInfo
    {
        public string GoodsId { get; set; }
        public string GoodsName { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
    }
}
