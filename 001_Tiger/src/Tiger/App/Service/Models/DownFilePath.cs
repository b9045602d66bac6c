namespace Tiger.App.Service.Models
{
    public class DownFilePath
    {
        /// <summary>
        /// 商品类别下载的导航数据表（down_cls_item分页读取的表）
        /// </summary>
        public string cls_item { get; set; } = "_cls_item_navigation";
    }
}
