namespace Tiger.App.Service.Models
{
    public class DownFilePath
    {
        public string cls_item { get; set; }
    }
}
