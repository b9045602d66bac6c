namespace Tiger.App.Service.Models
{
    public class PoPlanCollectItem
    {
        public string class_no { get; set; }
    }
}
