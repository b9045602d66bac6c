namespace Tiger.App.Service.Models
{
    public class BaItem
    {
    }
}
