namespace Tiger.App.Service.Models
{
    public class PoPlanCollect
    {
        public PoPlanCollectItem[] Items { get; set; }

        public string class_no { get; set; }
    }
}
